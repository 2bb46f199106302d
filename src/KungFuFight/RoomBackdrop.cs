/*
 * Draws a backdrop image repeated side by side across the visible screen, ending at the screen's
 * right edge or at X plus the source width, whichever is nearer.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    public class RoomBackdrop : PixDrawable
    {
        private Rectangle imageRectangle;


        public override void Draw() 
        {
            if (!this.Visible)
                return;

            imageRectangle.Width = Image.Width;
            imageRectangle.Height = Image.Height;

            int drawX = (int) X - (int) PixGame.Instance.CameraX;

            if (drawX < 0)
            {
                // Wrapping by the image width starts drawing at the first tile overlapping the
                // screen; with X 0, camera 250 and width 100, -250 becomes -50, so tiles begin at
                // world x 200.
                drawX %= imageRectangle.Width;
            }
            else if ( drawX > PixGame.Instance.ScreenWidth)
            {
                return;
            }

            drawX += (int) PixGame.Instance.CameraX;

            int rightEdge = (int)Math.Min(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth, (int) X + srcRectangle.Width);

            while (drawX < rightEdge)
            {
                Scene.DrawImage(Image, drawX, Y, Depth, ref imageRectangle, Color, Scale);
                drawX += imageRectangle.Width;
            }
        }
    }
}
