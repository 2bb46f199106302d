/*
 * Runs the game's final stretch. When the room starts, it resets the villain's throw, sets the
 * villain running right and shows the health bar at 6. Each update checks the camera. Once the
 * camera passes 100 multiples of PixelScale*96 beyond StartX while the villain is not charging, a
 * failure ending starts with speech lines and a faster villain. Five multiples later,
 * DoEndGame(true, true) is called once.
 */
using PixelEngine;

namespace KungFuFight
{
	public class EndGameRoom : StandardRoom
	{
		public EndGameRoom()
		{
			StartAction = new RoomAction((Room room) => {
				Villain.Instance.ResetThrow();
				Villain.Instance.Animation.PlaySequence("RunRight");
				KungFuGame.Instance.HealthBar.Visible = true;
				KungFuGame.Instance.HealthBar.NumHealth = 6;
				KungFuGame.Instance.UserInterface.NeedLayoutUpdate = true;
			});
			BackdropImage = PixGame.Instance.GetImage("BackdropOutside");
			BackdropStartImage = PixGame.Instance.GetImage("BackdropFortressExit");
			BackdropStartFrontImage = PixGame.Instance.GetImage("BackdropFortressEntryFront");
			Width = PixGame.PixelScale * 96 * 500;
			SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
			{
				new TreeCloudCollection(),
				new RandomSpawnCollection
				{
					SpawnDeltaBase = 1200 * PixGame.PixelScale,
					SpawnDeltaVariance = 200 * PixGame.PixelScale,
					SpawnPools = new RandomBucket<IPixObjectPool>(PixGame.Random)
						.Add(BarrelPile.Pool, 1),
				},
			};
		}

		/// <summary>
		/// Initialize clears both flags, so a reused room instance plays the ending from the start
		/// again. The ended flag makes DoEndGame fire only once.
		/// </summary>
		private bool failEnding = false;
		private bool ended = false;
		public override void Initialize()
		{
			base.Initialize();
			failEnding = false;
			ended = false;
		}

		public override void Update()
		{
			// While the villain charges, StandardRoom.Update is skipped, so no fixed or
			// spawn-collection objects are placed.
			if (!Villain.Instance.Charging)
				base.Update();

            if (ended)
                return;
            
            if (failEnding)
            {
                if (PixGame.Instance.CameraX > StartX + PixGame.PixelScale * 96 * 105)
                {
                    KungFuGame.Instance.DoEndGame(true, true);
                    ended = true;
                }
                return;
            }

			if (!Villain.Instance.Charging && PixGame.Instance.CameraX > StartX + PixGame.PixelScale * 96 * 100)
			{
				failEnding = true;
				KungFuGame.Instance.Player.SpeechBubble.SpeechText.Text = "Noooo!";
				Villain.Instance.MatchPlayerOffset = 0;
				Villain.Instance.DX = Player.RunSpeed + PixGame.PixelScale * 9f;
				Villain.Instance.AttackEnabled = false;
				Villain.Instance.RunRight();
				Villain.Instance.SpeechBubble.SpeechText.Text = "Ha Ha Ha Ha Ha!";
			}
		}
	}
}
