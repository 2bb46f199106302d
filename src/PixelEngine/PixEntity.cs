namespace PixelEngine
{
	/// <summary>
	/// A moving, animated, collidable actor. Update integrates Gravity into DY and DX/DY into the position,
	/// then advances the animation; the mask follows the animation's current frame.
	/// </summary>
	public class PixEntity : PixCollidableObject
	{
		PixAnimation animation;

		/// <summary>Setting it makes Image the sheet and the size one frame.</summary>
		public PixAnimation Animation
		{
			get { return animation; }
			set
			{
				animation = value;
				Image = value.Image;
				SrcRectangle = value.SpriteSubRectangle;
			}
		}

		public float DX { get; set; }
		public float DY { get; set; }
		public float Gravity { get; set; }

		public override void Update(float secondsElapsed)
		{
			DY += Gravity * secondsElapsed;
			X += DX * secondsElapsed;
			Y += DY * secondsElapsed;
			if (animation != null)
			{
				animation.Update(secondsElapsed);
				srcRectangle = animation.SpriteSubRectangle;
				if (mask != null)
					UpdateMaskFromAnimation();
			}
		}

		/// <summary>A mask over the whole sheet; its offset selects the current frame.</summary>
		public void GenerateCollisionMaskFromAnimation()
		{
			mask = new PixMask(animation.Image);
			UpdateMaskFromAnimation();
		}

		/// <summary>
		/// Points the mask at the current frame at once. A mask image smaller than the frame's place in
		/// the sheet (a single-frame mask) is used as it is for every frame.
		/// </summary>
		public void UpdateMaskFromAnimation()
		{
			var frame = animation.SpriteSubRectangle;
			bool covers = mask.Width >= frame.Right && mask.Height >= frame.Bottom;
			mask.MaskOffsetX = covers ? frame.X : 0;
			mask.MaskOffsetY = covers ? frame.Y : 0;
		}

		public override void Draw()
		{
			if (animation != null)
				srcRectangle = animation.SpriteSubRectangle;
			base.Draw();
		}
	}
}
