/*
 * Drives the running hero. Each Update lets the base entity move, clamps the hero to the floor and
 * latches it onto grabbable ceilings. It then reads Jump, Slide, Drop and Attack input and
 * resolves obstacles, enemies and thrown weapons in a fixed order, with any fatal contact calling
 * Die and ending the frame early. The flags ducking, jumping, hitting, handOverHand and swinging
 * select the animation sequence and decide which trophies and stats KungFuGame is told about.
 * AddedToGame resets everything through Initialize, which leaves the hero standing still.
 * StartRunning sets the run speed, and Enabled gates all input handling. Draw adds tutorial
 * prompts and the speech bubble.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class Player : PixEntity
    {
        /// <summary>
        /// baseRunSpeed is static, so it already holds 90 when this instance initializer runs, even
        /// though it is declared at the end of the class. 90 / 7.5 gives 12, the frame rate shared
        /// by the run, punch and hanging loops.
        /// </summary>
        private float runAnimationSpeed = baseRunSpeed / 7.5f;

        /// <summary>
        /// This is true only on frames where the hero touched the floor or the top of an obstacle.
        /// It is recomputed in every Update.
        /// </summary>
        private bool colliding = false;
        /// <summary>
        /// This is a short grace timer that stays positive for a moment after ground contact. Speed
        /// recovery, sliding and jumping still work on the frames in between contacts.
        /// </summary>
        private float collideSeconds = 0;
        private bool ducking = false;
        private bool jumping = false;
        /// <summary>
        /// This buffers a Jump press for 6 frames at 60 per second (0.1 s), so a press made just
        /// before landing still causes a jump.
        /// </summary>
        private float jumpPressedSeconds = 0;
        /// <summary>
        /// This is true while hanging from the ceiling. Gravity is zero in that state and the
        /// hanging animation variants are used.
        /// </summary>
        private bool handOverHand = false;

        private bool dead = false;
        private bool enabled = false;
        /// <summary>
        /// hitting covers an active attack, which lasts hitSeconds. hitDelaySeconds is a separate
        /// cooldown before the next attack.
        /// </summary>
        private bool hitting = false;
        /// <summary>
        /// This is true while overlapping a chandelier after grabbing it. Leaving the overlap
        /// launches the hero forward.
        /// </summary>
        private bool swinging = false;
        
        private int numDeaths = 0;
        private bool tutorialEnabled = false;
        private bool doTrophies = true;

        /// <summary>
        /// These are static, so other classes can read them without a reference. The most recently
        /// constructed or initialized Player sets them.
        /// </summary>
        public static float RunSpeed;
        public static float WalkSpeed;
        public static float BaseY;
        
        private float playerGravity;
        private float jumpVelocity;            
        private float hitSeconds;
        private float hitDelaySeconds;

        private SpeechBubble speechBubble;
        /// <summary>
        /// This is the vertical offset of the speech bubble from the hero's Y, reset to 2 scaled
        /// pixels by Initialize.
        /// </summary>
        private float speechBubbleYOffset;

        private PixDrawable tutorialImage;
        private PixText tutorialText;

        /// <summary>
        /// This second mask is only used for the pixel-precise test against flying barrels. The
        /// body mask decides every other collision.
        /// </summary>
        private PixMask attackMask;

        public SpeechBubble SpeechBubble
        {
            get { return speechBubble; }
        }

        public float SpeechBubbleYOffset
        {
            get { return speechBubbleYOffset; }
            set { speechBubbleYOffset = value; }
        }

        public bool Dead
        {
            get { return dead; }
        }

        public int NumDeaths
        {
            get { return numDeaths; }
        }

        public bool Jumping
        {
            get { return jumping; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool TutorialEnabled
        {
            get { return tutorialEnabled; }
            set { tutorialEnabled = value; }
        }

        public bool DoTrophies
        {
            get { return doTrophies; }
            set { doTrophies = value; }
        }

        public Player()
        {
            // Speeds and accelerations are in scaled pixels per second. For example, RunSpeed is
            // 90 × PixelScale.
            RunSpeed = baseRunSpeed * PixGame.PixelScale;
            WalkSpeed = 24 * PixGame.PixelScale;
            playerGravity = 1300 * PixGame.PixelScale;
            // The value is negative because Y grows downward, which matches the floor clamp at Y >
            // BaseY. With 1300 of gravity, the hero reaches the top after 225/1300 ≈ 0.17 s, at
            // about 225²/2600 ≈ 19.5 scaled pixels above the floor.
            jumpVelocity = -225 * PixGame.PixelScale;

            Animation = new PixAnimation(PixGame.Instance.GetImage("HeroRun"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
            Animation.AddSequence("Walk", new int[] { 1, 2 }, 6, true);
            // Run, RunPunch and the four HandOverHand loops each have two frames at the same rate.
            // Update switches between them with Animation.CurrentPosition so the stride keeps its
            // place.
            Animation.AddSequence("Run", new int[] { 1, 2 }, runAnimationSpeed, true);
            Animation.AddSequence("RunPunch", new int[] { 3, 4 }, runAnimationSpeed, true);
            Animation.AddSequence("Jump", new int[] { 1 }, 0, false);
            Animation.AddSequence("Die", new int[] { 5 }, 0, false);
            Animation.AddSequence("Slide", new int[] { 6 }, 0, false);
            Animation.AddSequence("SlideKick", new int[] { 7 }, 0, false);
            Animation.AddSequence("JumpKick", new int[] { 8 }, 0, false);
            Animation.AddSequence("PeasantStand", new int[] { 9 }, 0, true);
            Animation.AddSequence("PeasantWalk", new int[] { 10, 11 }, 6, true);
            Animation.AddSequence("GrabHeadband", new int[] { 12 }, 0, false);
            Animation.AddSequence("WearHeadband", new int[] { 13 }, 0, false);
            Animation.AddSequence("ReachOut", new int[] { 14 }, 0, false);
            Animation.AddSequence("ReachOutHigh", new int[] { 15 }, 0, false);
            Animation.AddSequence("HandOverHand", new int[] { 16, 17 }, runAnimationSpeed, true);
            Animation.AddSequence("HandOverHandKick", new int[] { 18, 19 }, runAnimationSpeed, true);
            Animation.AddSequence("HandOverHandDuck", new int[] { 20, 21 }, runAnimationSpeed, true);
            Animation.AddSequence("HandOverHandDuckKick", new int[] { 22, 23 }, runAnimationSpeed, true);
            // Swing plays its four frames once without looping, while the hero hangs on the
            // chandelier.
            Animation.AddSequence("Swing", new int[] { 16, 19, 22, 19 }, 12, false);

            SetCollisionGroup("Player");

            // The body mask comes from a dedicated mask image, not from the drawn frames.
            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("HeroRunMask"));

            attackMask = new PixMask(PixGame.Instance.GetImage("HeroAttackMask"));

            speechBubble = new SpeechBubble(false);

            tutorialImage = new PixDrawable();
            tutorialImage.SetScene(PixGame.Instance.Scene);
            tutorialImage.Depth = 0.1f;
            // Both tutorial drawables use screen coordinates, which is why Draw subtracts
            // BaseCameraY from the hero's world Y.
            tutorialImage.DrawAbsolute = true;

            tutorialText = new PixText();
            tutorialText.SetScene(PixGame.Instance.Scene);
            tutorialText.Depth = 0.1f;
            tutorialText.DrawAbsolute = true;
        }

        public override void Initialize()
        {
            base.Initialize();

            X = KungFuGame.PlayerScreenOffset;
            // BaseY is the top of a sprite standing on the floor line, and Update clamps to it
            // every frame.
            BaseY = KungFuGame.FloorOffset - Animation.SpriteHeight;
            Y = BaseY;
            DX = 0;
            Depth = 0.6f;
            // Starting as colliding makes wasColliding true on the first Update, so no landing
            // dust is emitted on spawn.
            colliding = true;
            dead = false;
            ducking = false;
            jumping = false;
            handOverHand = false;
            swinging = false;
            // Both tutorialEnabled and doTrophies are reset here, and AddedToGame calls
            // Initialize. Callers that want other values must set them after adding the player.
            tutorialEnabled = false;
            doTrophies = true;
            Visible = true;

            // Gravity is restored because hanging and swinging set it to zero.
            Gravity = playerGravity;

            speechBubble.SpeechText.Clear();
            speechBubbleYOffset = PixGame.PixelScale * 2;

            // The hero stands with DX 0 until StartRunning is called, or until the speed recovery
            // in Update ramps DX up once Enabled is set.
            Animation.PlaySequence("Stand");
        }

        public void StartRunning()
        {
            DX = RunSpeed;
            Animation.PlaySequence("Run");
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Every add fully resets the hero, so a respawn by re-adding the same instance starts
            // clean.
            Initialize();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
        }

        public void ForceDuck()
        {
            // This sets ducking without the speed check that the Slide input path uses. From here
            // on, the duck decays and ends under the same rules in Update.
            Animation.PlaySequence("Slide");
            ducking = true;
        }

        public void UnForceDuck()
        {
            // Only the flag is cleared, and the animation is left as it is.
            ducking = false;
        }

        public override void Update(float secondsElapsed)
        {
            // The Y and DY from before the move are kept. oldY undoes a vertical move blocked by
            // an obstacle, and oldDY detects a hard landing for the sound at the end.
            float oldY = Y;
            float oldDY = DY;

            // base.Update can change Y and DY, which is why their values are captured before this
            // call.
            base.Update(secondsElapsed);

            // The previous frame's contact is kept so landing dust fires only on the first frame
            // of contact.
            bool wasColliding = colliding;
            colliding = false;

            collideSeconds -= secondsElapsed;
            if (collideSeconds < 0)
                collideSeconds = 0;

            // Character should not go down into ground
            if (Y > BaseY)
            {
                Y = BaseY;
                DY = 0;
                colliding = true;
                // 0.02 s is slightly longer than one frame at 60 fps, which bridges the gap
                // between floor contacts.
                collideSeconds = 0.02f;
            }

            // Character should not go up into ceiling
            if (!handOverHand && Room.CurrentRoom != null && Room.CurrentRoom.CeilingIsGrabbable)
            {
                // Rising above the ceiling line in a grabbable room snaps the hero to it and
                // switches to hanging. Zero gravity then holds the hero there.
                if (Y < Room.CurrentRoom.CeilingOffset)
                {
                    Y = Room.CurrentRoom.CeilingOffset;
                    handOverHand = true;
                    DY = 0;
                    Gravity = 0;
                    Animation.PlaySequence("HandOverHand");
                }
            }

            jumpPressedSeconds -= secondsElapsed;
            if (jumpPressedSeconds < 0)
                jumpPressedSeconds = 0;

            if (!dead && enabled)
            {
                if (PixGame.InputManager.WasPressed("Jump"))
                {
                    // 6 frames at 60 per second gives a 0.1 s window for the buffered jump.
                    jumpPressedSeconds = (1 / 60.0f) * 6;
                }

                if (ducking)
                {
                    // DX loses 6% of RunSpeed per second while ducking. From full speed it takes
                    // 0.1 / 0.06 ≈ 1.7 s to fall below 90%, which ends the duck.
                    DX -= RunSpeed * 0.06f * secondsElapsed;
                    if (DX < RunSpeed * 0.9f)
                    {
                        ducking = false;
                        if (handOverHand)
                        {
                            // The hanging or running loop resumes at the same frame position the
                            // duck animation had reached.
                            Animation.PlaySequence("HandOverHand", Animation.CurrentPosition);
                        }
                        else
                        {
                            Animation.PlaySequence("Run", Animation.CurrentPosition);
                        }
                    }
                }
                else
                {
                    // On the ground (within the grace time) or while hanging, DX eases toward
                    // RunSpeed. The ducking branch above takes the place of this easing, so a
                    // slide is not sped back up.
                    if (collideSeconds > 0 || handOverHand)
                    {
                        float targetDX = RunSpeed;

                        // DX snaps when it is within 0.01 of the target, so it never oscillates
                        // around RunSpeed.
                        if (Math.Abs(DX - targetDX) < 0.01f)
                        {
                            DX = targetDX;
                        }
                        else if (DX < targetDX)
                        {
                            // DX gains 20% of RunSpeed per second and is clamped at the target.
                            // From a standstill it reaches RunSpeed in 5 s.
                            DX += RunSpeed * 0.2f * secondsElapsed;
                            if (DX > targetDX)
                                DX = targetDX;
                        }
                        else if (DX > targetDX)
                        {
                            // DX loses 20% of RunSpeed per second. After a chandelier launch at
                            // 1.2 × RunSpeed, it is back to normal in 1 s.
                            DX -= RunSpeed * 0.2f * secondsElapsed;
                            if (DX < targetDX)
                                DX = targetDX;
                        }
                    }
                }

                if (ducking)
                {
                    // Slide-breakable obstacles are only checked while ducking. At other times
                    // they are not looked up here at all.
                    SlideBreakableObstacle breakable = base.Scene.CheckCollision(this, "SlideBreakableObstacle") as SlideBreakableObstacle;
                    if (breakable != null)
                    {
                        breakable.Break();
                        if (doTrophies)
                        {
                            KungFuGame.Instance.BumpTrophy("BadHouseguest");
                            KungFuGame.Instance.Stats.AddDecoration();
                        }
                    }
                }

                // This first obstacle pass decides how to react. The second pass further down
                // decides whether any overlap that remains is fatal.
                PixCollidableObject obstacle = base.Scene.CheckCollision(this, "Obstacle");
                bool hadChandalier = false;
                if (obstacle != null)
                {
                    if (obstacle is SpikeObstacle)
                    {
                        // Spikes kill at once, even during an attack.
                        Die();
                        return;
                    }
                    else if (obstacle is Chandalier)
                    {
                        // hadChandalier records that the hero overlapped a chandelier this frame.
                        // The swing ends on the first frame without one.
                        hadChandalier = true;
                        if (!swinging)
                        {
                            ((Chandalier)obstacle).Animation.PlaySequence("Swing");

                            Animation.PlaySequence("Swing");

                            PixGame.Instance.PlaySound("Chandalier");

                            // A small upward drift with gravity at zero carries the hero up during
                            // the swing. swinging stops this block from restarting while the
                            // overlap lasts.
                            DY = -PixGame.PixelScale * 12;
                            DX *= 0.9f;
                            Gravity = 0;
                            swinging = true;

                            KungFuGame.Instance.Quip("Bonzai!");
                            KungFuGame.Instance.BumpTrophy("ApeMan");
                            KungFuGame.Instance.Stats.AddChandalier();
                        }
                    }
                    else
                    {
                        // An attack in progress breaks a hit-breakable obstacle instead of being
                        // blocked by it.
                        if (hitting && obstacle is HitBreakableObstacle)
                        {
                            ((HitBreakableObstacle)obstacle).Break();
                            if (doTrophies)
                            {
                                KungFuGame.Instance.BumpTrophy("BadHouseguest");
                                KungFuGame.Instance.Stats.AddDecoration();
                            }
                        }
                        else
                        {
                            // Any other obstacle is treated as a solid top. The vertical move is
                            // undone and the hero counts as grounded for 3 frames (0.05 s), which
                            // allows running along it.
                            DY = 0;
                            Y = oldY;
                            colliding = true;
                            collideSeconds = (1.0f / 60.0f) * 3;
                        }
                    }
                }

                if (swinging && !hadChandalier)
                {
                    swinging = false;
                    // Leaving the chandelier launches the hero at 1.2 × RunSpeed and 90 scaled
                    // pixels per second upward. Speed recovery later eases DX back down.
                    DX = RunSpeed * 1.2f;
                    DY = -PixGame.PixelScale * 90;
                    Gravity = playerGravity;
                }

                // This cooldown runs down to zero. A new attack is accepted only at exactly zero.
                if (hitDelaySeconds > 0)
                {
                    hitDelaySeconds -= secondsElapsed;
                    if (hitDelaySeconds < 0)
                        hitDelaySeconds = 0;
                }

                if (hitting)
                {
                    hitSeconds -= secondsElapsed;
                    if (hitSeconds < 0)
                        hitSeconds = 0;

                    // When the attack time runs out, the animation returns to the one that fits
                    // the current pose, keeping the loop position except for the single-frame
                    // Slide.
                    if (hitSeconds == 0)
                    {
                        if (ducking)
                        {
                            if (handOverHand)
                            {
                                Animation.PlaySequence("HandOverHandDuck", Animation.CurrentPosition);
                            }
                            else
                            {
                                Animation.PlaySequence("Slide");
                            }
                        }
                        else if (handOverHand)
                        {
                            Animation.PlaySequence("HandOverHand", Animation.CurrentPosition);
                        }
                        else
                        {
                            Animation.PlaySequence("Run", Animation.CurrentPosition);
                        }
                        hitting = false;
                    }
                }

                // Obstacles are checked again after the vertical undo above. Any non-chandelier
                // overlap that the undo did not clear, such as running into an obstacle's side,
                // kills the hero.
                obstacle = base.Scene.CheckCollision(this, "Obstacle");
                if (obstacle != null)
                {
                    if (!(obstacle is Chandalier))
                    {
                        Die();
                        return;
                    }
                }

                if (PixGame.InputManager.WasPressed("Attack"))
                {
                    if (hitDelaySeconds == 0)
                    {
                        // colliding here means actual ground contact this frame, not the grace
                        // time. Kicks in the air choose between the hanging and jump-kick poses.
                        if (colliding)
                        {
                            if (ducking)
                            {
                                Animation.PlaySequence("SlideKick");
                            }
                            else
                            {
                                Animation.PlaySequence("RunPunch", Animation.CurrentPosition);
                            }
                        }
                        else
                        {
                            if (handOverHand)
                            {
                                if (ducking)
                                {
                                    Animation.PlaySequence("HandOverHandDuckKick", Animation.CurrentPosition);
                                }
                                else
                                {
                                    Animation.PlaySequence("HandOverHandKick", Animation.CurrentPosition);
                                }
                            }
                            else
                            {
                                Animation.PlaySequence("JumpKick");
                            }
                        }
                        PixGame.Instance.PlaySound("Punch");

                        // The collision mask is refreshed so that the enemy and weapon checks
                        // below this frame use the attack pose.
                        UpdateMaskFromAnimation();

                        hitting = true;
                        // The attack lasts 15 frames (0.25 s), the same length as the 0.25 s
                        // cooldown. A new attack can start as soon as the previous one ends.
                        hitSeconds = (1.0f / 60.0f) * 15;

                        hitDelaySeconds = 0.25f;
                    }
                }

                Enemy enemyObstacle = base.Scene.CheckCollision(this, "Enemy") as Enemy;
                if(enemyObstacle != null)
                {
                    // The hero wins only while attacking and when the enemy's own weapon check
                    // against the hero fails. Every other enemy contact kills the hero.
                    if (hitting && !enemyObstacle.CheckWeaponCollision(this))
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            KungFuGame.Instance.DustParticleSystem.Emit("Collision", enemyObstacle.X + 3 * PixGame.PixelScale, enemyObstacle.Y + 6 * PixGame.PixelScale, Depth);
                        }

                        if (jumping)
                        {
                            if (doTrophies)
                            {
                                // A jumping kill of a polearm enemy thrusting high credits
                                // PoleVault instead of DeathFromAbove. While hanging, neither is
                                // credited.
                                if (enemyObstacle is EnemyPolearm && ((EnemyPolearm)enemyObstacle).ThrustingHigh)
                                {
                                    KungFuGame.Instance.BumpTrophy("PoleVault");
                                }
                                else if (!handOverHand)
                                {
                                    KungFuGame.Instance.Quip("Take that!");
                                    KungFuGame.Instance.BumpTrophy("DeathFromAbove");
                                    KungFuGame.Instance.Stats.AddKickKill();
                                }
                            }
                        }
                        else if (ducking)
                        {
                            if (!handOverHand)
                            {
                                if (doTrophies)
                                {
                                    KungFuGame.Instance.BumpTrophy("LowBlow");
                                    KungFuGame.Instance.Stats.AddSlideKill();
                                }
                            }
                        }

                        enemyObstacle.Die();

                        if (doTrophies)
                        {
                            // The quip only plays when BumpTrophy reports true for OnFire.
                            if (KungFuGame.Instance.BumpTrophy("OnFire"))
                            {
                                KungFuGame.Instance.Quip("I'm unstoppable!");
                            }
                            KungFuGame.Instance.Stats.AddKill();
                        }
                    }
                    else
                    {
                        Die();
                        enemyObstacle.KilledPlayer();
                        return;
                    }
                }

                // The attack mask is moved to the body mask's offset so the pixel test below lines
                // up with the current frame.
                attackMask.MaskOffsetX = Mask.MaskOffsetX;
                attackMask.MaskOffsetY = Mask.MaskOffsetY;
                PixCollidableObject weaponCollision = base.Scene.CheckCollision(this, "Weapon");
                if (weaponCollision != null)
                {
                    // A barrel is knocked away only when the attack mask itself overlaps it. A
                    // barrel touched any other way falls through to the last branch and kills the
                    // hero like other weapons.
                    if (hitting && weaponCollision is BarrelFlying && PixelCollision.CheckCollision(this, attackMask, weaponCollision, weaponCollision.Mask))
                    {
                        ((BarrelFlying)weaponCollision).Hit();
                    }
                    else if (weaponCollision is SakeThrown)
                    {
                        ((SakeThrown)weaponCollision).Break();
                        // Sake always shatters on contact, and it is fatal unless the hero is
                        // attacking.
                        if (!hitting)
                            Die();
                    }
                    else
                    {
                        PixGame.Instance.RemoveObject(weaponCollision);
                        Die();
                    }
                    // Any weapon contact ends the frame here, so the drop, slide and jump handling
                    // below is skipped for that frame.
                    return;
                }

                // Pressing Drop, or moving under a ceiling that can no longer be grabbed, makes
                // the hero fall with gravity restored, counting as a jump.
                if (handOverHand && (PixGame.InputManager.WasPressed("Drop") || !Room.CurrentRoom.CeilingIsGrabbable))
                {
                    handOverHand = false;
                    Gravity = playerGravity;
                    jumping = true;
                    Animation.PlaySequence("Jump");
                }

                // We are colliding -- can slide or jump
                if (collideSeconds > 0 || handOverHand)
                {
                    if (colliding || handOverHand)
                    {
                        // While hanging, the Jump key tucks the legs up instead of Slide. A duck
                        // needs DX at full RunSpeed to start but holds down to 90% of it. For
                        // example, after a duck starts, speed recovery stops, so a held slide
                        // lasts about 1.7 s.
                        if (PixGame.InputManager.IsDown(handOverHand ? "Jump" : "Slide") && ((ducking && DX >= (RunSpeed * 0.9f)) || DX >= RunSpeed))
                        {
                            if (!ducking)
                            {
                                if (handOverHand)
                                {
                                    Animation.PlaySequence("HandOverHandDuck", Animation.CurrentPosition);
                                }
                                else
                                {
                                    Animation.PlaySequence("Slide");
                                }
                                ducking = true;
                                jumping = false;
                            }
                        }
                        else
                        {
                            if (ducking)
                            {
                                // When the duck ends during an attack, the attack animation is
                                // left running. The hitting timeout later restores the right loop.
                                if (hitSeconds == 0)
                                {
                                    if (handOverHand)
                                    {
                                        Animation.PlaySequence("HandOverHand", Animation.CurrentPosition);
                                    }
                                    else
                                    {
                                        Animation.PlaySequence("Run", Animation.CurrentPosition);
                                    }
                                }
                                ducking = false;
                            }
                        }
                    }

                    if (!handOverHand)
                    {
                        // A jump is only taken from the ground, within the grace time, and
                        // consumes the buffered press. A jump starting from a slide ends the duck.
                        if (jumpPressedSeconds > 0)
                        {
                            jumpPressedSeconds = 0;
                            DY = jumpVelocity;
                            PixGame.Instance.PlaySound("Jump");
                            Animation.PlaySequence("Jump");
                            jumping = true;
                            ducking = false;
                        }
                        else if(jumping && colliding)
                        {
                            // Landing from a jump returns to Run unless an attack animation is
                            // playing.
                            if (hitSeconds == 0)
                            {
                                Animation.PlaySequence("Run");
                            }
                            jumping = false;
                        }
                    }
                }
            }

            if (colliding) // Just collided -- emit dust
            {
                // Dust is emitted on the first frame of contact only, and not when landing in a
                // duck.
                if (!wasColliding)
                {
                    if (!ducking)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 3 * PixGame.PixelScale, Y + 8 * PixGame.PixelScale, Depth);
                        }
                    }
                }
            }

            if (ducking && !handOverHand) // Ducking on ground -- emit dust randomly
            {
                // While sliding on the ground faster than a quarter of RunSpeed, dust is emitted
                // on some frames only, chosen by the random draw.
                if (DX > RunSpeed * 0.25f)
                {
                    if (PixGameBase.Random.Next() < 0.15f)
                    {
                        KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 3 * PixGame.PixelScale, Y + 8 * PixGame.PixelScale, Depth);
                    }
                }
            }

            // Play land sound if just landed
            if (DY == 0 && oldDY > PixGame.PixelScale * 60)
            {
                PixGame.Instance.PlaySound("Land");
            }
        }

        public override void Draw()
        {
            base.Draw();

            // Prompts appear only in the first 3300 scaled pixels of the level. The text is
            // cleared each frame and rebuilt.
            if (tutorialEnabled && X < PixGame.PixelScale * 3300)
            {
                tutorialText.Clear();

                // Obstacle prompts stop after 2000 scaled pixels. An obstacle counts while it is
                // within 100 and no more than 10 scaled pixels behind the hero.
                if (X < PixGame.PixelScale * 2000)
                {
                    PixCollidableObject jump = KungFuGame.Instance.FindClosest(this, "Obstacle", PixGame.PixelScale * 100);
                    if (jump != null && X - jump.X < PixGame.PixelScale * 10)
                    {
                        // An OxCart asks for a jump, and any other obstacle asks for a slide. When
                        // no input image is available, the text names the default key.
                        if (jump is OxCart)
                        {
                            if (KungFuGame.UseTouchControls)
                            {
                                tutorialText.Text = "Jump!"; 
                            }
                            else
                            {
                                tutorialImage.Image = PixGame.InputManager.GetInputImage("Jump");
                                if (tutorialImage.Image == null)
                                {
                                    tutorialText.Text = "[Up] Jump"; 
                                }
                                else
                                {
                                    tutorialText.Text = "Jump"; 
                                }
                            }
                        }
                        else
                        {
                            if (KungFuGame.UseTouchControls)
                            {
                                tutorialText.Text = "Slide!"; 
                            }
                            else
                            {
                                tutorialImage.Image = PixGame.InputManager.GetInputImage("Slide");
                                if (tutorialImage.Image == null)
                                {
                                    tutorialText.Text = "[Down] to Slide";
                                }
                                else
                                {
                                    tutorialText.Text = "to Slide";
                                }
                            }
                        }
                    }
                }
                // The enemy prompt is checked last, so its text replaces an obstacle prompt when
                // both apply.
                PixCollidableObject attack = KungFuGame.Instance.FindClosest(this, "Enemy", PixGame.PixelScale * 100);
                if (attack != null)
                {
                    if (KungFuGame.UseTouchControls)
                    {
                        tutorialText.Text = "Attack!";
                    }
                    else
                    {
                        tutorialImage.Image = PixGame.InputManager.GetInputImage("Attack");
                        if (tutorialImage.Image == null)
                        {
                            tutorialText.Text = "[x] Attack";
                        }
                        else
                        {
                            tutorialText.Text = "Attack";
                        }
                    }
                }

                // X is the hero's fixed screen position. Y is converted from world to screen by
                // subtracting BaseCameraY and sits 10 scaled pixels above the hero.
                tutorialImage.X = KungFuGame.PlayerScreenOffset;
                tutorialImage.Y = Y - PixGame.PixelScale * 10 - KungFuGame.BaseCameraY;
                // The text sits 2 scaled pixels to the right of the image.
                tutorialText.X = tutorialImage.X + tutorialImage.Width + PixGame.PixelScale * 2;
                tutorialText.Y = Y - PixGame.PixelScale * 10 - KungFuGame.BaseCameraY;

                // The image is drawn only together with some text, and only when an image was
                // found.
                if (!String.IsNullOrEmpty(tutorialText.Text))
                {
                    if (tutorialImage.Image != null)
                        tutorialImage.Draw();
                    tutorialText.Draw();
                }
            }

            // The bubble is drawn in world coordinates, 10 scaled pixels to the right of the hero
            // and speechBubbleYOffset below its Y.
            speechBubble.Draw(X + PixGame.PixelScale * 10, Y + speechBubbleYOffset);
        }

        public void Die()
        {
            KungFuGame.Instance.Stats.AddDeath();

            numDeaths++;

            // Horizontal motion stops while the effects, sound and Die animation play.
            DX = 0;
            for (int i = 0; i < 5; i++)
            {
                KungFuGame.Instance.DustParticleSystem.Emit("Collision", X, Y + 9 * PixGame.PixelScale, Depth);
            }

            PixGame.Instance.PlaySound("Die");
            Animation.PlaySequence("Die");

            // dead is set after the end-of-game request, and from the next Update it stops all
            // input and collision handling.
            KungFuGame.Instance.DoEndGame(true, true);
            
            dead = true;
            // Gravity is restored so that a death while hanging or swinging falls back to the
            // floor.
            Gravity = playerGravity;
        }
        
        private static float baseRunSpeed = 90;
    }
}
