/*
 * Dialog that shows one page at a time from pages that subclasses register with AddPage. Each
 * registered page starts hidden inside a shared dock. The Continue input calls NextPage and keeps
 * the dialog open, and each visibility change jumps back to the first page. Moving past the last
 * page or back from the first calls Exit, which this class overrides with an empty body.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace KungFuFight
{
	public class PagedPopup : InputDialog
	{
		protected List<UIElement> pages;
		int currentPage;

		Dock pageDock;

		public PagedPopup (PixImage backgroundImage) : base (backgroundImage)
		{
			pages = new List<UIElement> ();
			currentPage = 0;

			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			pageDock = new Dock ()
			{
				HorizontalAlignment = EHorizontalAlignment.Stretch,
				VerticalAlignment = EVerticalAlignment.Stretch,
			};

			SetContents (pageDock);

			AddInput (new DialogInput ()
			{
				Text = "Continue",
				ButtonName = "Continue",
				Action = NextPage,
				CloseOnInput = false,
			});
		}

		public override void VisibilityChanged ()
		{
		base.VisibilityChanged ();

			// SelectPage indexes pages directly, so at least one page must be added before this
			// runs.
			SelectPage (0);
		}

		protected void AddPage (UIElement page)
		{
			page.Visible = false;
			pages.Add (page);
			pageDock.Children.Add (page);
		}

		public void SelectPage (int page)
		{
			// Hides the old page before showing the new one; an index outside the list throws
			// here.
			pages [currentPage].Visible = false;
			pages [page].Visible = true;
			currentPage = page;

		PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public void PreviousPage ()
		{
			if (currentPage > 0)
		{
				SelectPage (currentPage - 1);
		}
			else
			{
				Exit ();
			}
		}

		public void NextPage ()
		{
			if (currentPage < pages.Count - 1)
			{
				SelectPage (currentPage + 1);
			}
			else
			{
				Exit ();
			}
		}

		protected override void Exit ()
		{
		}
	}
}
