/*
 * Builds a four-page tutorial popup from nested layout elements. Three pages pair a caption with a
 * small scene of sprite frames over a backdrop, and the last page only wishes luck. Each sprite
 * uses PixAnimation.GetFrameRectangle with the sheet's cell size in scaled pixels and a frame
 * index to cut one pose from the sheet. HandleInput adds a back action on top of the base paging
 * input, and Exit pops the current game state after the base popup exit runs.
 */
using System.Collections.Generic;

using PixelEngine;

namespace KungFuFight
{
	public class HowToPlayUI : PagedPopup
	{
		/// <summary>
		/// Passes null as the base image, whereas the other popups here pass a nine-patch outline.
		/// </summary>
		public HowToPlayUI () : base(null)
		{
			// First page: hero frames 1 and 6, each wrapped in a TableImage, are aligned one to
			// the top and one to the bottom to go with the jump-or-slide caption.
			AddPage (new VerticalStack 
			         {
				HorizontalAlignment = EHorizontalAlignment.Stretch, 
				VerticalAlignment = EVerticalAlignment.Stretch,
				
				Children = new List<UIElement> 
				{
					new TextBlock 
					{
						Text = "Jump over obstacles or slide under them.", 
						VerticalAlignment = EVerticalAlignment.Top, 
						VerticalPadding = PixGame.PixelScale * 5,
						HorizontalAlignment = EHorizontalAlignment.Center
					},
					
					new Dock 
					{
						VerticalAlignment = EVerticalAlignment.Center,
						
						Children = new List<UIElement>
						{
							new ImageElement
							{
								// The backdrop and the hero row are both centered in the same
								// Dock, so the row sits within the backdrop's area.
								Image = PixGame.Instance.GetImage("BackdropBit"),
								HorizontalAlignment = EHorizontalAlignment.Center, 
								VerticalAlignment = EVerticalAlignment.Center
							},
							
							new HorizontalStack
							{
								HorizontalAlignment = EHorizontalAlignment.Center,
								VerticalPadding = PixGame.PixelScale * 4,
								
								Children = new List<UIElement> 
								{
									new TableImage (new ImageElement 
									                {
										Image = PixGame.Instance.GetImage ("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle(PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 1),
										VerticalAlignment = EVerticalAlignment.Top, 
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * 3,
									}),
									
									new TableImage (new ImageElement 
									                {
										Image = PixGame.Instance.GetImage ("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage ("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 6),
										VerticalAlignment = EVerticalAlignment.Bottom, 
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * 8
									})
								}
							}
						}
					}
				}
			});
			
			// Second page: hero frames 3, 4 and 5 beside a breakable crate, a cracked jar and an
			// unbreakable crate, separated by empty spacers 18 scaled pixels wide.
			AddPage (new VerticalStack 
			         {
				HorizontalAlignment = EHorizontalAlignment.Stretch, 
				VerticalAlignment = EVerticalAlignment.Stretch,
				Children = new List<UIElement> 
				{
					new TextBlock 
					{
						Text = "Some objects are breakable. Some aren't...",
						VerticalAlignment = EVerticalAlignment.Top,
						VerticalPadding = PixGame.PixelScale * 5,
						HorizontalAlignment = EHorizontalAlignment.Center,
					},
					
					new Dock 
					{
						VerticalAlignment = EVerticalAlignment.Center,
						Children = new List<UIElement>
						{
							new ImageElement 
							{
								// Every scene reuses the same centered BackdropBit image behind
								// its row.
								Image = PixGame.Instance.GetImage("BackdropBit"),
								HorizontalAlignment = EHorizontalAlignment.Center,
								VerticalAlignment = EVerticalAlignment.Center
							},
							
							new HorizontalStack
							{
								HorizontalAlignment = EHorizontalAlignment.Center,
								VerticalAlignment = EVerticalAlignment.Stretch,
								VerticalPadding = PixGame.PixelScale * 5,
								
								Children = new List<UIElement> 
								{
									new ImageElement {
										// Negative horizontal padding brings this pose and the
										// object next to it closer together in the stack.
										Image = PixGame.Instance.GetImage("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 3),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * -2,
									},
									
									new ImageElement {
										Image = PixGame.Instance.GetImage("BreakableCrate"),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left
									},
									
									new UIElement
									{
										Width = PixGame.PixelScale * 18
									},
									
									new ImageElement {
										Image = PixGame.Instance.GetImage("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 4),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * -3,
									},
									
									new ImageElement {
										Image = PixGame.Instance.GetImage("LargeJarCracked"),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left
									},
									
									new UIElement
									{
										Width = PixGame.PixelScale * 18
									},
									
									new ImageElement {
										Image = PixGame.Instance.GetImage("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 5),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * -3,
									},
									
									new ImageElement {
										Image = PixGame.Instance.GetImage("UnbreakableCrate"),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left
									}
								}
							}
						}
					}
				}
			});
			
			// Third page: bottom-aligned hero frame 7 with a shuriken and the red enemy, then a
			// 20-scaled-pixel gap and top-aligned frame 8 with the polearm enemy, matching the
			// slide-kick and jump-kick caption.
			AddPage (new VerticalStack 
			         {
				HorizontalAlignment = EHorizontalAlignment.Stretch, 
				VerticalAlignment = EVerticalAlignment.Stretch,
				Children = new List<UIElement> 
				{
					new TextBlock 
					{
						Text = "You will need to slide kick and jump kick.",
						VerticalAlignment = EVerticalAlignment.Top,
						VerticalPadding = PixGame.PixelScale * 5,
						HorizontalAlignment = EHorizontalAlignment.Center,
					},
					
					new Dock 
					{
						VerticalAlignment = EVerticalAlignment.Center,
						Children = new List<UIElement>
						{
							new ImageElement 
							{
								Image = PixGame.Instance.GetImage("BackdropBit"),
								HorizontalAlignment = EHorizontalAlignment.Center,
								VerticalAlignment = EVerticalAlignment.Center
							},
							
							new HorizontalStack
							{
								HorizontalAlignment = EHorizontalAlignment.Center,
								VerticalPadding = PixGame.PixelScale * 5,
								
								Children = new List<UIElement> 
								{
									new ImageElement {
										// Each sheet uses its own cell size: shuriken frames are
										// cut at 6 scaled pixels and polearm frames at 16, against
										// 12 for the hero and the red enemy.
										Image = PixGame.Instance.GetImage("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 7),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * -2,
									},
									
									new ImageElement {
										Image = PixGame.Instance.GetImage("Shuriken"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("Shuriken"), 6 * PixGame.PixelScale, 6 * PixGame.PixelScale, 0),
										VerticalAlignment = EVerticalAlignment.Top,
										VerticalPadding = PixGame.PixelScale * 2,
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * -2,
									},
									
									new ImageElement 
									{
										Image = PixGame.Instance.GetImage("EnemyRed"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("EnemyRed"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 2),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left
									},
									
									new UIElement
									{
										Width = PixGame.PixelScale * 20
									},
									
									new ImageElement {
										Image = PixGame.Instance.GetImage("HeroRun"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale, 8),
										VerticalAlignment = EVerticalAlignment.Top,
										HorizontalAlignment = EHorizontalAlignment.Left,
										HorizontalPadding = PixGame.PixelScale * -3,
									},
									
									new ImageElement 
									{
										Image = PixGame.Instance.GetImage("EnemyPolearm"),
										SourceRectangle = PixAnimation.GetFrameRectangle (PixGame.Instance.GetImage("EnemyPolearm"), 16 * PixGame.PixelScale, 16 * PixGame.PixelScale, 2),
										VerticalAlignment = EVerticalAlignment.Bottom,
										HorizontalAlignment = EHorizontalAlignment.Left
									},
								}
							}
						}
					}
				}
			});
			
			// The last page holds text only and is vertically centered instead of stretched.
			AddPage(new VerticalStack 
			        {
				HorizontalAlignment = EHorizontalAlignment.Stretch, 
				VerticalAlignment = EVerticalAlignment.Center,
				Children = new List<UIElement> 
				{
					new TextBlock {
						Text = "Good Luck!",
						HorizontalAlignment = EHorizontalAlignment.Center
					},
				}
			});
		
		
			// Page 0 is selected only after all pages exist, so the popup opens on the first
			// tutorial page.
			SelectPage(0);
		}
		
		public override void HandleInput (PixelEngine.PixInputManager inputManager)
		{
 			base.HandleInput (inputManager);
			
			if (inputManager.WasClicked ("MenuBack"))
			{
				PixGame.Instance.PlaySound ("MenuMove");
				// Pressed input is cleared before the page changes, so the same MenuBack press is
				// not read again once the previous page is showing.
				PixGameBase.InputManager.ClearPressed ();
				PreviousPage ();
			}
		}
		
		protected override void Exit ()
		{
 			base.Exit ();
			
			// Leaving the tutorial also pops the game state, after the base popup has handled its
			// own exit.
			PixGame.Instance.PopGameState ();
		}
	}
}
