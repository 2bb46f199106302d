using PixelEngine;

namespace KungFuFight
{
	/// <summary>
	/// The main menu reaches every screen and dialog nothing else reaches. Screens that close by
	/// popping (trophies, statistics, how to play, options) are pushed; those that return by
	/// setting "MainMenu" are set.
	/// </summary>
	public class MainMenu : GameMenu
	{
		MenuTextButton buyItem;

		public MainMenu()
		{
			AddItem("Play", () => PixGame.Instance.SetGameState("ModeMenu"));
			AddItem("Trophy Case", () => PixGame.Instance.PushGameState("TrophyCase"));
			AddItem("Statistics", () => KungFuGame.Instance.ShowStats(false));
			if (AppStore.LeaderboardInterface != null)
			{
				AddItem("Leaderboards", () => PixGame.Instance.SetGameState("LeaderboardSelect"));
			}
			AddItem("How To Play", () => PixGame.Instance.PushGameState("HowToPlay"));
			AddItem("Options", () => PixGame.Instance.PushGameState("OptionsMenu"));
			AddItem("Credits", () => PixGame.Instance.SetGameState("Credits"));
			AddItem("About", () => KungFuGame.Instance.ShowPopup(KungFuGame.Instance.AboutDialog));
			AddItem("Exit", () => KungFuGame.Instance.ShowExitConfirmation());
			buyItem = AddItem("Buy Full Game", () => PixGame.Instance.PurchaseGame());
		}

		/// <summary>
		/// The purchase item is shown only in trial mode.
		/// </summary>
		public void UpdateTrialSensitiveUI()
		{
			Children.Remove(buyItem);
			if (PixGame.Instance.IsTrialMode)
			{
				Children.Add(buyItem);
			}
			selectedIndex = System.Math.Min(selectedIndex, Children.Count - 1);
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}
	}
}
