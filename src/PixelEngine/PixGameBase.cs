namespace PixelEngine
{
	/// <summary>The platform-neutral part of the game: shared statics, screen size, UI, state name, pause.</summary>
	public partial class PixGameBase
	{
		public static bool SupportsTouch { get; set; }
		public static PixInputManager InputManager { get; } = new PixInputManager();
		public static PixRandom Random { get; } = new PixRandom();

		/// <summary>When true, world drawing keeps call order instead of sorting by depth.</summary>
		public static bool SuppressDepthSort { get; set; }

		protected bool paused;

		protected PixGameBase(int width, int height)
		{
			ScreenWidth = width;
			ScreenHeight = height;
		}

		public int ScreenWidth { get; }
		public int ScreenHeight { get; }

		/// <summary>Made by PixGame's constructor, once PixGame.Instance is set.</summary>
		public UIManager UserInterface { get; protected set; }

		/// <summary>Name of the top game state.</summary>
		public string CurrentGameStateName { get; protected set; }

		/// <summary>World objects update again (pair of PixGame.PauseGame).</summary>
		public void ResumeGame()
		{
			paused = false;
		}
	}
}
