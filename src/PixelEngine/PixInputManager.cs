using System.Collections.Generic;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;

namespace PixelEngine
{
	/// <summary>
	/// Game pad buttons bound to a named input; any of them holds the input down.
	/// </summary>
	public class ButtonMapping
	{
		public ButtonMapping(params GamePadButtons[] buttons)
		{
			Buttons = buttons;
			foreach (GamePadButtons button in buttons)
				Mask |= button;
		}

		internal GamePadButtons[] Buttons { get; private set; }
		internal GamePadButtons Mask { get; private set; }
	}

	/// <summary>
	/// Named inputs over the console's game pad (device 0) and the on-screen touch buttons. Update
	/// runs once a frame before the game: it reads the pad and the touch screen and works out which
	/// inputs went down (WasPressed), repeat (WasClicked, every RepeatDelay while held) or went up.
	/// UIManager then adds the inputs of the touch buttons under the fingers (SetTouchInputs).
	/// </summary>
	public class PixInputManager
	{
		Dictionary<string, ButtonMapping> mappings = new Dictionary<string, ButtonMapping> ();
		Dictionary<GamePadButtons, PixImage> buttonImages = new Dictionary<GamePadButtons, PixImage> ();
		Dictionary<string, float> heldSeconds = new Dictionary<string, float> ();

		HashSet<string> padDown = new HashSet<string> ();
		HashSet<string> touchDown = new HashSet<string> ();
		HashSet<string> pressed = new HashSet<string> ();
		HashSet<string> repeated = new HashSet<string> ();
		HashSet<string> released = new HashSet<string> ();
		// Inputs held through a ClearPressed: they don't repeat until released.
		HashSet<string> consumed = new HashSet<string> ();

		public PixInputManager()
		{
			RumbleEnabled = true;
			Touches = new List<TouchData> ();
		}

		public float RepeatDelay { get; set; }
		public bool RumbleEnabled { get; set; }

		/// <summary>This frame's touch points (for UIManager).</summary>
		internal List<TouchData> Touches { get; private set; }

		public void Update(float secondsElapsed)
		{
			GamePadData pad = GamePad.GetData (0);
			pressed.Clear ();
			repeated.Clear ();
			released.Clear ();

			HashSet<string> down = new HashSet<string> ();
			foreach (KeyValuePair<string, ButtonMapping> mapping in mappings)
			{
				if ((pad.Buttons & mapping.Value.Mask) != 0)
					down.Add (mapping.Key);
				// ButtonsDown also catches a press and release between two frames.
				if ((pad.ButtonsDown & mapping.Value.Mask) != 0)
					pressed.Add (mapping.Key);
			}
			foreach (string name in down)
			{
				if (!padDown.Contains (name) && !touchDown.Contains (name))
					pressed.Add (name);
			}
			foreach (string name in padDown)
			{
				if (!down.Contains (name) && !touchDown.Contains (name))
					released.Add (name);
			}
			padDown = down;

			consumed.ExceptWith (pressed);
			consumed.RemoveWhere (name => !IsDown (name));
			foreach (string name in pressed)
				heldSeconds[name] = 0;
			HashSet<string> held = new HashSet<string> (padDown);
			held.UnionWith (touchDown);
			Repeat (held, secondsElapsed);

			Touches.Clear ();
			Touches.AddRange (Touch.GetData (0));
		}

		void Repeat(HashSet<string> names, float secondsElapsed)
		{
			foreach (string name in names)
			{
				if (pressed.Contains (name))
					continue;
				float held = (heldSeconds.ContainsKey (name) ? heldSeconds[name] : 0) + secondsElapsed;
				if (RepeatDelay > 0 && held >= RepeatDelay && !consumed.Contains (name))
				{
					repeated.Add (name);
					held -= RepeatDelay;
				}
				heldSeconds[name] = held;
			}
		}

		/// <summary>The inputs of the touch buttons pressed this frame (called by UIManager after Update).</summary>
		internal void SetTouchInputs(HashSet<string> names)
		{
			foreach (string name in names)
			{
				if (!touchDown.Contains (name) && !padDown.Contains (name))
				{
					pressed.Add (name);
					consumed.Remove (name);
					heldSeconds[name] = 0;
				}
			}
			foreach (string name in touchDown)
			{
				if (!names.Contains (name) && !padDown.Contains (name))
					released.Add (name);
			}
			touchDown = new HashSet<string> (names);
		}

		public bool WasPressed(string input)
		{
			return pressed.Contains (input);
		}

		public bool WasClicked(string input)
		{
			return pressed.Contains (input) || repeated.Contains (input);
		}

		internal bool WasReleased(string input)
		{
			return released.Contains (input);
		}

		public bool IsDown(string input)
		{
			return padDown.Contains (input) || touchDown.Contains (input);
		}

		/// <summary>Consumes this frame's presses; inputs still held don't repeat until released.</summary>
		public void ClearPressed()
		{
			pressed.Clear ();
			repeated.Clear ();
			ConsumeHeld ();
		}

		/// <summary>Inputs held now don't repeat until released (UIManager: when the input focus changes).</summary>
		internal void ConsumeHeld()
		{
			consumed.UnionWith (padDown);
			consumed.UnionWith (touchDown);
		}

		/// <summary>The game pad is this console's primary input.</summary>
		public bool UseControllerAsPrimaryInput()
		{
			return true;
		}

		public void AddVibration(float left, float right, float seconds)
		{
			// The console stand-in has no rumble motor: there is nothing to drive.
		}

		public void AddMapping(string input, ButtonMapping mapping)
		{
			mappings[input] = mapping;
		}

		/// <summary>Menu and dialog inputs; confirm and cancel follow the system's button convention.</summary>
		public void AddDefaultMappings()
		{
			bool crossIsEnter = SystemParameters.GamePadButtonMeaning == GamePadButtonMeaning.CrossIsEnter;
			GamePadButtons ok = crossIsEnter ? GamePadButtons.Cross : GamePadButtons.Circle;
			GamePadButtons cancel = crossIsEnter ? GamePadButtons.Circle : GamePadButtons.Cross;

			AddMapping ("MenuUp", new ButtonMapping (GamePadButtons.Up));
			AddMapping ("MenuDown", new ButtonMapping (GamePadButtons.Down));
			AddMapping ("MenuLeft", new ButtonMapping (GamePadButtons.Left));
			AddMapping ("MenuRight", new ButtonMapping (GamePadButtons.Right));
			AddMapping ("MenuSelect", new ButtonMapping (ok));
			AddMapping ("MenuBack", new ButtonMapping (cancel));
			AddMapping ("Continue", new ButtonMapping (ok));
			AddMapping ("ContinueOrBack", new ButtonMapping (ok, cancel));
			AddMapping ("Drop", new ButtonMapping (GamePadButtons.Down));
			AddMapping ("WatchCredits", new ButtonMapping (GamePadButtons.Triangle));
		}

		public void SetButtonImage(GamePadButtons button, PixImage image)
		{
			buttonImages[button] = image;
		}

		/// <summary>The image of the first button mapped to the input, or null.</summary>
		public PixImage GetInputImage(string input)
		{
			ButtonMapping mapping;
			PixImage image;
			if (mappings.TryGetValue (input, out mapping) && buttonImages.TryGetValue (mapping.Buttons[0], out image))
				return image;
			return null;
		}
	}
}
