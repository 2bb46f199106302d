/*
 * Shows a four-page story popup and then hands control back through an action supplied by the
 * caller. Three text pages lead to a page showing the hero and the old man side by side. Paging
 * comes from the base popup. Exit lets the base class finish first, then closes this popup through
 * the game, and only then invokes the stored action.
 */
using System;
using System.Collections.Generic;

using PixelEngine;

namespace KungFuFight
{
	public class PortcullisUI : PagedPopup
	{
		/// <summary>
		/// Stored by the constructor and invoked on each Exit; a null value would throw there.
		/// </summary>
		private Action exitAction;
		
		public PortcullisUI (Action exitAction)
			: base(PixGame.Instance.GetImage("OutlineBoxNinePatch"))
		{
			this.exitAction = exitAction;
			
			// The first three pages share one layout: a centered stack padded by 7 scaled pixels,
			// holding one centered text block with explicit line breaks.
			AddPage (new VerticalStack 
			         {
				HorizontalAlignment = EHorizontalAlignment.Center,
				HorizontalPadding = PixGame.PixelScale * 7,
				VerticalAlignment = EVerticalAlignment.Center,
				VerticalPadding = PixGame.PixelScale * 7,
				
				Children = new List<UIElement> 
				{
					new TextBlock 
					{
						Text = "As the portcullis comes crashing to the\nground, so too do your hopes of defeating\nthe Warlord and saving the girl.",
						HorizontalAlignment = EHorizontalAlignment.Center,
					}
				}
			});
			
			AddPage (new VerticalStack 
					{
				HorizontalAlignment = EHorizontalAlignment.Center,
				HorizontalPadding = PixGame.PixelScale * 7,
				VerticalAlignment = EVerticalAlignment.Center,
				VerticalPadding = PixGame.PixelScale * 7,
				
				Children = new List<UIElement> 
				{
					new TextBlock 
					{
						Text = "As if sensing your despair,\nthe sky darkens and rain engulfs you.",
						HorizontalAlignment = EHorizontalAlignment.Center,
					}
				}
			});
			
			AddPage (new VerticalStack 
			         {
				HorizontalAlignment = EHorizontalAlignment.Center,
				HorizontalPadding = PixGame.PixelScale * 7,
				VerticalAlignment = EVerticalAlignment.Center,
				VerticalPadding = PixGame.PixelScale * 7,
				
				Children = new List<UIElement> 
				{
					new TextBlock 
					{
						Text = "But, perhaps all is not yet lost.",
						HorizontalAlignment = EHorizontalAlignment.Center,
					}
				}
			});
			
			AddPage (new VerticalStack 
			         {
				HorizontalAlignment = EHorizontalAlignment.Center,
				HorizontalPadding = PixGame.PixelScale * 7,
				VerticalAlignment = EVerticalAlignment.Center,
				VerticalPadding = PixGame.PixelScale * 7,
				
				Children = new List<UIElement> 
				{
					new TextBlock 
					{
						// This caption is left-aligned, unlike the centered text on the earlier
						// pages.
						Text = "When the old man gave you your headband,\nhe said that it would give you strength.",
						HorizontalAlignment = EHorizontalAlignment.Left,
					},
					
					new Dock
					{
						Children = new List<UIElement>
						{
							new HorizontalStack
							{
								HorizontalAlignment = EHorizontalAlignment.Center,
								VerticalPadding = PixGame.PixelScale * 6,
								
								Children = new List<UIElement>
								{
									new ImageElement
									{
										// Hero frame 0 and old man frame 3 are cut from
										// 12-scaled-pixel cells, and negative padding draws them
										// closer together.
										Image = PixGame.Instance.GetImage("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle(PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 0),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * -4,
									},
									new ImageElement
									{
										Image = PixGame.Instance.GetImage("OldMan"),
										SourceRectangle = PixAnimation.GetFrameRectangle(PixGame.Instance.GetImage("OldMan"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 3),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left
									},
								}
							}
						}
					}
				}
			});
			
			// Page 0 is selected only after all four pages have been added.
			SelectPage (0);
		}
		
		#region Exit
		
		protected override void Exit()
		{
			base.Exit ();
			
			// The popup is closed before exitAction runs, so the action runs with this popup
			// already closed.
			KungFuGame.Instance.ClosePopup (this);

			exitAction ();
		}
		
		#endregion
	}
}
