using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Base of the pooled foot soldiers, in collision group "Enemy". Each stands on the floor
    /// facing left, the side the hero always comes from. Player kills it by attacking into it
    /// unless CheckWeaponCollision reports that its weapon met him; any other touch kills the
    /// hero. Every sheet holds the kind's frames facing left, with at least "Stand" and "Die".
    /// </summary>
    public class Enemy : PixEntity
    {
        protected bool dead = false;
        protected bool killedPlayer = false;
        private bool passed = false;
        private float removeSeconds = 0;
        private float poseSeconds = 0;
        /// <summary>
        /// Seconds until the next throw of a throwing kind; 0 throws as soon as the hero is in range.
        /// </summary>
        protected float throwSeconds = 0;

        public Enemy(string imageName, int frameSize)
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage(imageName), frameSize * PixGame.PixelScale, frameSize * PixGame.PixelScale);
            SetCollisionGroup("Enemy");
        }

        /// <summary>
        /// Passing this kind without killing it counts toward "Pacifist", and killing it breaks the
        /// run (Sumos don't count).
        /// </summary>
        protected virtual bool CountsForPacifist { get { return true; } }

        protected virtual string DeathSound { get { return "EnemyDie"; } }

        /// <summary>
        /// Sequence played when a throw pose ends.
        /// </summary>
        protected virtual string IdleSequence { get { return "Stand"; } }

        /// <summary>
        /// Mask of the weapon in the current pose, one frame in size and placed at the sprite's
        /// top left, or null when the pose holds no weapon.
        /// </summary>
        protected virtual PixMask WeaponMask { get { return null; } }

        /// <summary>
        /// How far ahead of the hero this enemy is (negative once he has passed it).
        /// </summary>
        protected float PlayerDistance { get { return X - KungFuGame.Instance.Player.X; } }

        protected bool Fighting { get { return !dead && !killedPlayer && !KungFuGame.Instance.Player.Dead; } }

        public override void Initialize()
        {
            base.Initialize();

            Y = KungFuGame.FloorOffset - Animation.SpriteHeight;
            DX = 0;
            DY = 0;
            Gravity = 0;
            Depth = 0.62f;
            dead = false;
            killedPlayer = false;
            passed = false;
            poseSeconds = 0;
            throwSeconds = 0;
            CollisionEnabled = true;
            Animation.PlaySequence("Stand");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            Player player = KungFuGame.Instance.Player;

            if (dead)
            {
                // The knocked-back body lands, lies for a moment, then bursts into pixels.
                if (Y > KungFuGame.FloorOffset - Height)
                {
                    Y = KungFuGame.FloorOffset - Height;
                    DY = 0;
                    DX = 0;
                    Gravity = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 3 * PixGame.PixelScale, Y + Height - 4 * PixGame.PixelScale, Depth);
                    }
                }
                removeSeconds -= secondsElapsed;
                if (removeSeconds <= 0)
                {
                    KungFuGame.Instance.PixelParticlSystem.EmitFromMask("PixelBreak", X, Y, Depth, mask, PixGame.PixelScale, (int)width, (int)height);
                    PixGame.Instance.RemoveObject(this);
                    return;
                }
            }
            else if (!passed && !player.Dead && player.X > X + Width)
            {
                passed = true;
                if (CountsForPacifist && player.DoTrophies)
                {
                    KungFuGame.Instance.BumpTrophy("Pacifist");
                }
            }

            if (poseSeconds > 0)
            {
                poseSeconds -= secondsElapsed;
                if (poseSeconds <= 0 && !dead)
                    Animation.PlaySequence(IdleSequence);
            }

            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        /// <summary>
        /// True when the weapon of the current pose overlaps the hero (who is attacking: Player
        /// asks only then), so he dies instead of this enemy.
        /// </summary>
        public bool CheckWeaponCollision(Player player)
        {
            PixMask weapon = WeaponMask;
            return weapon != null && PixelCollision.CheckCollision(this, weapon, player, player.Mask);
        }

        /// <summary>
        /// Killed by the hero (Player counts the kill): knocked back up and away, removed 0.8 s
        /// later in a burst of pixels. A kill ends the current "Pacifist" run.
        /// </summary>
        public void Die()
        {
            dead = true;
            CollisionEnabled = false;
            Animation.PlaySequence("Die");
            PixGame.Instance.PlaySound(DeathSound);

            DX = 40 * PixGame.PixelScale;
            DY = -70 * PixGame.PixelScale;
            Gravity = 360 * PixGame.PixelScale;
            removeSeconds = 0.8f;

            if (CountsForPacifist && KungFuGame.Instance.Player.DoTrophies)
            {
                Trophy pacifist = KungFuGame.Instance.Trophies["Pacifist"];
                if (!pacifist.Awarded)
                    pacifist.NumberAcheived = 0;
            }
        }

        /// <summary>
        /// The hero died on this enemy: it stops where it is and stops attacking, keeping a weapon
        /// pose that did it.
        /// </summary>
        public void KilledPlayer()
        {
            killedPlayer = true;
            DX = 0;
            if (WeaponMask == null)
                Animation.PlaySequence("Stand");
        }

        /// <summary>
        /// Counts down throwSeconds while the hero is 40 to range art pixels ahead; true when it is
        /// time to throw, restarting the countdown at interval.
        /// </summary>
        protected bool ReadyToThrow(float secondsElapsed, float interval, float range = 170)
        {
            float distance = PlayerDistance;
            if (!Fighting || distance > range * PixGame.PixelScale || distance < 40 * PixGame.PixelScale)
                return false;

            throwSeconds -= secondsElapsed;
            if (throwSeconds > 0)
                return false;

            throwSeconds = interval;
            return true;
        }

        /// <summary>
        /// Throws a pooled projectile (Shuriken, Cleaver or SakeThrown) from his hand toward the
        /// hero, holding the "ThrowHigh" or "ThrowLow" pose for 0.3 s.
        /// </summary>
        protected void Throw(PixEntity projectile, bool high)
        {
            ((IHighLowProjectile)projectile).High = high;
            projectile.X = X - projectile.Width / 2;
            PixGame.Instance.AddObject(projectile);

            Animation.PlaySequence(high ? "ThrowHigh" : "ThrowLow");
            poseSeconds = 0.3f;
        }

        /// <summary>
        /// A frame-sized mask that is solid only in the given rectangle (art pixels) — the weapon
        /// of one pose, so a hit on the body is told apart from one on the weapon.
        /// </summary>
        protected static PixMask CreateWeaponMask(int frameSize, int x, int y, int w, int h)
        {
            int scale = PixGame.PixelScale;
            int size = frameSize * scale;
            Microsoft.Xna.Framework.Color[] pixels = new Microsoft.Xna.Framework.Color[size * size];
            for (int py = y * scale; py < (y + h) * scale; py++)
            {
                for (int px = x * scale; px < (x + w) * scale; px++)
                {
                    pixels[py * size + px] = Microsoft.Xna.Framework.Color.White;
                }
            }
            Texture2D texture = new Texture2D(PixGame.Instance.GraphicsDevice, size, size);
            texture.SetData(pixels);
            return new PixMask(new PixImage(texture, pixels));
        }
    }
}
