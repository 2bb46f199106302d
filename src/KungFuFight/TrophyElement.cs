/*
 * Draws one trophy as a tile: a Dock holding a background, the trophy picture and two metal frame
 * images, placed inside a vertical stack. Awarded picks the background, and Unlocked picks between
 * the trophy's own image and a locked image. The constructor sets these images once, and Update
 * reads them again so later changes to the Trophy show up. TrophyDisplay marks the current tile
 * through the Selected setter, which swaps which frame is visible.
 */
using PixelEngine;

namespace KungFuFight
{
    public class TrophyElement : VerticalStack
    {
        private Trophy trophy;
        private ImageElement background, foreground, foregroundSelected;
        private ImageElement trophyImage;

        public Trophy Trophy { get { return trophy; } }

        public TrophyElement(Trophy trophy)
        {
            this.trophy = trophy;

            Dock dock = new Dock();

            //BUILD THE DISPLAY STACK
            //background
            dock.Children.Add(background = new ImageElement()
            {
                Image = trophy.Awarded ? PixGame.Instance.GetImage("TrophyBackgroundAwarded") : PixGame.Instance.GetImage("TrophyBackground"),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Middle
            });

            dock.Children.Add(trophyImage = new ImageElement()
            {
                Image = trophy.Unlocked ? trophy.Image : PixGame.Instance.GetImage("TrophyLocked"),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Middle
            });


            //foreground metal
            dock.Children.Add(foreground = new ImageElement()
            {
                Image = PixGame.Instance.GetImage("TrophyForeground"),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Middle,
            });


            //foreground metal (when selected)
            dock.Children.Add(foregroundSelected = new ImageElement()
            {
                Image = PixGame.Instance.GetImage("TrophyForegroundSelected"),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Middle,
                Visible = false
            });


            //ADD IT ALL TO THIS STACK
            Children.Add(dock);

        }

        /// <summary>
        /// Write-only. True shows the selected frame and hides the plain one, and false does the
        /// reverse, so exactly one frame is visible after any set.
        /// </summary>
        public bool Selected
	    {
            set
            {
                this.foregroundSelected.Visible = value;
                this.foreground.Visible = !value;
            }
	    }

        /// <summary>
        /// Images are looked up again on every call, so a trophy that is unlocked or awarded while
        /// the screen is open shows its new look on the next frame.
        /// </summary>
        public void Update(float secondsElapsed)
        {
            //set the trophy image appropriately
            if (trophy.Unlocked)
                this.trophyImage.Image = trophy.Image;
            else
                this.trophyImage.Image = PixGame.Instance.GetImage("TrophyLocked");
            
            
            //set the trophy background appropriately
            if (trophy.Awarded)
            {
                //awarded background
                this.background.Image = PixGame.Instance.GetImage("TrophyBackgroundAwarded");
            }
            else
            {
                //regular background
                this.background.Image = PixGame.Instance.GetImage("TrophyBackground");
            }
        }
        
    }
}
