/*
 * Shows a notice when a trophy is awarded or a new trophy challenge appears: the trophy picture
 * between a background and a metal frame, beside two lines of text on a translucent black strip.
 * ShowTrophy fills in the picture and text, makes the element visible and restarts a three-stage
 * timer. Update, called once per frame, fades the notice in over half a second, holds it for five
 * seconds, then fades it out over half a second and hides it. In each fading stage, Alpha is
 * computed directly from the elapsed time.
 */
using PixelEngine;

namespace KungFuFight
{
    enum ETrophyDisplayState
    {
        FadingIn, 
        Displaying, 
        FadingOut
    }

    public class TrophyInGameDisplay : UIElementWrapper
    {
        /// <summary>
        /// Stage lengths in seconds. A full showing takes about 0.5 + 5 + 0.5 = 6 seconds, plus up
        /// to one frame per stage, since each stage ends on the first frame past its limit.
        /// </summary>
        const float fadeSeconds = 0.5f, displaySeconds = 5f;
        TextBlock text;
        ImageElement image;
        ETrophyDisplayState displayState = ETrophyDisplayState.FadingIn;
        float secondsSoFar = 0f;

        public TrophyInGameDisplay()
        {
            HorizontalStack hStack;
            Dock dock = new Dock();

            this.Child = hStack = new HorizontalStack()
            {
                BackgroundColor = new PixColor(0, 0, 0, 50)
            };

            //ADD THE DOCK TO CREATE THE IMAGE
            //background
            dock.Children.Add(new ImageElement()
            {
                Image = PixGame.Instance.GetImage("TrophyBackgroundAwarded"),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Middle
            });

            //trophy
            dock.Children.Add(image = new ImageElement()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Middle
            });

            //metal
            dock.Children.Add(new ImageElement()
            {
                Image = PixGame.Instance.GetImage("TrophyForeground"),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Middle
            });

            //add dock to stack
            hStack.Children.Add(dock);
            
            //add the text
            hStack.Children.Add(text = new TextBlock()
            {
                Font = PixGame.Instance.GetFont(Trophy.Font),
                TextColor = new PixColor(255, 255, 0, 255),
                VerticalAlignment = EVerticalAlignment.Middle,
                HorizontalPadding = PixGame.PixelScale * 3
            });
        }

        public void Update(float secondsElapsed)
        {
            // Once the notice is hidden, the timer stops until ShowTrophy makes it visible again.
            if (!this.Visible)
                return;
            
            //increment the timer
            this.secondsSoFar += secondsElapsed;

            switch (displayState)
            {
                case ETrophyDisplayState.FadingIn:
                    if (secondsSoFar > fadeSeconds)
                    {
                        this.Alpha = 1f; 
                        // The timer restarts at each stage change, so any time past the limit is
                        // dropped.
                        secondsSoFar = 0f; 
                        displayState = ETrophyDisplayState.Displaying;
                    }
                    else
                    {
                        // Alpha rises linearly: 0.25 seconds in gives 0.25 / 0.5 = 0.5.
                        this.Alpha = this.secondsSoFar / fadeSeconds;
                    }
                    break;

                case ETrophyDisplayState.Displaying:
                    if (this.secondsSoFar > displaySeconds)
                    {
                        this.secondsSoFar = 0f;
                        this.displayState = ETrophyDisplayState.FadingOut;
                    }
                    break;

                case ETrophyDisplayState.FadingOut:
                    if (this.secondsSoFar > fadeSeconds)
                    {
                        // The state stays at FadingOut, but hiding the element stops further
                        // updates until ShowTrophy resets it.
                        this.Visible = false;
                    }
                    else
                    {
                        this.Alpha = 1f - (this.secondsSoFar / fadeSeconds);
                    }
                    break;
            }

            //now update the layout
            this.UpdateContentLayout();
        }


        public void ShowTrophy(Trophy trophy)
        {
            this.Visible = true;
            this.image.Image = trophy.Image;

            //set the text
            if (trophy.Awarded)
                text.Text = "Trophy Awarded!\n" + trophy.Name;
            else
                text.Text = "New Trophy Challenge!\n" + trophy.Name + (trophy.NumberToAchieve > 1 ? " (" + trophy.NumberAcheived + " of " + trophy.NumberToAchieve + ")" : "");

            //reset the display state
            this.displayState = ETrophyDisplayState.FadingIn;
            this.secondsSoFar = 0f;
            // Zero alpha matches the fade-in formula at time zero, so the first frame continues
            // smoothly from here.
            this.Alpha = 0f;
        }

       
    }
}
