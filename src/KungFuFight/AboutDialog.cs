/*
 * Shows a popup listing two social accounts as logo rows, with a Continue button that closes it
 * and, only where the store allows opening URLs, a website button that leaves it open. HandleInput
 * lets the base dialog process its inputs first, then opens the matching page when the logo row
 * named Facebook or Twitter was clicked.
 */
using System;

using PixelEngine;

namespace KungFuFight
{
	public class AboutDialog : InputDialog
	{
		public AboutDialog ()
			: base(PixGame.Instance.GetImage("PopupOutlineNinePatch"))
		{
			CloseAction = () => KungFuGame.Instance.ClosePopup (this);
			
			var items = new VerticalStack ();
			
			items.Children.Add (new LogoTouchButton ("Facebook", "LogoFacebook", "Facebook:\nfacebook.com/ExampleGameStudio"));
			items.Children.Add (new LogoTouchButton ("Twitter", "LogoTwitter", "Twitter:\n@ExampleGameStudio"));
			
			SetContents (items);
			
			AddInput (new DialogInput 
			          {
				Text = "Continue",
				ButtonName = "ContinueOrBack",
				CloseOnInput = true
			});
			
			if (AppStore.CanOpenURLs)
			{
				AddInput (new DialogInput 
			          {
					Text = "Visit Our Website",
					ButtonName = "VisitWebsite",
					Action = PixGame.Instance.ShowWebsite,
					CloseOnInput = false
				});
			}
		}
		
		#region Input
		
		public override void HandleInput (PixelEngine.PixInputManager inputManager)
		{
 			base.HandleInput (inputManager);
			
			// Logo rows are shown on every device, but a click on them opens a link only when
			// touch is supported and URLs may be opened.
			if (PixelEngine.PixGameBase.SupportsTouch && AppStore.CanOpenURLs)
			{
				if (inputManager.WasClicked ("Facebook"))
					PixGame.Instance.OpenUrl ("http://facebook.com/examplegamestudio");
				else if (inputManager.WasClicked ("Twitter"))
					PixGame.Instance.OpenUrl ("http://twitter.com/ExampleGameStudio");
			}
		}
		
		#endregion
	}
}
