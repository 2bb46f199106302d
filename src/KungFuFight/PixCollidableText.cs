using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class PixCollidableText : PixText
    {
        /// <summary>
        /// Shared by every collidable text; SetFont changes the font and scale of instances created
        /// afterwards, and the box inset of all of them.
        /// </summary>
        private static PixFont font = PixGame.Instance.DefaultFont;
        private static float textScale = 1f;

        private static int yOffset = 0;
        private static int heightOffset = 0;
        public static void SetFont(PixFont font, float scale, int yOffset)
        {
            PixCollidableText.font = font;
            PixCollidableText.textScale = scale;

            PixCollidableText.yOffset = yOffset;
            // The box is shrunk by yOffset at both top and bottom, so height loses twice the
            // offset; e.g. yOffset 3 gives a box 6 pixels shorter.
            PixCollidableText.heightOffset = yOffset * 2;
        }

        public override Rectangle BoundingBox
        {
            get
            {
                return new Rectangle((int)X,
                    (int)Y + PixCollidableText.yOffset,
                    (int)width, (int)height - PixCollidableText.heightOffset);
            }
        }

        public PixCollidableText()
        {
            // Scale and font are read once here, so a later SetFont call leaves existing texts at
            // their old scale and font.
            Scale = PixCollidableText.textScale;
            Font = PixCollidableText.font;

            // Joining the "Obstacle" group lets each credit line act as a platform the hero can
            // land on.
            SetCollisionGroup("Obstacle");
            this.Depth = 0.4f;
        }
    }
}
