using System;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// The Warlord, in collision group "Villain". A chase (StartChase) keeps him MatchPlayerOffset
    /// ahead of the hero, running right and throwing a Firebomb back at him on a timer while
    /// AttackEnabled. The first boss battle ends with his escape through the portcullis, which he
    /// lowers behind him (EscapeThroughPortcullis). Batted barrels (BarrelFlying) cost him health;
    /// at the last point he charges at the hero, who must meet him with an attack: kicked away,
    /// he flies into the oak tree and dies there; the game is won and the credits follow.
    /// Sheet "Villain", 16 x 16 frames: 0-1 run right, 2 stand right, 3 slouch, 4 throw,
    /// 5-6 charge (run left), 7 stand left, 8 kicked.
    /// </summary>
    public class Villain : PixEntity
    {
        public static Villain Instance = new Villain();

        private SpeechBubble speechBubble;
        private bool charging = false;
        private bool kicked = false;
        private bool dead = false;
        private float throwInterval = 2.5f;
        private float throwSeconds = 0;
        private float heroAttackSeconds = 0;
        // 1: running for the portcullis, 2: through it (lowered) and leaving the screen.
        private int escapeStage = 0;
        // 1: caught in the tree, 2: fading out before the credits.
        private int winStage = 0;
        private float winSeconds = 0;

        public SpeechBubble SpeechBubble { get { return speechBubble; } }

        /// <summary>
        /// From Charge to the end of the run (room spawning and barrel throws stay off).
        /// </summary>
        public bool Charging { get { return charging; } }

        public bool Dead { get { return dead; } }

        public bool AttackEnabled { get; set; }

        /// <summary>
        /// How far ahead of the hero he keeps; 0 lets him run at his own DX.
        /// </summary>
        public float MatchPlayerOffset { get; set; }

        public Villain()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Villain"), 16 * PixGame.PixelScale, 16 * PixGame.PixelScale);
            Animation.AddSequence("RunRight", new int[] { 0, 1 }, 12, true);
            Animation.AddSequence("StandRight", new int[] { 2 });
            // One-shot poses (played with "return to the previous sequence" by BarrelPile and
            // BarrelFlying): the slouch lasts 1 s, the throw 0.5 s.
            Animation.AddSequence("Slouch", new int[] { 3, 3 }, 2, false);
            Animation.AddSequence("Throw", new int[] { 4, 4 }, 4, false);
            Animation.AddSequence("Charge", new int[] { 5, 6 }, 12, true);
            Animation.AddSequence("StandLeft", new int[] { 7 });
            Animation.AddSequence("Kicked", new int[] { 8 });

            SetCollisionGroup("Villain");
            GenerateCollisionMaskFromAnimation();

            speechBubble = new SpeechBubble(true);
            Depth = 0.68f;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            // A restart removes him; until the next StartChase rooms spawn as usual.
            charging = false;
        }

        /// <summary>
        /// Starts a chase (the first boss battle, which the final chase continues; again after a
        /// restart, which removes every object): resets him, running right and throwing; if he is
        /// not in the world he is added at the right edge of the screen and runs up to offset
        /// ahead of the hero.
        /// </summary>
        public void StartChase(float offset)
        {
            charging = false;
            kicked = false;
            dead = false;
            escapeStage = 0;
            winStage = 0;
            Visible = true;
            DY = 0;
            Gravity = 0;
            Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
            MatchPlayerOffset = offset;
            AttackEnabled = true;
            throwInterval = 2.5f;
            ResetThrow();
            speechBubble.PlayText("You'll never catch me!", 2);
            Animation.PlaySequence("RunRight");

            if (!InWorld)
            {
                X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;
                PixGame.Instance.AddObject(this);
            }
        }

        /// <summary>
        /// Ends the first boss battle: he stops throwing and sprints ahead through
        /// Portcullis.Instance (already placed ahead of him), lowers it once past, and leaves the
        /// world when off screen.
        /// </summary>
        public void EscapeThroughPortcullis()
        {
            AttackEnabled = false;
            MatchPlayerOffset = 0;
            DX = Player.RunSpeed * 1.5f;
            escapeStage = 1;
            RunRight();
        }

        public void ResetThrow()
        {
            throwSeconds = throwInterval;
        }

        public void IncreaseThrowRate()
        {
            throwInterval = Math.Max(0.8f, throwInterval * 0.8f);
        }

        public void RunRight()
        {
            charging = false;
            Animation.PlaySequence("RunRight");
        }

        /// <summary>
        /// At his last health point he turns and charges at the hero. The oak tree he will end in
        /// goes up behind him.
        /// </summary>
        public void Charge()
        {
            charging = true;
            heroAttackSeconds = 0;
            AttackEnabled = false;
            MatchPlayerOffset = 0;
            DX = -Player.RunSpeed * 0.5f;
            Animation.PlaySequence("Charge");
            speechBubble.PlayText("Raaargh!", 2);

            OakTree.Instance.Initialize();
            OakTree.Instance.X = X + PixGame.PixelScale * 60;
            PixGame.Instance.AddObject(OakTree.Instance);
        }

        /// <summary>
        /// Called by the oak tree once he has flown into it (the tree draws him from then on): the
        /// game is won; the hero runs on untouched, and after 3 s and a fade the credits roll.
        /// </summary>
        public void Die()
        {
            dead = true;
            Visible = false;
            DX = 0;
            DY = 0;
            Gravity = 0;
            PixGame.Instance.PlaySound("Thump");
            KungFuGame.Instance.ShakeCamera(PixGame.PixelScale * 2, PixGame.PixelScale * 2, 0.5f);
            KungFuGame.Instance.HealthBar.NumHealth = 0;
            KungFuGame.Instance.HealthBar.Visible = false;
            KungFuGame.Instance.UserInterface.NeedLayoutUpdate = true;
            KungFuGame.Instance.WinGame();
            KungFuGame.Instance.Player.Enabled = false;
            KungFuGame.Instance.Player.SpeechBubble.PlayText("Justice!", 3);
            winStage = 1;
            winSeconds = 3;
        }

        public override void Update(float secondsElapsed)
        {
            Player player = KungFuGame.Instance.Player;

            // Eases toward his place ahead of the hero instead of jumping there.
            if (MatchPlayerOffset != 0 && !charging && !dead)
                DX = player.DX + PixUtil.Clamp((player.X + MatchPlayerOffset - X) * 2, -30 * PixGame.PixelScale, 60 * PixGame.PixelScale);

            base.Update(secondsElapsed);

            if (Y > KungFuGame.FloorOffset - Animation.SpriteHeight)
            {
                Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
                DY = 0;
            }

            if (dead)
            {
                UpdateWin(secondsElapsed);
                return;
            }

            if (escapeStage == 1 && X > Portcullis.Instance.X + Portcullis.Instance.Width)
            {
                escapeStage = 2;
                Portcullis.Instance.Lower();
                PixGame.Instance.PlaySound("Clank");
            }
            else if (escapeStage == 2 && X > PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }

            if (AttackEnabled && !charging && !player.Dead && X < PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
            {
                throwSeconds -= secondsElapsed;
                if (throwSeconds <= 0)
                {
                    ThrowFirebomb();
                    ResetThrow();
                }
            }

            if (charging && !kicked)
                UpdateCharge(player, secondsElapsed);
        }

        private void ThrowFirebomb()
        {
            Firebomb bomb = Firebomb.Pool.ObtainObject();
            bomb.X = X + PixGame.PixelScale * 2;
            bomb.Y = Y + PixGame.PixelScale * 6;
            PixGame.Instance.AddObject(bomb);
            PixGame.Instance.PlaySound("Fire");
            Animation.PlaySequence("Throw", 0, true);
        }

        /// <summary>
        /// Meeting the hero: if he attacked within the last 0.25 s (one attack of his), the
        /// villain is kicked up and away toward the tree; otherwise the hero dies.
        /// </summary>
        private void UpdateCharge(Player player, float secondsElapsed)
        {
            heroAttackSeconds -= secondsElapsed;
            if (PixGame.InputManager.WasPressed("Attack") && player.Enabled)
                heroAttackSeconds = 0.25f;

            if (player.Dead || Scene.CheckCollision(this, "Player") == null)
                return;

            if (heroAttackSeconds > 0)
            {
                kicked = true;
                DX = 240 * PixGame.PixelScale;
                DY = -90 * PixGame.PixelScale;
                Gravity = 360 * PixGame.PixelScale;
                Animation.PlaySequence("Kicked");
                PixGame.Instance.PlaySound("Thwack");
                KungFuGame.Instance.ShakeCamera(PixGame.PixelScale, PixGame.PixelScale, 0.3f);
                for (int i = 0; i < 5; i++)
                {
                    KungFuGame.Instance.DustParticleSystem.Emit("Collision", X + 3 * PixGame.PixelScale, Y + 6 * PixGame.PixelScale, Depth);
                }
                KungFuGame.Instance.Quip("Hi-yah!");
            }
            else
            {
                player.Die();
                DX = 0;
                Animation.PlaySequence("StandLeft");
                speechBubble.PlayText("Ha Ha Ha Ha Ha!", 0);
            }
        }

        private void UpdateWin(float secondsElapsed)
        {
            winSeconds -= secondsElapsed;
            if (winStage == 0 || winSeconds > 0)
                return;

            if (winStage == 1)
            {
                KungFuGame.Instance.FadeOut(1);
                winStage = 2;
                winSeconds = 1.3f;
            }
            else
            {
                winStage = 0;
                PixGame.Instance.SetGameState("Credits");
                KungFuGame.Instance.FadeIn(0.5f);
            }
        }

        public override void Draw()
        {
            base.Draw();
            speechBubble.Draw(X + PixGame.PixelScale * 2, Y + PixGame.PixelScale * 2);
        }
    }
}
