// Stand-in for the PSM SDK's Sce.PlayStation.Core.Input (the console's game pad and touch screen).
// The state is filled by SystemEvents.CheckEvents from SDL2 key and mouse events.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1, Up = 2, Right = 4, Down = 8, Square = 16, Cross = 32, Circle = 64,
		Triangle = 128, Start = 1024, Select = 2048
	}

	public struct GamePadData
	{
		/// <summary>Held now, or pressed since the last GetData.</summary>
		public GamePadButtons Buttons;
		/// <summary>Pressed since the last GetData.</summary>
		public GamePadButtons ButtonsDown;
	}

	public static class GamePad
	{
		static GamePadButtons held, pressed;

		public static GamePadData GetData(int deviceIndex)
		{
			GamePadData data = new GamePadData { Buttons = held | pressed, ButtonsDown = pressed };
			pressed = 0;
			return data;
		}

		internal static void SetButton(GamePadButtons button, bool down)
		{
			if (down)
			{
				held |= button;
				pressed |= button;
			}
			else
			{
				held &= ~button;
			}
		}
	}

	public enum TouchStatus { Down, Move, Up }

	public struct TouchData
	{
		public int ID;
		public TouchStatus Status;
		/// <summary>Screen pixels of the 960x544 screen.</summary>
		public float X;
		public float Y;
	}

	/// <summary>One touch point, driven by the left mouse button.</summary>
	public static class Touch
	{
		static bool held, downPending, upPending;
		static float x, y, upX, upY;

		public static List<TouchData> GetData(int deviceIndex)
		{
			List<TouchData> touches = new List<TouchData>(1);

			// A press and release inside one pump still gives Down now and Up on a later call.
			if (downPending)
			{
				downPending = false;
				touches.Add(new TouchData { ID = 0, Status = TouchStatus.Down, X = x, Y = y });
			}
			else if (held)
			{
				touches.Add(new TouchData { ID = 0, Status = TouchStatus.Move, X = x, Y = y });
			}
			else if (upPending)
			{
				upPending = false;
				touches.Add(new TouchData { ID = 0, Status = TouchStatus.Up, X = upX, Y = upY });
			}
			return touches;
		}

		internal static void Press(float px, float py)
		{
			held = downPending = true;
			upPending = false;
			x = px;
			y = py;
		}

		internal static void MoveTo(float px, float py)
		{
			x = px;
			y = py;
		}

		internal static void Release(float px, float py)
		{
			if (!held)
				return;
			held = false;
			upPending = true;
			upX = px;
			upY = py;
		}
	}
}
