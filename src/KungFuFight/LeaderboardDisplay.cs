/*
 * Builds a leaderboard screen with a board-name heading, a scrolling score list framed by a
 * nine-patch, and a side column holding the mode label and a button. LoadLeaderboard clears the
 * list and asks the leaderboard interface for scores if it reports online. Otherwise it shows a
 * placeholder row, and DrawContents keeps retrying the request on each draw until the interface is
 * online. Results reach SetScores, which only parks them in newScores; the next DrawContents moves
 * them into the list. SwipeList draws only the rows inside its content area, scrolled by a pixel
 * offset that drag gestures change and each draw clamps. ScoreSwipeList lays out rank, user and
 * score columns for LeaderboardScore rows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using PixelEngine;
using Sce.PlayStation.Core.Graphics;

namespace KungFuFight
{

	public class LeaderboardDisplay : Dock
	{
		public LeaderboardDisplay (PixImage scoreListNinePatchImage)
		{
			HorizontalAlignment = EHorizontalAlignment.Stretch;
			VerticalAlignment = EVerticalAlignment.Stretch;

			VerticalStack stack = new VerticalStack ();
			stack.HorizontalAlignment = EHorizontalAlignment.Stretch;
			stack.VerticalAlignment = EVerticalAlignment.Stretch;
			stack.HorizontalPadding = PixGame.PixelScale * 10;
			stack.VerticalPadding = PixGame.PixelScale * 5;

			Children.Add (stack);

			boardNameText = new TextBlock ();
			boardNameText.VerticalPadding = PixGame.PixelScale * 5;
			stack.Children.Add (boardNameText);

			HorizontalStack outerDock = new HorizontalStack ();
			outerDock.HorizontalAlignment = EHorizontalAlignment.Stretch;
			outerDock.VerticalAlignment = EVerticalAlignment.Stretch;

			stack.Children.Add (outerDock);

			Dock middleDock = new Dock ();
			middleDock.Greedy = true;
			middleDock.HorizontalAlignment = EHorizontalAlignment.Stretch;
			middleDock.VerticalAlignment = EVerticalAlignment.Stretch;
			outerDock.Children.Add (middleDock);


			// The list wrapper and the nine-patch below are both children of middleDock and both
			// stretch, so the frame covers the same area as the list.
			UIElementWrapper scoreSwipeWrapper = new UIElementWrapper ();
			scoreSwipeWrapper.HorizontalAlignment = EHorizontalAlignment.Stretch;
			scoreSwipeWrapper.VerticalAlignment = EVerticalAlignment.Stretch;
			scoreSwipeWrapper.HorizontalPadding = PixGame.PixelScale * 2;
			scoreSwipeWrapper.VerticalPadding = PixGame.PixelScale * 1;
			middleDock.Children.Add (scoreSwipeWrapper);

			// One value serves as both the row height and the list wrapper's vertical padding, so
			// the margin above and below the rows is one row tall; with a padding constant of 20
			// the rows and the margins are 30 each.
			float swipeItemHeight = TextTouchButton.DefaultTextVerticalPadding * 1.5f;

			UIElementWrapper swipeListWrapper = new UIElementWrapper ();
			swipeListWrapper.BackgroundColor = new PixColor (0.2f, 0.2f, 0.2f);
			swipeListWrapper.HorizontalAlignment = EHorizontalAlignment.Stretch;
			swipeListWrapper.VerticalAlignment = EVerticalAlignment.Stretch;
			swipeListWrapper.VerticalPadding = swipeItemHeight;
			swipeListWrapper.HorizontalPadding = PixGame.PixelScale * 10;
			scoreSwipeWrapper.Child = swipeListWrapper;

			scoreSwipeList = new ScoreSwipeList ();
			scoreSwipeList.ItemHeight = swipeItemHeight;
			scoreSwipeList.HorizontalAlignment = EHorizontalAlignment.Stretch;
			scoreSwipeList.VerticalAlignment = EVerticalAlignment.Stretch;
			swipeListWrapper.Child = scoreSwipeList;

			NinePatch swipeNinePatch = new NinePatch (scoreListNinePatchImage);
			swipeNinePatch.HorizontalAlignment = EHorizontalAlignment.Stretch;
			swipeNinePatch.VerticalAlignment = EVerticalAlignment.Stretch;
			middleDock.Children.Add (swipeNinePatch);

			VerticalStack rightDock = new VerticalStack ();
			rightDock.HorizontalAlignment = EHorizontalAlignment.Left;
			rightDock.VerticalAlignment = EVerticalAlignment.Top;
			outerDock.Children.Add (rightDock);

			modeText = new TextBlock ();
			modeText.HorizontalAlignment = EHorizontalAlignment.Center;
			rightDock.Children.Add (modeText);

			// The button's input name is "Continue", which HandleInput treats as the command that
			// toggles between friends-only and all players.
			DialogButton continueButton = new DialogButton ("Continue", "Filter");
			continueButton.VerticalPadding = PixGame.PixelScale * 5;
			rightDock.Children.Add (continueButton);
		}

		/// <summary>
		/// Load the leaderboard.
		/// </summary>
		/// <param name="boardID">Board ID.</param>
		/// <param name="friendsOnly">If set to <c>true</c> friends only.</param>
		public void LoadLeaderboard (string boardID, bool friendsOnly)
		{
			// Board and mode are kept so DrawContents can retry the request later and the Continue
			// toggle can reload the same board.
			this.boardID = boardID;
			this.friendsOnly = friendsOnly;
			// Cleared here to mean that no request has been issued yet for this board and mode.
			loaded = false;

			currentScores = null;

			// Assigning Items also resets the scroll offset, so a reload always starts at the top.
			scoreSwipeList.Items = currentScores;

			boardNameText.Text = AppStore.LeaderboardInterface.GetLeaderboardName (boardID);
			modeText.Text = friendsOnly ? "Friends Only" : "All Players";

		if (!AppStore.LeaderboardInterface.Online)
			{
				// A plain string row; ScoreSwipeList falls back to the base drawing for anything
				// that is not a LeaderboardScore, so this message prints as text.
				scoreSwipeList.Items = new List<string> ();
				scoreSwipeList.Items.Add ("Connecting to network...");
			}
			else
			{
				// Set before calling GetScores so that DrawContents does not issue a second
				// request for the same load.
				loaded = true;
				AppStore.LeaderboardInterface.GetScores (boardID, friendsOnly, SetScores);
			}

			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		private void SetScores (List<LeaderboardScore> scores)
		{
			// Only stores the list; the swap into scoreSwipeList happens in DrawContents.
			newScores = scores;
		}

		protected override void DrawContents ()
		{
		// Retries a load that was started while offline, on the first draw after the interface
		// reports online.
		if (!loaded)
			{
			if (AppStore.LeaderboardInterface.Online)
				{
					loaded = true;
					AppStore.LeaderboardInterface.GetScores (boardID, friendsOnly, SetScores);
				}
			}

			// Clearing newScores after the hand-off keeps the same list from being reassigned on
			// every draw, which would snap the scroll offset back to zero each frame.
			if (newScores != null)
			{
				currentScores = newScores;
				newScores = null;
				scoreSwipeList.Items = currentScores;
			}

			base.DrawContents ();
		}
		public override void HandleInput (PixInputManager inputManager)
		{
			base.HandleInput (inputManager);

			// Back pops this state, then clears the input manager's pressed state after the pop.
			if (inputManager.WasClicked ("MenuBack"))
			{
				PixGame.Instance.PlaySound ("MenuMove");
			PixGame.Instance.PopGameState ();
				PixGameBase.InputManager.ClearPressed ();
			}
			else if (inputManager.WasClicked ("Continue"))
			{
				PixGame.Instance.PlaySound ("MenuSelect");
				// Continue reloads the same board with the mode flipped; the mode label and the
				// list reset through LoadLeaderboard.
				LoadLeaderboard (boardID, !friendsOnly);
			}
		}

		private string boardID;
		private bool friendsOnly;
		private List<LeaderboardScore> currentScores;
		/// <summary>
		/// Pending results from SetScores, or null when nothing new has arrived since the last
		/// draw.
		/// </summary>
		private List<LeaderboardScore> newScores;
		/// <summary>
		/// True once GetScores has been called for the current board and mode.
		/// </summary>
		private bool loaded = false;

		private SwipeList scoreSwipeList;
		private TextBlock boardNameText;
		private TextBlock modeText;
	}

	/// <summary>
	/// Vertical list of fixed-height text rows for any IList, scrolled by a pixel offset from the
	/// top of the first row.
	/// </summary>
	public class SwipeList : UIElement
	{
		public IList Items
		{
			get { return items; }
			// Replacing the items always resets the scroll position to the top.
			set { items = value; offset = 0; }
		}

		/// <summary>
		/// Called with the zero-based index of a tapped row; taps are ignored while this is null.
		/// </summary>
		public Action<int> SelectAction
		{
			get { return selectAction; }
			set { selectAction = value; }
		}

		public float ItemHeight
		{
			get { return itemHeight; }
			set { itemHeight = value; }
		}

		protected override void DrawContents ()
		{
			 base.DrawContents ();

			if (items == null)
				return;

			// The offset is clamped here at draw time because Move gestures change it without any
			// limits.
			if (offset < 0)
				offset = 0;

			// maxOffset is how far the rows overflow the area: 10 rows of 30 in a 200-high area
			// give 300 - 200 = 100, and rows that fit give a negative value, which becomes 0.
			float maxOffset = items.Count * itemHeight - ContentLayout.Height;
			if (maxOffset < 0)
			{
				maxOffset = 0;
			}
			if (offset > maxOffset)
			{
				offset = maxOffset;
			}

			// Index of the topmost visible row and how far its top sits above the area: an offset
			// of 45 with 30-high rows gives row 1 drawn at 30 - 45 = -15, partly clipped.
			int firstItem = (int) Math.Floor (offset / itemHeight);
			float firstItemOffset = firstItem * itemHeight - offset;

			float y = ContentLayout.Offset.Y;
			// Draws rows until the next row's top would fall below the content area, or stops
			// early after the last item.
			while (y + firstItemOffset < ContentLayout.Offset.Y + ContentLayout.Height)
			{
				if (firstItem > items.Count - 1)
					return;

				if (firstItem >= 0)
				{
					DrawItem (firstItem, y + firstItemOffset);
				}
				y += itemHeight;
				++firstItem;
				}
		}

		/// <summary>
		/// Reuses the shared builder instead of making a new string per row, and draws the item's
		/// ToString at the left edge of the content area.
		/// </summary>
		protected virtual void DrawItem (int item, float y)
		{
			sb.Remove (0, sb.Length);
			sb.Append (Items [item].ToString ());

			PixGame.Instance.Scene.DrawTextAbsolute (sb,  PixGame.Instance.DefaultFont, ContentLayout.Offset.X, y, 0.5f, PixColor.White, 1);
		}

		public override bool HandleGesture (PixGesture gesture)
		{
			switch (gesture.GestureType)
			{
			case EPixGestureType.Tap:
				{
				if (selectAction != null)
				{
					if (items != null)
						{
						// Maps the tap to a row by adding the scroll offset to its distance from
						// the top: a tap 20 below the top with offset 45 and height 30 gives
						// floor(65 / 30) = 2.
						int selectedItem = (int) Math.Floor ((gesture.Position.Y - ContentLayout.Offset.Y + offset) / itemHeight);

						if (selectedItem < items.Count)
							selectAction (selectedItem);
					}
				}
			}
				break;

			case EPixGestureType.Move:
				// Subtracting the drag delta makes content follow the finger: dragging up raises
				// the offset and reveals later rows.
				offset -= gesture.Delta.Y;
				break;

			case EPixGestureType.Release:
				velocity = -gesture.Delta.Y;
				break;
			}

			// Reports every gesture as handled, including types that have no case in the switch.
			return true;
		}

		Action<int> selectAction = null;
		float offset = 0;
		/// <summary>
		/// Default row height, used until ItemHeight is set.
		/// </summary>
		float itemHeight = 60f;

		/// <summary>
		/// Protected so subclasses can format their own rows into the same reused builder.
		/// </summary>
		protected StringBuilder sb = new StringBuilder ();

		private IList items;
		private float velocity;
	}

	public class ScoreSwipeList : SwipeList
	{
		/// <summary>
		/// Non-score rows, such as the connecting message, are drawn by the base class as plain
		/// text.
		/// </summary>
		protected override void DrawItem (int item, float y)
		{
			if (!(Items [item] is LeaderboardScore))
			{
				base.DrawItem (item, y);
				return;
			}
			LeaderboardScore score = Items [item] as LeaderboardScore;

			sb.Remove (0, sb.Length);
			// Rank is shown one-based, so a stored rank of 0 prints as 1.
			sb.Append (score.Rank + 1);

			PixGame.Instance.Scene.DrawTextAbsolute (sb, PixGame.Instance.DefaultFont, ContentLayout.Offset.X, y, 0.5f, PixColor.White, 1);

			float contentWidth = ContentLayout.Width;

			sb.Remove (0, sb.Length);
			sb.Append (score.User);

			// User and score columns start at 20% and 66.6% of the content width, and rank sits at
			// the left edge.
			PixGame.Instance.Scene.DrawTextAbsolute (sb, PixGame.Instance.DefaultFont, ContentLayout.Offset.X + contentWidth * 0.2f, y, 0.5f, PixColor.White, 1);

			sb.Remove (0, sb.Length);
			sb.Append (score.Score);

			PixGame.Instance.Scene.DrawTextAbsolute (sb, PixGame.Instance.DefaultFont, ContentLayout.Offset.X + contentWidth * 0.666f, y, 0.5f, PixColor.White, 1);
		}
	}
}
