/*
 * Game state that plays the credits as a run. The player keeps running while credit entries scroll
 * in from the right as obstacle text, and now and then an object from one of four pools is placed
 * between them. Start rebuilds the scene from scratch. Update moves the camera with the player and
 * spawns at most one entry a frame once the screen's right edge passes nextTextPos.
 * BeginTransition tears the scene down again. The list loops without end, and finishing it without
 * switching to watch mode awards the CreditWatcher trophy.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class CreditDisplay : PixGameState
    {
        /// <summary>
        /// World X that the camera's right edge (CameraX + ScreenWidth) must pass before the next
        /// credit entry is handled.
        /// </summary>
        private int nextTextPos;

        private PixBackdrop backdrop;

        private PixText justWatchText;
        private PixText exitText;

        /// <summary>
        /// Entries scroll in this order. A null entry spawns nothing; it widens the gap and marks
        /// the next entry as a heading, which gets the heading color.
        /// </summary>
        private string[] credits = new string[] {
            "Programming/Game Design:",
            "Alex Rivera",
            null,
            "Pixel Art:",
            "Alex Rivera",
            "Jordan Blake",
            null,
            "Fonts:",
            "Casey M. Lund",
            "PrimaFont",
            null,
            "FreeSound Users:",
            "audiofox",
            "wavecrest",
            "Sam Porter",
            "RHollis",
            "echoboy",
            "Zed",
            "tonehop",
            "bellweather",
            "Nick Corwin",
            "QuickS",
            "LeeKay",
            "justahandle4u",
            "dan_q_sample",
            "melodic",
            null,
            "Playtesting:",
            "MudSoft",
            "Tessellate",
            "Cold Harbor",
            "Lethal Martini Games",
            "All Messed Up Games",
            "Drifting Sprite",
            "Daydalus Studio",
            "Orvar",
            "Bladeborn",
            "Quiet Notion",
            "GrandSecond",
            "orderly9",
            "quintessa",
            "zenbyte",
            "ghostly_al",
            "AwesomeGamesStudio",
            "Pow Studios XNA",
            "qwecoder",
            "Flathead Games",
            "Zyrrix",
            "KOV",
            "Wishes4Bytes",
            "ReXXXX",
            "calm stream",
            "Severinus",
            "Mr. Pollard",
            "Ray Dunmore",
            "Peter Vance",
            "WobblyToad",
            "Bromeister",
            "Tavo",
            "KrollWare LLC",
            "fullhousework",
            "Verin",
            "Owen Pike",
            "Final Boss Productions",
            "Grumpy Kepler",
            "Infringamano Inc",
            "owenkestrel",
            "Luke Farrow"
        };
        /// <summary>
        /// Index of the next entry; equal to credits.Length once the list is used up.
        /// </summary>
        private int creditPos = 0;

        /// <summary>
        /// True at the start of the list and after a null, so the first entry of each section is
        /// colored as a heading.
        /// </summary>
        private bool lastWasNull = true;

        /// <summary>
        /// Every pool here must hand back a PixCollidableObject, because Update casts the result
        /// with as and then sets X and Y on it.
        /// </summary>
        private RandomBucket<IPixObjectPool> breakables = new RandomBucket<IPixObjectPool>(PixGame.Random)
            .Add(LargeJarCracked.Pool, 2)
            .Add(BreakableCrate.Pool, 2)
            .Add(EnemyGray.Pool, 2)
            .Add(EnemySumo.Pool, 2);
        /// <summary>
        /// Weights 1 to 3 favour no breakable after a credit.
        /// </summary>
        private RandomBucket<bool> doBreakable = new RandomBucket<bool>(PixGame.Random)
            .Add(true, 1)
            .Add(false, 3);
        private RandomBucket<bool> upDown = new RandomBucket<bool>(PixGame.Random)
            .Add(true, 2)
            .Add(false, 2);

        private bool justWatching = false;

        /// <summary>
        /// Builds these objects once, and Start adds them back each time the state begins; the
        /// backdrop is offset by -BaseCameraY to match the camera Y that Start sets.
        /// </summary>
        public CreditDisplay()
        {
            this.backdrop = new PixBackdrop(PixGame.Instance.GetImage("BackdropOutside"));
            this.backdrop.YOffset = -KungFuGame.BaseCameraY;
            this.backdrop.SetScreenRectangle(new Rectangle(0, -KungFuGame.BaseCameraY, PixGame.Instance.ScreenWidth, PixGame.PixelScale * 96));
            this.backdrop.Depth = 0.9f;

            this.exitText = new PixText() { Text="Kung Fu FIGHT! v1.9\nVisit us at studio-site.example\nTwitter: @StudioHandle\nFacebook: StudioPage", DrawAbsolute = true };
            this.justWatchText = new PixText() { Text = "", DrawAbsolute = true };
            
            // Width is read after Text is set, so the exit text ends 10 scaled pixels from the
            // screen's right edge; the second text hangs 2 scaled pixels below it.
            this.exitText.X = PixGame.Instance.ScreenWidth - this.exitText.Width - PixGame.PixelScale * 10;
            this.exitText.Y = -KungFuGame.BaseCameraY + PixGame.PixelScale * 5;

            this.justWatchText.X = this.exitText.X;
            this.justWatchText.Y = this.exitText.Y + this.exitText.Height + PixGame.PixelScale * 2;
        }
        
        /// <summary>
        /// Resets the credit cursor so each visit starts at the first entry; with nextTextPos at
        /// ScreenWidth, the first entry appears as soon as CameraX goes above 0.
        /// </summary>
        public override void Start()
        {
            base.Start();

            KungFuGame.Instance.ShowBackButton();

            KungFuGame.Instance.SkyBackdrop.SetScreenRectangle(new Rectangle(0, -KungFuGame.BaseCameraY,
                PixGame.Instance.ScreenWidth, PixGame.PixelScale * 56));

            Room.IsInfinite = false;

            KungFuGame.Instance.GamerDisplay.Visible = false;
            KungFuGame.Instance.OutlineBox.Visible = false;

            KungFuGame.Instance.UnlockTrophy("CreditWatcher");

            PixGame.InputManager.RepeatDelay = 0;

            creditPos = 0;
            nextTextPos = PixGame.Instance.ScreenWidth;
            lastWasNull = true;

            PixGame.Instance.CameraX = 0;
            PixGame.Instance.CameraY = KungFuGame.BaseCameraY;
            // Clearing first drops whatever the previous state left behind, and the backdrops,
            // player and texts are then added back.
            PixGame.Instance.RemoveAllObjects();
            PixGame.Instance.AddObject(this.backdrop);
            PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);

            PixGame.Instance.AddObject(KungFuGame.Instance.Player);
            KungFuGame.Instance.Player.Enabled = true;
            // The player runs by itself here, with its own trophies switched off while the credits
            // play.
            KungFuGame.Instance.Player.DoTrophies = false;
            KungFuGame.Instance.Player.StartRunning();

            KungFuGame.Instance.StartMusic();

            this.justWatching = false;

            PixGame.Instance.AddObject(this.exitText);
            PixGame.Instance.AddObject(this.justWatchText);

            if (PixGame.SupportsTouch)
            {
                KungFuGame.Instance.InputButtonStack.Visible = true;
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            }
        }
        
        /// <summary>
        /// Undoes Start: the sky goes back to the full screen, all other objects are removed, the
        /// player is disabled and the music stops.
        /// </summary>
        public override void BeginTransition()
        {
            base.BeginTransition();

            KungFuGame.Instance.HideBackButton();

            KungFuGame.Instance.SkyBackdrop.SetScreenRectangle(new Rectangle(0, 0,
                PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight));

            PixGame.Instance.RemoveAllObjects();
            PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);

            KungFuGame.Instance.Player.Enabled = false;

            KungFuGame.Instance.StopMusic();

            if (PixGame.SupportsTouch)
            {
                KungFuGame.Instance.InputButtonStack.Visible = false;
            }

            // When justWatching is set, Update has already removed this text.
            if (!this.justWatching) PixGame.Instance.RemoveObject(this.justWatchText);
        }
        
        public override void Update(float secondsElapsed)
        {
            // Watch mode hides and disables the player and drops the hint text. It can start only
            // once per visit, and because justWatching stays set, the wrap branch below then skips
            // the trophy.
            if (!this.justWatching && PixGame.InputManager.WasClicked("WatchCredits"))
            {
                PixGame.Instance.RemoveObject(this.justWatchText);
                this.justWatching = true;

                KungFuGame.Instance.Player.Visible = false;
                KungFuGame.Instance.Player.Enabled = false;
            }

            if (PixGame.InputManager.WasClicked("MenuBack"))
            {
                PixGame.Instance.SetGameState("MainMenu");
            }

            // The camera trails the player by PlayerScreenOffset, truncated to whole pixels, and
            // the spawn test below uses this new position.
            float toX = KungFuGame.Instance.Player.X - KungFuGame.PlayerScreenOffset;

            KungFuGame.Instance.CameraX = (int) toX;

            // Only one entry is handled per frame, even if the edge has passed more than one
            // position.
            if (PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth > nextTextPos)
            {
                // After the last entry the list restarts 200 scaled pixels further on, and its
                // first entry is treated as a heading again.
                if (creditPos == credits.Length)
                {
                    creditPos = 0;
                    nextTextPos = (int)(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth + PixGame.PixelScale * 200);
                    lastWasNull = true;

                    if (!justWatching) KungFuGame.Instance.AwardTrophy("CreditWatcher");
                }
                else
                {
                    if (credits[creditPos] == null)
                    {
                        // A spacer adds a 60 scaled-pixel gap measured from the current right
                        // edge.
                        nextTextPos = (int)(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth + PixGame.PixelScale * 60);

                        creditPos++;

                        lastWasNull = true;
                    }
                    else
                    {
                        CreditText text = CreditText.Pool.ObtainObject();
                        text.Text = credits[creditPos];

                        // Each text starts at the right edge of the screen and scrolls into view.
                        text.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;

                        if (lastWasNull)
                        {
                            text.Color = new PixColor(220, 220, 0);
                        }
                        else
                        {
                            text.Color = new PixColor(227, 112, 0);
                        }

                        // Low texts overlap the floor line by one scaled pixel; high ones sit 7
                        // scaled pixels above it.
                        if (upDown.Choose())
                        {
                            text.Y = KungFuGame.FloorOffset - text.Height + PixGame.PixelScale;
                        }
                        else
                        {
                            text.Y = KungFuGame.FloorOffset - text.Height - PixGame.PixelScale * 7;
                        }

                        PixGame.Instance.AddObject(text);

                        // The next entry waits until the edge passes this text plus 60 scaled
                        // pixels. With CameraX 1000, ScreenWidth 960, text width 100 and
                        // PixelScale 2, nextTextPos becomes 2180.
                        nextTextPos = (int)(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth +
                            text.Width + PixGame.PixelScale * 60);

                        creditPos++;

                        lastWasNull = false;
                    
                        if (doBreakable.Choose())
                        {
                            PixCollidableObject toBreak = breakables.Choose().ObtainPixObject() as PixCollidableObject;

                            // The breakable goes at that same X, 2180 in the example, and the gap
                            // grows by another 60 scaled pixels to 2300, so the next text lands
                            // past it.
                            toBreak.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth + 
                                text.Width + PixGame.PixelScale * 60;
                            toBreak.Y = KungFuGame.FloorOffset - toBreak.Height;

                            PixGame.Instance.AddObject(toBreak);

                            nextTextPos += PixGame.PixelScale * 60;
                        }
                    }
                }
            }

        }
    }
}
