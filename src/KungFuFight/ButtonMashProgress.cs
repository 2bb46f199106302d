/*
 * Shows a button-mashing prompt and tracks a progress value that rises with each Attack press and
 * decays over time. The constructor picks the prompt by input mode: a controller button image, a
 * tappable Attack button for touch controls, or keyboard text. HandleInput updates progress once
 * per call.
 */
using System;

namespace KungFuFight
{
	public class ButtonMashProgress : PixelEngine.Dock
	{
		public float Progress 
		{
			get { return progress; }
			set { progress = value; }
		}
		public float DecayRate 
		{
			get { return decayRate; }
			set { decayRate = value; }
		}
		
		public float MashAmount
		{
			get { return mashAmount; }
			set { mashAmount = value; }
		}
		
		private float progress = 0;
		private float decayRate = 0.4f;
		private float mashAmount = 0.1f;
		
		public ButtonMashProgress ()
		{
			VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
			HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right;
			HorizontalPadding = PixelEngine.PixGame.PixelScale * 30;
			
			if (PixelEngine.PixGameBase.InputManager.UseControllerAsPrimaryInput ()) 
			{
				var buttonPressStack = new PixelEngine.HorizontalStack ();
				buttonPressStack.Children.Add (new PixelEngine.TextBlock ("Press ") 
				{
					VerticalAlignment = PixelEngine.EVerticalAlignment.Center
				});
				buttonPressStack.Children.Add (new PixelEngine.ImageElement
				{
					Image = PixelEngine.PixGameBase.InputManager.GetInputImage ("Attack"),
					VerticalAlignment = PixelEngine.EVerticalAlignment.Center
				});
				buttonPressStack.Children.Add (new PixelEngine.TextBlock (" Repeatedly!")
				{
					VerticalAlignment = PixelEngine.EVerticalAlignment.Center
				});
				
				Children.Add (buttonPressStack);
			}
			else
			{
				if (KungFuGame.UseTouchControls) 
				{
					Children.Add (new PixelEngine.DialogButton ("Attack" ,"Tap repeatedly!"));
				}
				else
				{
					Children.Add (new PixelEngine.TextBlock ("Press [x] Repeatedly!"));
				}
			}
		}
		
		public override void HandleInput (PixelEngine.PixInputManager inputManager)
		{
			base.HandleInput (inputManager);
			
			// Decay is scaled by elapsed seconds, so at the default 0.4 a half second without
			// presses lowers progress by 0.2. At 0.1 per press, more than four presses a second
			// are needed to gain ground. Progress is floored at 0 before the press is added.
			progress -= PixelEngine.PixGame.Instance.SecondsElapsed * decayRate;
			
			if (progress < 0)
				progress = 0;
			
			if (PixelEngine.PixGameBase.InputManager.WasPressed("Attack"))
			{
				progress += mashAmount;
			}
		}
	}
}
