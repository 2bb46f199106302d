using System;
using System.Collections.Generic;
using System.Reflection;
using PixelEngine;

namespace KungFuFight
{
	/// <summary>
	/// A centred column of MenuTextButtons. The simple menus hold only private static handlers, so
	/// their items are listed here (label, handler name) and bound by reflection; the last item of
	/// each is also run by MenuBack.
	/// </summary>
	public class GameMenu : UIMenu
	{
		static readonly Dictionary<Type, string[]> menuItems = new Dictionary<Type, string[]>
		{
			{ typeof(ModeMenu), new[] { "Story Mode", "OnStoryModeSelected", "Infinite Fortress", "OnInfiniteFortressSelected", "Back", "OnBackSelected" } },
			{ typeof(DifficultyMenu), new[] { "Normal", "OnNormalSelected", "Hard", "OnHardSelected", "Brutal", "OnBrutalSelected", "Back", "OnBackSelected" } },
			{ typeof(StartPointSelectMenu), new[] { "Continue Game", "OnContinueGame", "New Game", "OnNewGame", "Cancel", "OnCancel" } },
			{ typeof(LeaderboardMenu), new[] { "Normal", "OnShowNormalLeader", "Hard", "OnShowHardLeader", "Brutal", "OnShowBrutalLeader", "Back", "OnBackSelected" } },
		};

		Action backAction;

		public GameMenu()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			string[] items;
			if (menuItems.TryGetValue(GetType(), out items))
			{
				for (int i = 0; i < items.Length; i += 2)
				{
					backAction = GetType().GetMethod(items[i + 1], BindingFlags.NonPublic | BindingFlags.Static).CreateDelegate<Action>();
					AddItem(items[i], backAction);
				}
			}
		}

		/// <summary>
		/// The input that chose an item is cleared, so a menu shown by it does not take it too.
		/// </summary>
		protected MenuTextButton AddItem(string text, Action action)
		{
			var item = new MenuTextButton(text, () => { action(); PixGameBase.InputManager.ClearPressed(); });
			Children.Add(item);
			return item;
		}

		public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
		{
			base.SelectionChanged(oldIndex, newIndex, userInitiated);
			if (userInitiated && oldIndex != newIndex)
			{
				PixGame.Instance.PlaySound("MenuMove");
			}
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			base.HandleInput(inputManager);
			if (backAction != null && inputManager.WasClicked("MenuBack"))
			{
				PixGame.Instance.PlaySound("MenuBack");
				backAction();
				inputManager.ClearPressed();
			}
		}
	}
}
