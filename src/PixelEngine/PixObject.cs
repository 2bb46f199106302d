namespace PixelEngine
{
	/// <summary>
	/// Root of everything that can live in the world (PixGame.AddObject). The hooks are called by the world
	/// list: SetScene and AddedToGame on add, Update every unpaused frame, Draw when visible,
	/// RemovedFromGame once per removal.
	/// </summary>
	public class PixObject
	{
		/// <summary>Set while the object is in the world list (PixGameWorld.cs).</summary>
		internal bool InWorld;

		public PixScene Scene { get; private set; }

		public bool Visible { get; set; } = true;

		public virtual void Initialize() { }

		public virtual void Update(float secondsElapsed) { }

		public virtual void Draw() { }

		public virtual void AddedToGame() { }

		public virtual void RemovedFromGame() { }

		public virtual void SetScene(PixScene scene)
		{
			Scene = scene;
		}
	}
}
