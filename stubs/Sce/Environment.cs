// Stand-in for the PSM SDK's Sce.PlayStation.Core.Environment (the console's system events and settings),
// written over SDL2, the window library MonoGame itself loads.
using System;
using System.Runtime.InteropServices;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
	public enum GamePadButtonMeaning { CrossIsEnter, CircleIsEnter }

	public static class SystemParameters
	{
		/// <summary>A Western console: Cross confirms.</summary>
		public static GamePadButtonMeaning GamePadButtonMeaning
		{
			get { return GamePadButtonMeaning.CrossIsEnter; }
		}
	}

	public static class SystemEvents
	{
		/// <summary>Raised when the window is closed, before the process ends.</summary>
		public static event Action Quitting;

		/// <summary>Raised when the window loses the input focus: the game no longer has control.</summary>
		public static event Action FocusLost;

		const string Sdl = "libSDL2-2.0.so.0";
		[DllImport(Sdl)] static extern int SDL_PollEvent(IntPtr sdlEvent);
		[DllImport(Sdl)] static extern IntPtr SDL_GL_GetCurrentWindow();
		[DllImport(Sdl)] static extern void SDL_ShowWindow(IntPtr window);

		const int SDL_QUIT = 0x100, SDL_WINDOWEVENT = 0x200, SDL_KEYDOWN = 0x300, SDL_KEYUP = 0x301;
		const int SDL_MOUSEMOTION = 0x400, SDL_MOUSEBUTTONDOWN = 0x401, SDL_MOUSEBUTTONUP = 0x402;
		const int SDL_WINDOWEVENT_FOCUS_LOST = 13, SDL_WINDOWEVENT_CLOSE = 14, SDL_BUTTON_LEFT = 1, SDL_BUTTON_LMASK = 1;
		const int SDLK_RIGHT = 0x4000004F, SDLK_LEFT = 0x40000050, SDLK_DOWN = 0x40000051, SDLK_UP = 0x40000052;

		// SDL_Event is a 56-byte union; read with the field offsets of SDL2's event structs.
		static readonly IntPtr sdlEvent = Marshal.AllocHGlobal(64);
		static bool windowShown;

		/// <summary>Pumps the window system's events into the game pad and touch state.</summary>
		public static void CheckEvents()
		{
			if (!windowShown)
			{
				// MonoGame creates its window hidden and shows it only in its own Run loop, which is not used.
				IntPtr window = SDL_GL_GetCurrentWindow();
				if (window != IntPtr.Zero)
				{
					SDL_ShowWindow(window);
					windowShown = true;
				}
			}

			while (SDL_PollEvent(sdlEvent) == 1)
			{
				int type = Marshal.ReadInt32(sdlEvent, 0);
				switch (type)
				{
					case SDL_QUIT:
						Quit();
						break;
					case SDL_WINDOWEVENT:
						// SDL_WindowEvent: type, timestamp, windowID (u32), event (u8 at 12).
						byte windowEvent = Marshal.ReadByte(sdlEvent, 12);
						if (windowEvent == SDL_WINDOWEVENT_CLOSE)
							Quit();
						else if (windowEvent == SDL_WINDOWEVENT_FOCUS_LOST && FocusLost != null)
							FocusLost();
						break;
					case SDL_KEYDOWN:
					case SDL_KEYUP:
						// SDL_KeyboardEvent: type, timestamp, windowID (u32), state, repeat (u8 at 13), 2 pad,
						// keysym { scancode i32 at 16, sym i32 at 20, mod u16, unused u32 }.
						if (Marshal.ReadByte(sdlEvent, 13) != 0)
							break;
						GamePadButtons button = KeyToButton(Marshal.ReadInt32(sdlEvent, 20));
						if (button != 0)
							GamePad.SetButton(button, type == SDL_KEYDOWN);
						break;
					case SDL_MOUSEBUTTONDOWN:
					case SDL_MOUSEBUTTONUP:
						// SDL_MouseButtonEvent: type, timestamp, windowID, which (u32), button (u8 at 16),
						// state, clicks, pad (u8), x i32 at 20, y i32 at 24.
						if (Marshal.ReadByte(sdlEvent, 16) != SDL_BUTTON_LEFT)
							break;
						float x = Marshal.ReadInt32(sdlEvent, 20), y = Marshal.ReadInt32(sdlEvent, 24);
						if (type == SDL_MOUSEBUTTONDOWN)
							Touch.Press(x, y);
						else
							Touch.Release(x, y);
						break;
					case SDL_MOUSEMOTION:
						// SDL_MouseMotionEvent: type, timestamp, windowID, which, state (u32 at 16), x i32 at 20, y at 24.
						if ((Marshal.ReadInt32(sdlEvent, 16) & SDL_BUTTON_LMASK) != 0)
							Touch.MoveTo(Marshal.ReadInt32(sdlEvent, 20), Marshal.ReadInt32(sdlEvent, 24));
						break;
				}
			}
		}

		static GamePadButtons KeyToButton(int sym)
		{
			switch (sym)
			{
				case SDLK_LEFT: return GamePadButtons.Left;
				case SDLK_RIGHT: return GamePadButtons.Right;
				case SDLK_UP: return GamePadButtons.Up;
				case SDLK_DOWN: return GamePadButtons.Down;
				case 'z': return GamePadButtons.Cross;
				case 'x': return GamePadButtons.Circle;
				case 'a': return GamePadButtons.Square;
				case 's': return GamePadButtons.Triangle;
				case '\r': return GamePadButtons.Start;
				case '\b': return GamePadButtons.Select;
				default: return 0;
			}
		}

		static void Quit()
		{
			if (Quitting != null)
				Quitting();
			System.Environment.Exit(0);
		}
	}
}
