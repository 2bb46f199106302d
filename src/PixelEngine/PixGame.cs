using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
	/// <summary>
	/// The engine's game, driven one frame at a time by a host (PSMHost): frame hooks, named game states,
	/// camera, drawing, content.
	/// </summary>
	public partial class PixGame : PixGameBase
	{
		public static PixGame Instance { get; private set; }

		/// <summary>Art-pixel scale (2, 4 or 5), chosen by the game from the screen height.</summary>
		public static int PixelScale { get; set; }

		protected float secondsElapsed;

		readonly Dictionary<string, PixGameState> gameStates = new Dictionary<string, PixGameState>();
		readonly Dictionary<PixGameState, string> stateNames = new Dictionary<PixGameState, string>();
		readonly List<PixGameState> stateStack = new List<PixGameState>();
		PixGameState nextState;
		float transitionSeconds;

		readonly Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
		readonly Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();
		SpriteSortMode worldSortMode;

		public PixGame(int width, int height) : base(width, height)
		{
			Instance = this;
			UserInterface = new UIManager();
		}

		public SpriteBatch SpriteBatch { get; private set; }

		/// <summary>Set by the host before Initialize.</summary>
		public GraphicsDevice GraphicsDevice { get; internal set; }

		public PixScene Scene { get; } = new PixScene();

		/// <summary>Last frame's length in seconds.</summary>
		public float SecondsElapsed
		{
			get { return secondsElapsed; }
		}

		public float CameraX { get; set; }
		public float CameraY { get; set; }
		/// <summary>Camera velocity in pixels per second, applied while not paused.</summary>
		public float CameraDX { get; set; }
		public float CameraDY { get; set; }

		/// <summary>Clear colour of the frame.</summary>
		public PixColor BackgroundColor { get; set; }

		public bool Paused
		{
			get { return paused; }
		}

		/// <summary>World objects stop updating; game states and the UI keep running.</summary>
		public void PauseGame()
		{
			paused = true;
		}

		#region Frame hooks

		public virtual void Initialize()
		{
			SpriteBatch = new SpriteBatch(GraphicsDevice);
		}

		public virtual void LoadContent()
		{
		}

		public virtual void Update(float secondsElapsed)
		{
			this.secondsElapsed = secondsElapsed;

			UserInterface.Update(secondsElapsed);

			if (nextState != null)
			{
				UpdateTransition(secondsElapsed);
			}
			else if (stateStack.Count > 0)
			{
				stateStack[stateStack.Count - 1].Update(secondsElapsed);
			}

			if (!paused)
			{
				CameraX += CameraDX * secondsElapsed;
				CameraY += CameraDY * secondsElapsed;
				UpdateObjects(secondsElapsed);
			}
		}

		/// <summary>Clears, draws the world (DrawImages) depth-sorted, then the UI over it.</summary>
		public virtual void Draw()
		{
			GraphicsDevice.Clear(BackgroundColor.ToColor());

			worldSortMode = SuppressDepthSort ? SpriteSortMode.Deferred : SpriteSortMode.BackToFront;
			BeginBatch(worldSortMode);
			DrawImages();
			SpriteBatch.End();

			BeginBatch(SpriteSortMode.Deferred);
			UserInterface.Draw();
			SpriteBatch.End();
		}

		public virtual void DrawImages()
		{
			DrawObjects();
		}

		/// <summary>Everything drawn after this goes on top of what was drawn before.</summary>
		public void ClearDepth()
		{
			SpriteBatch.End();
			BeginBatch(worldSortMode);
		}

		void BeginBatch(SpriteSortMode sortMode)
		{
			SpriteBatch.Begin(sortMode, BlendState.NonPremultiplied, SamplerState.PointClamp);
		}

		#endregion

		#region Game states

		public void AddGameState(string name, PixGameState state)
		{
			gameStates[name] = state;
			stateNames[state] = name;
		}

		public PixGameState GetGameState(string name)
		{
			return gameStates[name];
		}

		/// <summary>
		/// Replaces every stacked state with the named one, after the current state's transition
		/// (TransitionSeconds; 0 switches at once).
		/// </summary>
		public void SetGameState(string name)
		{
			nextState = gameStates[name];
			transitionSeconds = 0;

			if (stateStack.Count == 0)
			{
				FinishTransition();
				return;
			}

			PixGameState current = stateStack[stateStack.Count - 1];
			current.BeginTransition();
			if (current.TransitionSeconds <= 0)
			{
				current.UpdateTransition(1);
				FinishTransition();
			}
		}

		void UpdateTransition(float secondsElapsed)
		{
			PixGameState current = stateStack[stateStack.Count - 1];
			transitionSeconds += secondsElapsed;
			float percent = Math.Min(1, transitionSeconds / current.TransitionSeconds);
			current.UpdateTransition(percent);
			if (percent >= 1)
				FinishTransition();
		}

		void FinishTransition()
		{
			PixGameState state = nextState;
			nextState = null;

			for (int i = stateStack.Count - 1; i >= 0; --i)
			{
				StopState(stateStack[i]);
				stateStack[i].Suspended = false;
				stateStack[i].OnPopped = null;
			}
			stateStack.Clear();

			StartOnTop(state);
		}

		public void PushGameState(string name)
		{
			PushGameState(name, true, null);
		}

		public void PushGameState(string name, bool stopCurrent)
		{
			PushGameState(name, stopCurrent, null);
		}

		/// <summary>
		/// Pushes the named state over the current one, which becomes Suspended (and, when stopCurrent, is
		/// stopped until the pushed state is popped). onPopped runs after the pop.
		/// </summary>
		public void PushGameState(string name, bool stopCurrent, Action onPopped)
		{
			if (stateStack.Count > 0)
			{
				PixGameState current = stateStack[stateStack.Count - 1];
				current.Suspended = true;
				if (stopCurrent)
					StopState(current);
			}

			PixGameState state = gameStates[name];
			state.OnPopped = onPopped;
			StartOnTop(state);
		}

		/// <summary>Stops and removes the top state; the one below resumes (started again if it was stopped).</summary>
		public void PopGameState()
		{
			PixGameState top = stateStack[stateStack.Count - 1];
			// The popped state leaves at once: its transition begins (e.g. a UI state hides the outline box).
			top.BeginTransition();
			StopState(top);
			stateStack.RemoveAt(stateStack.Count - 1);

			Action onPopped = top.OnPopped;
			top.OnPopped = null;

			if (stateStack.Count > 0)
			{
				PixGameState below = stateStack[stateStack.Count - 1];
				below.Suspended = false;
				CurrentGameStateName = stateNames[below];
				if (!below.Started)
				{
					below.Started = true;
					below.Start();
				}
			}
			else
			{
				CurrentGameStateName = null;
			}

			if (onPopped != null)
				onPopped();
		}

		void StartOnTop(PixGameState state)
		{
			stateStack.Add(state);
			state.Suspended = false;
			CurrentGameStateName = stateNames[state];
			state.Started = true;
			state.Start();
		}

		static void StopState(PixGameState state)
		{
			if (state.Started)
			{
				state.Started = false;
				state.Stop();
			}
		}

		#endregion

		#region Content

		public string DefaultImagePath { get; set; } = "Textures";
		public string DefaultFontPath { get; set; } = "Fonts";
		public string DefaultSoundPath { get; set; } = "Audio";
		public string DefaultMusicPath { get; set; } = "Music";

		/// <summary>While true, loaded images keep their pixels (PixImage.Pixels) for masks.</summary>
		public bool RequireReadableImages { get; set; }

		public PixFont DefaultFont { get; set; }

		/// <summary>"Textures\\Medium\\X.png" -> &lt;program folder&gt;/Content/Textures/Medium/X.png</summary>
		public string GetContentPath(string path)
		{
			return Path.Combine(AppContext.BaseDirectory, "Content", path.Replace('\\', Path.DirectorySeparatorChar));
		}

		/// <summary>Reads a content XML file (path under Content/) as the given type.</summary>
		public object DeserializeXml(string path, Type type)
		{
			using (FileStream stream = File.OpenRead(GetContentPath(path)))
			{
				return new XmlSerializer(type).Deserialize(stream);
			}
		}

		/// <summary>Loads every image of the manifest from DefaultImagePath and registers it by name.</summary>
		public void LoadImageManifest(ImageManifest manifest)
		{
			foreach (ImageManifestEntry entry in manifest.Images)
			{
				Texture2D texture;
				using (FileStream stream = File.OpenRead(GetContentPath(Path.Combine(DefaultImagePath, entry.File))))
				{
					texture = Texture2D.FromStream(GraphicsDevice, stream);
				}

				Color[] pixels = null;
				if (RequireReadableImages)
				{
					pixels = new Color[texture.Width * texture.Height];
					texture.GetData(pixels);
				}
				images[entry.Name] = new PixImage(texture, pixels);
			}
		}

		/// <summary>Image by manifest name; an unknown name throws KeyNotFoundException.</summary>
		public PixImage GetImage(string name)
		{
			return images[name];
		}

		/// <summary>Loads a font (path under Content/ without extension, e.g. "Fonts\\Retroville-2").</summary>
		public PixFont AddFont(string name, string path)
		{
			PixFont font = new PixFont(GetContentPath(path));
			fonts[name] = font;
			return font;
		}

		/// <summary>Registers an already loaded font under another name.</summary>
		public void AddFont(string name, PixFont font)
		{
			fonts[name] = font;
		}

		public PixFont GetFont(string name)
		{
			return fonts[name];
		}

		#endregion
	}
}
