/*
 * Shows a framed panel at the top centre of the screen with the player's picture, completion
 * percentage and rank. The constructor builds the whole tree once: a nine-patch frame, a dock,
 * stacked label rows and the text and image elements. UpdateGamer later only changes the text and
 * image of the elements it keeps, then asks the user interface to lay out again, so the
 * constructor must run before any update.
 */
using System;
using PixelEngine;
namespace KungFuFight
{
    public class GamerDisplay: NinePatch
    {
        TextBlock gamerTagBlock;
        TextBlock percentCompleteBlock;
        TextBlock rankBlock;
        ImageElement gamerPicture;
        Dock dock;

        /// <summary>
        /// Five ranks, lowest first, indexed by UpdateGamer from the completion fraction.
        /// </summary>
        string[] rankNames = new string[] { "Peasant", "Student", "Disciple", "Master", "GrandMaster" };

        public GamerDisplay()
            :base(PixGame.Instance.GetImage("GamerOutlineNinePatch"), PixGame.PixelScale * 5, PixGame.PixelScale * 5, true)
        {
            HorizontalAlignment = EHorizontalAlignment.Center;
            VerticalAlignment = EVerticalAlignment.Top;
            VerticalPadding = PixGame.PixelScale * 2;
            HorizontalPadding = PixGame.PixelScale * 2;
            
            // On devices that need a title safe area, the padding becomes ten percent of the
            // screen size, replacing the pixel-scale padding set just above.
            if (AppStore.NeedsTitleSafeArea)
            {
                HorizontalPadding = PixGame.Instance.ScreenWidth * .1f;
                VerticalPadding = PixGame.Instance.ScreenHeight * .1f;
            }

            dock = new Dock();
            Child = dock;

            gamerTagBlock = new TextBlock()
            {
                TextColor = new PixColor(0,200,0,255),
                Font = PixGame.Instance.GetFont("Small")
            };
            percentCompleteBlock = new TextBlock
            {
                Font = PixGame.Instance.GetFont("Small"),
                HorizontalAlignment= EHorizontalAlignment.Left
            };
            rankBlock = new TextBlock
            {
                Font = PixGame.Instance.GetFont("Small"),
                HorizontalAlignment = EHorizontalAlignment.Left
            };
            gamerPicture = new ImageElement
            {
                Scale = 4,
                HorizontalAlignment= EHorizontalAlignment.Center,
                HorizontalPadding=64-PixGame.PixelScale,
                VerticalPadding=PixGame.PixelScale*2
            };

            // The label column sits bottom-left in the dock while the picture is centred, so both
            // dock children share the frame without a stack between them.
            VerticalStack vStack = new VerticalStack
            {
                HorizontalPadding = PixGame.PixelScale * 5,
                VerticalPadding = PixGame.PixelScale * 2.5f,
                VerticalAlignment= EVerticalAlignment.Bottom,
            };
            vStack.HorizontalAlignment = EHorizontalAlignment.Left;

            HorizontalStack hStack1 = new HorizontalStack();
            hStack1.Children.Add(new TextBlock
            {
                Text = "Completion: ",
                TextColor = new PixColor(255, 255, 0, 255),
                Font = PixGame.Instance.GetFont("Small")
            });
            hStack1.Children.Add(percentCompleteBlock);
            vStack.Children.Add(hStack1);

            HorizontalStack hStack2 = new HorizontalStack();
            hStack2.Children.Add(new TextBlock
            {
                Text = "Rank: ",
                TextColor = new PixColor(255, 255, 0, 255),
                Font = PixGame.Instance.GetFont("Small")
            });
            hStack2.Children.Add(rankBlock);
            vStack.Children.Add(hStack2);


            dock.Children.Add(vStack);
            dock.Children.Add(gamerPicture);
        }

        public void UpdateGamer(string gamerTag, float percentComplete, PixImage gamerImage )
        {
            gamerTagBlock.Text = "";
            // The fraction is truncated, not rounded: 0.457 shows as 45%.
            percentCompleteBlock.Text = String.Format("{0}%", (int)(percentComplete * 100));

            // Four quarter-wide bands: 0.3 gives floor(1.2) = 1, Student; 0.99 gives 3, Master; a
            // full 1.0 reaches index 4, GrandMaster.
            rankBlock.Text = rankNames[(int)Math.Floor(percentComplete*4)];
            gamerPicture.Image = gamerImage;

            // Changing text and image does not resize the tree by itself; this flag makes the
            // interface compute the layout again.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
