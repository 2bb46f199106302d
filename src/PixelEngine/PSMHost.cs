using System;
using Microsoft.Xna.Framework;
using Sce.PlayStation.Core.Environment;
using Store;

namespace PixelEngine
{
	/// <summary>
	/// The engine's host on this console: a 960x544 screen, and one frame (input, update, draw) per Update(),
	/// run through MonoGame's Game.RunOneFrame(). The first frame runs the game's Initialize and LoadContent.
	/// </summary>
	public class PSMHost
	{
		readonly HostGame host = new HostGame();

		public int ScreenWidth
		{
			get { return HostGame.Width; }
		}

		public int ScreenHeight
		{
			get { return HostGame.Height; }
		}

		public void StartGame(PixGame game)
		{
			host.pixGame = game;
			SystemEvents.Quitting += game.Exiting;
			SystemEvents.FocusLost += game.LostControl;
			TrialStore.Purchased += game.GamePurchased;
		}

		public void Update()
		{
			host.RunOneFrame();
		}

		/// <summary>MonoGame's side; its own Run() loop is never used.</summary>
		class HostGame : Game
		{
			internal const int Width = 960, Height = 544;

			internal PixGame pixGame;

			public HostGame()
			{
				new GraphicsDeviceManager(this) { PreferredBackBufferWidth = Width, PreferredBackBufferHeight = Height };
				IsFixedTimeStep = true;
				TargetElapsedTime = TimeSpan.FromSeconds(1.0 / 60);
			}

			protected override void Initialize()
			{
				pixGame.GraphicsDevice = GraphicsDevice;
				pixGame.Initialize();
				// Runs LoadContent.
				base.Initialize();
			}

			protected override void LoadContent()
			{
				pixGame.LoadContent();
			}

			protected override void Update(GameTime gameTime)
			{
				float secondsElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
				PixGameBase.InputManager.Update(secondsElapsed);
				pixGame.Update(secondsElapsed);
			}

			protected override void Draw(GameTime gameTime)
			{
				pixGame.Draw();
			}
		}
	}
}
