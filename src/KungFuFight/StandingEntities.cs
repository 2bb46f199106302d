/*
 * Defines the standing scenery and characters of a side-scrolling level: an old man who reacts to
 * a weapon, walking peasants, and pooled room obstacles such as tables, carts, crates, chandeliers
 * and breakable dishes. Most pooled types share one life cycle: they are obtained from a static
 * pool, added to the game, removed once they pass the camera's left edge, and handed back to their
 * pool from RemovedFromGame. A table spawns companions when added: a random breakable item on its
 * top and sometimes a chandelier to its right, and it removes a still-standing item when it
 * leaves. Entities with a second drawable forward SetScene to it, so both layers render in the
 * same scene.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class OldMan: PixEntity
    {
        /// <summary>
        /// Single shared instance created by a static initializer; its constructor reads images
        /// from PixGame.Instance, so the game instance must exist before OldMan is first touched.
        /// </summary>
        public static OldMan Instance=new OldMan();

        SpeechBubble speechBubble;
        public SpeechBubble SpeechBubble { get { return speechBubble; } }

        /// <summary>
        /// Set when a weapon hits and never cleared in this class, so the dead pose and the lower
        /// bubble position persist.
        /// </summary>
        bool dead = false;
        public OldMan()
        {
            // Frames are 12 by 12 pixels times PixelScale; each sequence below is a single frame,
            // so these are poses rather than motions.
            Animation = new PixAnimation(PixGame.Instance.GetImage("OldMan"), 12 * PixGame.PixelScale, 12 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("Die", new int[] { 1 });
            Animation.AddSequence("SitUp", new int[] { 2 });
            Animation.AddSequence("HandHeadband", new int[] { 3 });

            GenerateCollisionMaskFromAnimation();
            CollisionEnabled = true;

            // The sprite's bottom lands one PixelScale below the floor line.
            Y = KungFuGame.FloorOffset - Animation.SpriteHeight + PixGame.PixelScale;

            speechBubble = new SpeechBubble(false);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // Any object in the "Weapon" group that touches the old man is removed from the game,
            // so one weapon counts once.
            PixCollidableObject weapon = Scene.CheckCollision(this, "Weapon");
            if (weapon != null)
            {
                PixGame.Instance.RemoveObject(weapon);
                PixGame.Instance.PlaySound("Die");
                Animation.PlaySequence("Die");
                dead = true;
                // Three dust emits at a single point offset 3 and 4 pixels, times PixelScale, into
                // the sprite.
                for (int p = 0; p < 3; p++)
                {
                    KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 3*PixGame.PixelScale, Y + 4*PixGame.PixelScale, Depth);
                }
            }
        }

        public override void Draw()
        {
            base.Draw();
            // The bubble anchor is 10 pixels right of X in both cases, but 6 rather than 2 pixels
            // down once dead.
            if (dead)
            {
                speechBubble.Draw(X + PixGame.PixelScale * 10, Y + PixGame.PixelScale * 6);
            }
            else
            {
                speechBubble.Draw(X + PixGame.PixelScale * 10, Y + PixGame.PixelScale * 2);
            }
        }
    }

    public class PeasantYoke : PixEntity
    {

        /// <summary>
        /// Pool of five; RemovedFromGame hands each yoke back here.
        /// </summary>
        public static PixObjectPool<PeasantYoke> Pool = new PixObjectPool<PeasantYoke>(5);

        /// <summary>
        /// Second layer drawn after the body each frame with the same source rectangle, so it
        /// tracks the current walk frame.
        /// </summary>
        PixDrawable fgImage;
        public PeasantYoke()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("PeasantYoke"), 18 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Walk", new int[] { 0, 1 }, 1.8f, true);

            fgImage = new PixDrawable
            {
                Image = PixGame.Instance.GetImage("PeasantYokeFG")
            };
            Depth = .7f;
            SetCollisionGroup("Obstacle");
            // Collision comes from a separate mask image, so the hit shape can differ from what is
            // drawn.
            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("PeasantYokeFGSM"));
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        /// <summary>
        /// Forwarding the scene keeps the foreground layer in the same scene as the yoke.
        /// </summary>
        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            fgImage.SetScene(scene);
        }

        /// <summary>
        /// Sets position, gravity, speed and animation here rather than in the constructor; the
        /// yoke rests one PixelScale higher than the floor minus its height, and a positive DX
        /// moves it toward larger X.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Y = KungFuGame.FloorOffset - Animation.SpriteHeight -PixGame.PixelScale;
            Gravity = 0; // No Gravity

            DX = PixGame.PixelScale*3;

            Animation.PlaySequence("Walk");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Removed only when the whole sprite is left of the camera: with CameraX 1000 and
            // SpriteWidth 72, X must fall below 928.
            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public override void Draw()
        {
            base.Draw();
            fgImage.X = X;
            fgImage.Y = Y;
            // Copying the animation's current sub-rectangle makes the foreground show the same
            // frame as the body beneath it.
            fgImage.SrcRectangle = Animation.SpriteSubRectangle;
            fgImage.Draw();
        }
    }
    #region Room Items
    // RoomItems, Anything in Rooms
    public class Obstacle : PixEntity, IRoomObject
    {
        /// <summary>
        /// Neighbour links required by IRoomObject; the setters store any value, including null,
        /// without touching the other object's link.
        /// </summary>
        IRoomObject previousObject;
        IRoomObject nextObject;
        public IRoomObject PreviousObject
        {
            get
            {
                return previousObject;
            }
            set
            {
                previousObject = value;
            }
        }
        public IRoomObject NextObject
        {
            get
            {
                return nextObject;
            }
            set
            {
                nextObject = value;
            }
        }

        /// <summary>
        /// Both default to false; OxCart overrides BlocksHigh and the crate classes override
        /// BlocksLow to true.
        /// </summary>
        public virtual bool BlocksHigh { get { return false; } }
        public virtual bool BlocksLow { get { return false; } }

        /// <summary>
        /// No-op by default, for subclasses that need to know their room.
        /// </summary>
        public virtual void SetRoom(Room room) { }

        public Obstacle()
        {
        }
    }
    /// <summary>
    /// Same IRoomObject links and blocking defaults as Obstacle, repeated because both derive
    /// directly from PixEntity.
    /// </summary>
    public class AnimatedObstacle : PixEntity, IRoomObject
    {
        IRoomObject previousObject;
        IRoomObject nextObject;
        public IRoomObject PreviousObject
        {
            get
            {
                return previousObject;
            }
            set
            {
                previousObject = value;
            }
        }
        public IRoomObject NextObject
        {
            get
            {
                return nextObject;
            }
            set
            {
                nextObject = value;
            }
        }

        public virtual bool BlocksHigh { get { return false; } }
        public virtual bool BlocksLow { get { return false; } }

        public virtual void SetRoom(Room room) { }

        public AnimatedObstacle()
        {
        }
    }
    public class SlideBreakableObstacle : Obstacle
    {
        /// <summary>
        /// The private setter means only Initialize (false) and RemovedFromGame (true) change it.
        /// </summary>
        public bool Broken { get; private set;}
        public SlideBreakableObstacle(string imageName)
        {
            Image = PixGame.Instance.GetImage(imageName);
            SetCollisionGroup("SlideBreakableObstacle");
            // The mask comes from the item's own image and is also the particle source in Break.
            GenerateCollisionMaskFromImage();

        }
        public override void AddedToGame()
        {
            base.AddedToGame();
        }
        public override void Initialize()
        {
            base.Initialize();
            Broken = false;
        }
        /// <summary>
        /// Returns at once if the item was already removed; otherwise particles burst from the mask
        /// pixels, and the removal sets Broken through RemovedFromGame.
        /// </summary>
        public void Break()
        {
            if (Broken) return;
            KungFuGame.Instance.PixelParticlSystem.EmitFromMask("PixelBreak", X, Y, Depth, mask, PixGame.PixelScale, (int)width, (int)height);
            PixGame.Instance.PlaySound("Smash");
            PixGame.Instance.RemoveObject(this);
        }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Broken = true;
        }
    }

    /// <summary>
    /// Each dish subclass binds only an image name and its own pool; RemovedFromGame runs the base
    /// first, which marks it Broken, then returns the dish to that pool.
    /// </summary>
    public class Flowers : SlideBreakableObstacle
    {
        public static PixObjectPool<Flowers> Pool = new PixObjectPool<Flowers>(3);
        public Flowers() : base("Flowers") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
    public class Oranges : SlideBreakableObstacle
    {
        public static PixObjectPool<Oranges> Pool = new PixObjectPool<Oranges>(3);
        public Oranges() : base("Oranges") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class FishPlate:SlideBreakableObstacle
    {
        public static PixObjectPool<FishPlate> Pool = new PixObjectPool<FishPlate>(3);
        public FishPlate() : base("FishPlate") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
    public class RiceBowl : SlideBreakableObstacle
    {
        public static PixObjectPool<RiceBowl> Pool = new PixObjectPool<RiceBowl>(5);
        public RiceBowl() : base("RiceBowl") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
    public class TeaPot : SlideBreakableObstacle
    {
        public static PixObjectPool<TeaPot> Pool = new PixObjectPool<TeaPot>(3);
        public TeaPot() : base("TeaPot") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
    public class CutTuna : SlideBreakableObstacle
    {
        public static PixObjectPool<CutTuna> Pool = new PixObjectPool<CutTuna>(3);
        public CutTuna() : base("CutTuna") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
    public class Sake : SlideBreakableObstacle
    {
        public static PixObjectPool<Sake> Pool = new PixObjectPool<Sake>(3);
        public Sake() : base("Sake") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
    public class Wok : SlideBreakableObstacle
    {
        public static PixObjectPool<Wok> Pool = new PixObjectPool<Wok>(3);
        public Wok() : base("Wok") { }
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class Chandalier : PixEntity
    {
        /// <summary>
        /// Pool of four; tables obtain from it when they roll a chandelier.
        /// </summary>
        public static PixObjectPool<Chandalier> Pool = new PixObjectPool<Chandalier>(4);

        PixDrawable background;
        public Chandalier()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Chandalier"), 16 * PixGame.PixelScale, 17 * PixGame.PixelScale);
            Animation.AddSequence("Hang", new int[] { 0 });
            // Swing frames 0,1,2,2,2,1,1,0 linger at the far frame and end back on the resting
            // frame; nothing in this class plays Swing.
            Animation.AddSequence("Swing", new int[] { 0, 1, 2, 2, 2, 1, 1, 0 }, 12, false);
            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromAnimation();

            background = new PixDrawable
            {
                Image = PixGame.Instance.GetImage("ChandalierBG"),
                Depth = .65f
            };
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            background.SetScene(scene);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Hangs from the ceiling line; X is set by the table that spawns it.
            Y = KungFuGame.CeilingOffset;
            Animation.PlaySequence("Hang");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Removed once it has passed fully beyond the camera's left edge, independent of the
            // table that placed it.
            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        /// <summary>
        /// Background first, then the chandelier, so the backing is painted before the frame in
        /// this call.
        /// </summary>
        public override void Draw()
        {
            background.X = X;
            background.Y = Y;
            background.Draw();
            base.Draw();
        }
    }
    public class Table : Obstacle
    {
        PixDrawable background;

        /// <summary>
        /// Companions set up on each use in AddedToGame and kept so RemovedFromGame can take a
        /// standing item away with the table.
        /// </summary>
        SlideBreakableObstacle breakable=null;
        Chandalier chandalier=null;

        /// <summary>
        /// Shared by all tables; weighted 1 for true against 2 for false.
        /// </summary>
        static RandomBucket<bool> chandalierBucket = new RandomBucket<bool>(PixGameBase.Random).Add(true, 1).Add(false, 2);
        /// <summary>
        /// Subclasses turn this off in their constructors; it is read only in AddedToGame, after
        /// construction has finished.
        /// </summary>
        protected bool hasChandalier = true;


        public Table(): this(PixGame.Instance.GetImage("TableFG"), PixGame.Instance.GetImage("TableBG")) { }
       

        public Table(PixImage fgImage, PixImage bgImage)
        {
            Image = fgImage;
            background = new PixDrawable { Image = bgImage };
            background.Depth = .65f;
            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("TableMask"));
            // Bottom edge sits exactly on the floor line.
            Y = KungFuGame.FloorOffset - Image.Height ;
            Gravity = 0; // No Gravity
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        public override void AddedToGame()
        {
            base.AddedToGame();

            // Subclasses must override GetBreakable: the base returns null and the result is
            // dereferenced on the next line.
            breakable = GetBreakable();
            // The item rests on the tabletop, sunk one PixelScale into it; a Depth 0.01 higher
            // puts it just in front of the table.
            breakable.Y = Y - breakable.Image.Height + PixGame.PixelScale;
            breakable.Depth = Depth+.01f;
            // Horizontal offset is the random value scaled by the spare width, which keeps the
            // item inside the table's span when that value lies between 0 and 1.
            breakable.X = X + PixGameBase.Random.Next() * (Width - breakable.Width);
            PixGame.Instance.AddObject(breakable);

            // Cleared first so a reused table does not keep the previous use's chandelier.
            chandalier = null;
            if (hasChandalier && chandalierBucket.Choose())
            {
                chandalier = Chandalier.Pool.ObtainObject();
                // Placed 10 pixels, times PixelScale, past the table's right edge; once added, the
                // chandelier removes itself when it scrolls off.
                chandalier.X = X + Width + PixGame.PixelScale * 10;                
                PixGame.Instance.AddObject(chandalier);
            }
        }

        protected virtual SlideBreakableObstacle GetBreakable()
        {
            return null;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            
            // An item the player has broken is already out of the game, so only a standing one is
            // removed here.
            if (breakable != null && !breakable.Broken)
            {
                PixGame.Instance.RemoveObject(breakable);
            }
            // Hook for each subclass to return itself to its own typed pool; Table itself releases
            // nothing.
            ReleaseToPool();
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            background.SetScene(scene);
        }
        
        protected virtual void ReleaseToPool() { }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public override void Draw()
        {
            background.X = X;
            background.Y = Y;
            background.Draw();
            base.Draw();
        }
    }

    public class TableFlowers : Table
    {
        /// <summary>
        /// Flowers or Oranges with equal weight, chosen from WorldRandom; the cast works because
        /// both pools hold SlideBreakableObstacle items.
        /// </summary>
        static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom).Add(Flowers.Pool, 1).Add(Oranges.Pool, 1);

        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        public static PixObjectPool<TableFlowers> Pool = new PixObjectPool<TableFlowers>(4);

        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }

        public TableFlowers() : base() { }
    }
    public class TableFood : Table
    {
        /// <summary>
        /// Rice bowl, teapot or fish plate with equal weight.
        /// </summary>
        static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom).Add(RiceBowl.Pool, 1).Add(TeaPot.Pool, 1).Add(FishPlate.Pool, 1);
        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        public static PixObjectPool<TableFood> Pool = new PixObjectPool<TableFood>(4);

        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }

        public TableFood() : base() { }
    }

    public class TableFoodNoChandalier: Table
    {
        /// <summary>
        /// Same items as TableFood, but the cleared flag means AddedToGame never rolls for a
        /// chandelier.
        /// </summary>
        public TableFoodNoChandalier() : base() {
            hasChandalier = false;
        }
        static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom).Add(RiceBowl.Pool, 1).Add(TeaPot.Pool, 1).Add(FishPlate.Pool, 1);
        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        public static PixObjectPool<TableFoodNoChandalier> Pool = new PixObjectPool<TableFoodNoChandalier>(4);

        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }
    }
    public class TableKitchen : Table
    {
        /// <summary>
        /// Tuna, sake or wok with equal weight.
        /// </summary>
        static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom).Add(CutTuna.Pool, 1).Add(Sake.Pool, 1).Add(Wok.Pool, 1);
        protected override SlideBreakableObstacle GetBreakable()
        {
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }
        public static PixObjectPool<TableKitchen> Pool = new PixObjectPool<TableKitchen>(4);

        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }

        /// <summary>
        /// Dark table images, and never a chandelier.
        /// </summary>
        public TableKitchen()
            : base(PixGame.Instance.GetImage("TableDarkFG"), PixGame.Instance.GetImage("TableDarkBG")) {
            hasChandalier = false; }
    }

    // Table objects or Crates with more pngs
    public class OxCart : Obstacle
    {
        public static PixObjectPool<OxCart> Pool = new PixObjectPool<OxCart>(5);
        public OxCart()
        {
            Image = PixGame.Instance.GetImage("OxCart");
            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("OxCartMask"));
            // Rests one PixelScale lower than its height alone would place it.
            Y = KungFuGame.FloorOffset - Image.Height + PixGame.PixelScale;
            Gravity = 0; // No Gravity
        }
        /// <summary>
        /// Blocks high and, by the inherited default, not low.
        /// </summary>
        public override bool BlocksHigh { get { return true; } }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
    /// <summary>
    /// Unlike SlideBreakableObstacle, this Break keeps no Broken flag and emits "Pixel" rather than
    /// "PixelBreak" particles.
    /// </summary>
    public class HitBreakableObstacle : Obstacle
    {
        public HitBreakableObstacle()
        {
            SetCollisionGroup("Obstacle");
        }

        public void Break()
        {
            KungFuGame.Instance.PixelParticlSystem.EmitFromMask("Pixel", X, Y, Depth,mask, PixGame.PixelScale, (int)width, (int)height);
            PixGame.Instance.PlaySound("Smash");
            PixGame.Instance.RemoveObject(this);
        }
    }
    // Below: Breakable On Contact Objects
    public class LargeJarCracked : HitBreakableObstacle
    {
        public static PixObjectPool<LargeJarCracked> Pool = new PixObjectPool<LargeJarCracked>(3);
        public LargeJarCracked()
        {
            Image = PixGame.Instance.GetImage("LargeJarCracked");
            // The mask is built after Image is assigned, because the no-argument call works from
            // the current image.
            GenerateCollisionMaskFromImage();

            Y = KungFuGame.FloorOffset - Image.Height;
            Gravity = 0;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
    public class UnbreakableCrate : Obstacle
    {
        /// <summary>
        /// Even chance between the two crate looks. It is read in the UnbreakableCrates2 and
        /// UnbreakableCrates3 constructors, so each pooled object keeps the look chosen when it was first
        /// created.
        /// </summary>
        public static RandomBucket<bool> AltBucket = new RandomBucket<bool>(PixGameBase.Random).Add(false, 1).Add(true, 1);
        /// <summary>
        /// Twenty crates pooled.
        /// </summary>
        public static PixObjectPool<UnbreakableCrate> Pool = new PixObjectPool<UnbreakableCrate>(20);
        public override bool BlocksLow { get { return true; } }
        public UnbreakableCrate()
        {
            Image = PixGame.Instance.GetImage("UnbreakableCrate");
            SetCollisionGroup("Obstacle");

            GenerateCollisionMaskFromImage();

            Y = KungFuGame.FloorOffset - Image.Height;
            Gravity = 0; // No Gravity
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }

    public class UnbreakableCrates2 : Obstacle
    {
        public static PixObjectPool<UnbreakableCrates2> Pool = new PixObjectPool<UnbreakableCrates2>(20);

        public override bool BlocksLow { get { return true; } }
        public UnbreakableCrates2()
        {
            // True selects the "UnbreakableCrates2" image, false the Alt image.
            Image = UnbreakableCrate.AltBucket.Choose() ? PixGame.Instance.GetImage("UnbreakableCrates2") : PixGame.Instance.GetImage("UnbreakableCrates2Alt");
            SetCollisionGroup("Obstacle");

            GenerateCollisionMaskFromImage();
            // Y uses the height of whichever image was chosen, so each look rests on the floor
            // line.
            Y = KungFuGame.FloorOffset - Image.Height;
            Gravity = 0; // No Gravity
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
    #endregion
}
