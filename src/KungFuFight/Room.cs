using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// One stretch of the course, placed after the previous room. A room is active (spawning)
    /// while the camera's right edge is inside it, and current while the player is inside it.
    /// The static side keeps the course: the fixed story, or Infinite Fortress segments added
    /// ahead of the camera.
    /// </summary>
    public class Room
    {
        #region Fields

        protected int startX;
        protected int width;
        protected bool active;

        /// <summary>
        /// Set once the camera's right edge has left the room, so it is not activated again.
        /// </summary>
        bool passed;
        bool started;

        /// <summary>
        /// Front overlays live in the world, so they draw over the player.
        /// </summary>
        List<PixObject> fronts = new List<PixObject>();

        #endregion

        #region Properties

        public int StartX
        {
            get { return startX; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        int EndX
        {
            get { return startX + width; }
        }

        public PixImage BackdropImage { get; set; }
        public PixImage BackdropStartImage { get; set; }
        public PixImage BackdropStartFrontImage { get; set; }
        public PixImage BackdropEndImage { get; set; }
        public PixImage BackdropEndFrontImage { get; set; }

        /// <summary>
        /// Runs once per run, when the player enters the room.
        /// </summary>
        public RoomAction StartAction { get; set; }

        /// <summary>
        /// Only the latticed crate room has a ceiling the hero can climb hand over hand.
        /// </summary>
        public bool CeilingIsGrabbable
        {
            get { return this is CrateRoom; }
        }

        public float CeilingOffset
        {
            get { return KungFuGame.CeilingOffset; }
        }

        #endregion

        public Room()
        {
            width = DefaultRoomSize * Block;
        }

        public virtual void Initialize()
        {
            active = false;
            passed = false;
            started = false;
            // The world was cleared before a new run, so the overlays are only forgotten here.
            fronts.Clear();
        }

        public virtual void Update()
        {
        }

        void ShowFronts()
        {
            AddFront(BackdropStartFrontImage, startX);
            if (BackdropEndFrontImage != null)
                AddFront(BackdropEndFrontImage, EndX - BackdropEndFrontImage.Width);
        }

        void AddFront(PixImage image, int x)
        {
            if (image == null)
                return;
            RoomBackdrop front = new RoomBackdrop { Image = image, X = x, Y = 0, Depth = 0.05f };
            front.SrcRectangle = new Rectangle(0, 0, image.Width, image.Height);
            fronts.Add(front);
            PixGame.Instance.AddObject(front);
        }

        void HideFronts()
        {
            foreach (PixObject front in fronts)
                PixGame.Instance.RemoveObject(front);
            fronts.Clear();
        }

        /// <summary>
        /// The caps take their own width at each end and the body is tiled between them.
        /// </summary>
        void Draw()
        {
            int from = startX;
            int to = EndX;
            if (BackdropStartImage != null)
            {
                DrawBackdrop(BackdropStartImage, from, BackdropStartImage.Width, 0.94f);
                from += BackdropStartImage.Width;
            }
            if (BackdropEndImage != null)
            {
                to -= BackdropEndImage.Width;
                DrawBackdrop(BackdropEndImage, to, BackdropEndImage.Width, 0.94f);
            }
            if (BackdropImage != null)
                DrawBackdrop(BackdropImage, from, to - from, 0.95f);
        }

        #region Static course

        static List<Room> rooms = new List<Room>();
        static InfiniteRoomSetup infiniteSetup;
        static RoomBackdrop backdropDrawer;

        /// <summary>
        /// World X of every story checkpoint, ascending.
        /// </summary>
        static List<int> checkpoints = new List<int>();
        static int nextCheckpoint;
        static int nextFlag;
        static bool runStarted;

        static int portcullisX;

        /// <summary>
        /// Width of one block of backdrop, 96 art pixels; room sizes are counted in blocks.
        /// </summary>
        static int Block
        {
            get { return 96 * PixGame.PixelScale; }
        }

        public static bool IsInfinite { get; set; }
        public static int DefaultRoomSize { get; set; } = 13;
        public static Room CurrentRoom { get; private set; }
        public static float MidPointPosition { get; private set; }
        public static float LastTrialCheckpoint { get; private set; }

        /// <summary>
        /// Builds the course for the difficulty just set: the story, or an empty Infinite
        /// Fortress that grows as the camera advances.
        /// </summary>
        public static void InitalizeRooms()
        {
            rooms.Clear();
            checkpoints.Clear();
            MiniMap miniMap = KungFuGame.Instance.MiniMap;
            miniMap.ClearCheckpoints();
            if (!IsInfinite)
            {
                BuildStory();
                // Markers must be ascending; the midpoint sits between two checkpoints.
                bool midPointMarked = false;
                foreach (int x in checkpoints)
                {
                    if (!midPointMarked && x > MidPointPosition)
                    {
                        miniMap.AddCheckpoint((int)MidPointPosition);
                        midPointMarked = true;
                    }
                    miniMap.AddCheckpoint(x);
                }
            }
            ResetRooms();
        }

        /// <summary>
        /// Appends a room after the last one. Infinite Fortress reuses room instances, so a room
        /// already listed (long behind the camera) moves to its new place.
        /// </summary>
        public static void AddRoom(Room room)
        {
            rooms.Remove(room);
            room.startX = rooms.Count > 0 ? rooms[rooms.Count - 1].EndX : 0;
            rooms.Add(room);
            room.Initialize();
        }

        /// <summary>
        /// Per-run reset: the story's rooms spawn again from their start, Infinite Fortress
        /// starts over empty.
        /// </summary>
        public static void ResetRooms()
        {
            CurrentRoom = null;
            runStarted = false;
            if (IsInfinite)
            {
                rooms.Clear();
                infiniteSetup = new InfiniteRoomSetup();
            }
            else
            {
                foreach (Room room in rooms)
                    room.Initialize();
            }
        }

        public static void UpdateRooms()
        {
            KungFuGame game = KungFuGame.Instance;
            float left = game.CameraX;
            float right = left + game.ScreenWidth;
            float playerX = game.Player.X;

            if (IsInfinite)
            {
                // Keeps at least a screen of rooms beyond the right edge and forgets rooms left
                // behind, whose instances AddSegment will place again.
                while (rooms.Count == 0 || rooms[rooms.Count - 1].EndX < right + game.ScreenWidth)
                    infiniteSetup.AddSegment();
                while (rooms[0].EndX < left)
                {
                    rooms[0].HideFronts();
                    rooms.RemoveAt(0);
                }
            }

            for (int i = 0; i < rooms.Count; i++)
            {
                Room room = rooms[i];
                if (room.startX > right)
                    break;
                if (room.EndX <= left)
                {
                    room.active = false;
                    room.HideFronts();
                    continue;
                }
                if (!room.passed)
                {
                    if (right >= room.EndX)
                    {
                        room.active = false;
                        room.passed = true;
                    }
                    else if (!room.active)
                    {
                        room.active = true;
                        room.ShowFronts();
                    }
                }
                if (playerX >= room.startX && playerX < room.EndX)
                    CurrentRoom = room;
            }

            if (CurrentRoom != null && !CurrentRoom.started)
            {
                CurrentRoom.started = true;
                if (CurrentRoom.StartAction != null)
                    CurrentRoom.StartAction(CurrentRoom);
            }

            // A room update may end the run (the ending switches to "Credits"), so the list is
            // re-read on every step.
            for (int i = 0; i < rooms.Count && rooms[i].startX <= right; i++)
            {
                if (rooms[i].EndX > left)
                    rooms[i].Update();
            }

            if (!IsInfinite)
                UpdateCheckpoints(game, playerX, right);
        }

        public static void DrawRooms()
        {
            float left = PixGame.Instance.CameraX;
            float right = left + PixGame.Instance.ScreenWidth;
            foreach (Room room in rooms)
            {
                if (room.EndX > left && room.startX < right)
                    room.Draw();
            }
        }

        static void DrawBackdrop(PixImage image, int x, int length, float depth)
        {
            if (backdropDrawer == null)
            {
                backdropDrawer = new RoomBackdrop();
                backdropDrawer.SetScene(PixGame.Instance.Scene);
            }
            // The image is set first, since setting it resets the source rectangle.
            backdropDrawer.Image = image;
            backdropDrawer.SrcRectangle = new Rectangle(0, 0, length, image.Height);
            backdropDrawer.X = x;
            backdropDrawer.Y = 0;
            backdropDrawer.Depth = depth;
            backdropDrawer.Draw();
        }

        /// <summary>
        /// Flags appear as the camera reaches them; passing one keeps it as the checkpoint. A run
        /// started on a checkpoint does not pass that one again.
        /// </summary>
        static void UpdateCheckpoints(KungFuGame game, float playerX, float right)
        {
            if (!runStarted)
            {
                runStarted = true;
                nextCheckpoint = 0;
                while (nextCheckpoint < checkpoints.Count && checkpoints[nextCheckpoint] <= playerX)
                    nextCheckpoint++;
                nextFlag = 0;
                while (nextFlag < checkpoints.Count && checkpoints[nextFlag] < playerX - KungFuGame.PlayerScreenOffset)
                    nextFlag++;
            }

            while (nextFlag < checkpoints.Count && right >= checkpoints[nextFlag])
            {
                Flag flag = Flag.Pool.ObtainObject();
                flag.X = checkpoints[nextFlag];
                flag.Y = KungFuGame.FloorOffset - PixGame.PixelScale * 30;
                flag.Depth = 0.7f;
                flag.Animation.PlaySequence("Wave");
                game.AddObject(flag);
                nextFlag++;
            }

            while (nextCheckpoint < checkpoints.Count && playerX > checkpoints[nextCheckpoint])
            {
                game.CheckPoint(checkpoints[nextCheckpoint], false);
                game.PlaySound("Checkpoint");
                nextCheckpoint++;
            }
        }

        #endregion

        #region Story course

        /// <summary>
        /// The village, segments as InfiniteRoomSetup makes them, the first fight with the
        /// Warlord, the portcullis, the keep and garden, more segments, then the chase.
        /// Segment lengths are fixed, so saved checkpoints stay valid between sessions.
        /// </summary>
        static void BuildStory()
        {
            int b = Block;
            PixGame game = PixGame.Instance;
            PixImage courtyard = game.GetImage("BackdropCourtyard");
            PixImage interior = game.GetImage("Backdrop");
            PixImage interiorEnd = game.GetImage("BackdropInteriorEnd");
            PixImage interiorStart = game.GetImage("BackdropInteriorStart");

            // The title sequence plays at the start of the village.
            AddRoom(new StandardRoom
            {
                BackdropImage = game.GetImage("BackdropOutside"),
                BackdropEndImage = interiorStart,
                Width = b * 12,
                SpawnCollections = new List<SpawnCollection> { new TreeOnlyCollection() },
                FixedEntities = new List<FixedRoomEntity>
                {
                    Fixed(StoneLantern.Pool, b * 2, 0), Fixed(OxCart.Pool, b * 5, 0),
                    Fixed(StoneLantern.Pool, b * 8, 0), Fixed(OxCart.Pool, b * 10, 0),
                },
            });
            for (int i = 0; i < 2; i++)
                AddSegmentPair(new InfiniteRoomSetup());
            AddSegment(new InfiniteRoomSetup(), 2 * DefaultRoomSize);

            // Retrying, or continuing a trial game, starts right before the first fight.
            LastTrialCheckpoint = AddCheckpoint();
            // The chase's own start (throws reset, health bar) opens the first fight as well; the
            // Warlord joins first. Charge, tree, win and credits are his own.
            EndGameRoom endRoom = new EndGameRoom();
            RoomAction chase = endRoom.StartAction;
            endRoom.StartAction = (Room room) => {
                Villain.Instance.StartChase(PixGame.PixelScale * 150);
                chase(room);
            };
            AddRoom(new StandardRoom
            {
                BackdropImage = courtyard,
                BackdropStartImage = interiorEnd,
                Width = b * 20,
                StartAction = endRoom.StartAction,
                SpawnCollections = new List<SpawnCollection> { new TreeOnlyCollection() },
                // Three barrels can hit him at most, so his health stays above the charge.
                FixedEntities = new List<FixedRoomEntity>
                {
                    Fixed(BarrelPile.Pool, b * 4, 0), Fixed(BarrelPile.Pool, b * 9, 0), Fixed(BarrelPile.Pool, b * 14, 0),
                },
            });
            AddRoom(new StandardRoom
            {
                BackdropImage = courtyard,
                BackdropEndImage = interiorStart,
                Width = b * 6,
                StartAction = Flee,
            });
            portcullisX = rooms[rooms.Count - 1].EndX - b / 2;
            // The hero slides a block past the gate before the midpoint is kept, so a run started
            // there does not trigger the gate again.
            MidPointPosition = portcullisX + b;

            // The keep: the rain stops indoors.
            AddRoom(new StandardRoom
            {
                BackdropImage = interior,
                StartAction = (Room room) => {
                    if (KungFuGame.Instance.Rain.Running)
                        KungFuGame.Instance.StopRain();
                },
                SpawnCollections = new List<SpawnCollection>
                {
                    new MediumSpacedCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                        .Add(TableFlowers.Pool, 3)
                        .Add(LargeJarCracked.Pool, 1)
                        .AddMediumEnemy()
                    },
                },
                FixedEntities = Torches(),
            });
            AddRoom(new StandardRoom
            {
                BackdropImage = interior,
                SpawnCollections = new List<SpawnCollection> { new SpikeSpawnCollection() },
                FixedEntities = Torches(),
            });

            AddCheckpoint();
            AddRoom(new StandardRoom { BackdropImage = courtyard, BackdropStartImage = interiorEnd, Width = b });
            AddRoom(new StandardRoom
            {
                BackdropImage = game.GetImage("BackdropGardenMid"),
                BackdropStartImage = game.GetImage("BackdropGardenStart"),
                BackdropEndImage = game.GetImage("BackdropGardenEnd"),
                SpawnCollections = new List<SpawnCollection>
                {
                    new GardenDecorationCollection(),
                    new InfrequentCollection
                    {
                        SpawnPools = new RoomPoolBucket()
                        .Add(OxCart.Pool, 1)
                        .AddMediumEnemy()
                    },
                },
                FixedEntities = new List<FixedRoomEntity>
                {
                    Fixed(GardenGate.Pool, b / 4, 0), Fixed(StoneLantern.Pool, b * 3, 0),
                    Fixed(GardenPagoda.Pool, b * 6, 0), Fixed(StoneLantern.Pool, b * 9, 0),
                },
            });
            AddRoom(new StandardRoom { BackdropImage = courtyard, BackdropEndImage = interiorStart, Width = b });

            for (int i = 0; i < 2; i++)
                AddSegmentPair(new InfiniteRoomSetup());
            AddSegment(new InfiniteRoomSetup(), 2 * DefaultRoomSize);

            AddCheckpoint();
            AddRoom(endRoom);
        }

        /// <summary>
        /// An interior segment, a checkpoint, then a courtyard segment.
        /// </summary>
        static void AddSegmentPair(InfiniteRoomSetup setup)
        {
            AddSegment(setup, 2 * DefaultRoomSize);
            AddCheckpoint();
            AddSegment(setup, DefaultRoomSize);
        }

        /// <summary>
        /// Adds the setup's next segment, then shares middleBlocks among the rooms between its
        /// entrance and exit: an interior gets one or two rooms, and either way the same length.
        /// </summary>
        static void AddSegment(InfiniteRoomSetup setup, int middleBlocks)
        {
            int first = rooms.Count;
            setup.AddSegment();
            int last = rooms.Count - 1;
            int middleRooms = last - first - 1;
            for (int i = first + 1; i < last; i++)
                rooms[i].width = middleBlocks * Block / middleRooms;
            for (int i = first + 1; i <= last; i++)
                rooms[i].startX = rooms[i - 1].EndX;
        }

        static int AddCheckpoint()
        {
            int x = rooms[rooms.Count - 1].EndX + Block / 2;
            checkpoints.Add(x);
            return x;
        }

        static FixedRoomEntity Fixed(IPixObjectPool pool, int xOffset, float depth)
        {
            return new FixedRoomEntity { Pool = pool, XOffset = xOffset, Depth = depth };
        }

        /// <summary>
        /// A wall torch centred in every other block of a default-size room.
        /// </summary>
        static List<FixedRoomEntity> Torches()
        {
            List<FixedRoomEntity> torches = new List<FixedRoomEntity>();
            for (int i = 0; i < DefaultRoomSize; i += 2)
                torches.Add(Fixed(Torch.Pool, i * Block + (Block - PixGame.PixelScale * 9) / 2, 0.75f));
            return torches;
        }

        /// <summary>
        /// After the first fight the Warlord runs for the keep; the gate he drops behind him is
        /// put up ahead of him now.
        /// </summary>
        static void Flee(Room room)
        {
            KungFuGame game = KungFuGame.Instance;
            game.HealthBar.Visible = false;
            game.UserInterface.NeedLayoutUpdate = true;
            Portcullis.Instance.X = portcullisX;
            game.AddObject(Portcullis.Instance);
            Villain.Instance.EscapeThroughPortcullis();
        }

        #endregion
    }
}
