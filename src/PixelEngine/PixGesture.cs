using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public enum EPixGestureType
	{
		Tap = 0,
		Move = 1,
		Release = 2,
	}

	/// <summary>
	/// A touch gesture in screen pixels: Tap (released near where it went down), Move (dragged by
	/// Delta since the last gesture of that touch), Release (lifted; Delta is the last movement).
	/// </summary>
	public class PixGesture
	{
		internal PixGesture(EPixGestureType gestureType, Vector2 position, Vector2 delta)
		{
			GestureType = gestureType;
			Position = position;
			Delta = delta;
		}

		public EPixGestureType GestureType { get; private set; }
		public Vector2 Position { get; private set; }
		public Vector2 Delta { get; private set; }
	}
}
