/*
 * Builds every room object once, then hands them out in segments that alternate between interior
 * and courtyard. The constructor fills two weighted RandomBucket<Room> pools and creates fixed
 * start and end rooms for each kind. AddSegment passes one segment's rooms to Room.AddRoom in
 * order, then flips the interior flag. An interior segment is a start room, interiorSizeBase plus
 * PixGame.Random.Next(interiorSizeDelta) picks from its bucket, and an end room. A courtyard
 * segment is always start, one pick, end. The same Room instances are reused across segments, and
 * StandardRoom, CrateRoom and EndGameRoom reset their per-run state in Initialize.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
	/// <summary>
	/// This class determines (as the name implies,) which rooms are returned
	/// by the Room class in what order. Kung Fu does not actually keep track of
	/// nodes or connections between rooms at all, thus I've estabilshed the convention
	/// of alternating between "courtyard" and "interior" rooms. If you start shifting
	/// conventions, you'll need to make main story changes in the Villain class (to make
	/// the Villain move back into the castle).
	/// </summary>
	public class InfiniteRoomSetup
	{
		#region Fields

		/// <summary>
		/// 'interior' or 'court' game segments.
		/// </summary>
		private const int interiorSizeBase = 1;
		/// <summary>
		/// Together with interiorSizeBase, this sets the number of middle rooms in an interior
		/// segment, computed in AddSegment as 1 + PixGame.Random.Next(2).
		/// </summary>
		private const int interiorSizeDelta = 2;

		/// <summary>
		/// Starts true, so the first AddSegment call builds an interior segment; it is inverted at
		/// the end of every call.
		/// </summary>
		private bool interior = true;

		/// <summary>
		/// Added at the head of every interior segment, as the same instance each time.
		/// </summary>
		private Room interiorStart;
		private Room interiorEnd;
		/// <summary>
		/// Middle rooms of an interior segment, drawn by weight; every room here is added with
		/// weight 1.
		/// </summary>
		private RandomBucket<Room> interiorBucket;

		/// <summary>
		/// Bracket each courtyard segment; their Width of PixelScale*96 is half that of the
		/// interior start and end rooms.
		/// </summary>
		private Room courtyardStart;
		private Room courtyardEnd;
		private RandomBucket<Room> courtyardBucket;

		#region Test
		private Room testRoom;
		#endregion

		#endregion

		/// <summary>
		/// Construct a new instance of this class.  This thing must be change to change the
		/// course of the game.  The UI client (so to speak) is room-order agnostic, so that
		/// the last room or two can return what you want to signal completion of the game.
		/// </summary>
		public InfiniteRoomSetup()
		{
			#region Test
			testRoom = new StandardRoom
			{
				BackdropImage = PixGame.Instance.GetImage("BackdropOutside"),
				SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
				{
					new CloselySpacedCollection
					{
						SpawnPools = new RoomPoolBucket()
						.Add(LargeJarCracked.Pool, 1)
					},
				},
			};
			#endregion

			#region Interior hardcodes

			// Width is fixed here, while the bucket rooms below set no Width.
			interiorStart = new StandardRoom
			{
				BackdropImage = PixGame.Instance.GetImage("Backdrop"),
				Width = PixGame.PixelScale * 96 * 2,
			};
			interiorEnd = new StandardRoom
			{
				BackdropImage = PixGame.Instance.GetImage("Backdrop"),
				Width = PixGame.PixelScale * 96 * 2,
			};

			interiorBucket = new RandomBucket<Room>(PixGame.Random);

			#region Standard interior rooms

			interiorBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("Backdrop"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new CenterSpacedSpawnCollection("WallHanging")
						{
							// The BoolBucket passed as SpawnBucket is built on the shared
							// PixGame.Random, the same source the room buckets draw from.
							PoolBucket = new RoomPoolBucket()
							.Add(WallHanging.Pool, 1),
							YOffset = PixGame.PixelScale * 39,
							SpawnBucket = new BoolBucket(PixGame.Random),
						},
						new MediumSpacedCollection
						{
							SpawnPools = new RoomPoolBucket()
							.AddEasyEnemy()
							.Add(BreakableCrate.Pool, 1)
							.Add(UnbreakableCrate.Pool, 1)
						},
					},
				},
				1
			);

			interiorBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropKitchen"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new SpacedSpawnCollection
						{
							// This kitchen room and the next differ only in the chef enemy pool:
							// EnemyChefSake here, EnemyChefCleaver there. Each is its own weight-1
							// entry in the bucket.
							PoolBucket = new RoomPoolBucket()
							.Add(KitchenShelf.Pool, 1),
							StartX = PixGame.PixelScale * 30,
							SpawnInterval = PixGame.PixelScale * 96,
							YOffset = PixGame.PixelScale * 40,
							DeltaY = PixGame.PixelScale * 5,
							SpawnBucket = new BoolBucket(PixGame.Random),
						},
						new MediumSpacedCollection
						{
							SpawnPools = new RoomPoolBucket()
							.Add(TableKitchen.Pool, 2)
							.Add(HangingTuna.Pool, 1)
							.Add(EnemyChefSake.Pool, 1)
						},
					},
				},
				1
			);

			interiorBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropKitchen"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new SpacedSpawnCollection
						{
							PoolBucket = new RoomPoolBucket()
							.Add(KitchenShelf.Pool, 1),
							StartX = PixGame.PixelScale * 30,
							SpawnInterval = PixGame.PixelScale * 96,
							YOffset = PixGame.PixelScale * 40,
							DeltaY = PixGame.PixelScale * 5,
							SpawnBucket = new BoolBucket(PixGame.Random),
						},
						new MediumSpacedCollection
						{
							SpawnPools = new RoomPoolBucket()
							.Add(TableKitchen.Pool, 2)
							.Add(HangingTuna.Pool, 1)
							.Add(EnemyChefCleaver.Pool, 1)
						},
					},
				},
				1
			);

			interiorBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropPink"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new MediumSpacedCollection
						{
							// Pool weights are relative within one RoomPoolBucket. Here cracked
							// jars and tables each weigh 2 against 1 for breakable crates,
							// alongside whatever AddHardEnemy adds.
							SpawnPools = new RoomPoolBucket()
							.AddHardEnemy()
							.Add(LargeJarCracked.Pool, 2)
							.Add(BreakableCrate.Pool, 1)
							.Add(TableFoodNoChandalier.Pool, 2)
						},
					},
				},
				1
			);

			interiorBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropBlue"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new CenterSpacedSpawnCollection("LanternRed")
						{
							PoolBucket = new RoomPoolBucket()
							.Add(LanternRed.Pool, 1),
							YOffset = PixGame.PixelScale * 35
						},
						new MediumSpacedCollection
						{
							SpawnPools = new RoomPoolBucket()
							.AddEasyEnemy()
							.Add(EnemyPolearm.Pool, 3)
							.Add(TableFoodNoChandalier.Pool, 2)
							.Add(UnbreakableCrate.Pool, 1)
							.Add(BreakableCrate.Pool, 1)
						},
					},
				},
				1
			);

			// CrateRoom sets no SpawnCollections; its crates come from its own Update, which
			// places crate stacks of height 0 to 3 ahead of the camera.
			interiorBucket.Add
			(
				new CrateRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropLatticed"),
				},
				1
			);

			interiorBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("Backdrop"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new CloselySpacedCollection
						{
							// Among the pools listed here, TableFood at weight 4 outweighs
							// EnemyPolearm at 3 and each crate at 1.
							SpawnPools = new RoomPoolBucket()
							.AddHardEnemy()
							.Add(EnemyPolearm.Pool, 3)
							.Add(TableFood.Pool, 4)
							.Add(UnbreakableCrate.Pool, 1)
							.Add(BreakableCrate.Pool, 1)
						},
					},
				},
				1
			);

			interiorBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropBlue"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new MediumSpacedCollection
						{
							// EnemySumo carries 4 of the 9 weight units listed here.
							SpawnPools = new RoomPoolBucket()
							.Add(EnemySumo.Pool, 4)
							.Add(TableFood.Pool, 3)
							.Add(UnbreakableCrate.Pool, 1)
							.Add(BreakableCrate.Pool, 1)
						},
					},
				},
				1
			);

			#endregion

			#endregion

			#region Courtyard hardcodes

			// Its start image is the interior end artwork, and courtyardEnd below uses the
			// interior start artwork as its end image, so each courtyard segment is framed by
			// interior art. StandardRoom.Initialize also moves StartSpawn past this image's width.
			courtyardStart = new StandardRoom
			{
				BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
				BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
				Width = PixGame.PixelScale * 96,
			};
			courtyardEnd = new StandardRoom
			{
				BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
				BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
				Width = PixGame.PixelScale * 96,
			};

			courtyardBucket = new RandomBucket<Room>(PixGame.Random);

			#region Courtyard rooms

			courtyardBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new TreeCloudCollection(),
						new InfrequentCollection
						{
							SpawnPools = new RoomPoolBucket()
							.Add(OxCart.Pool, 2)
							.AddEasyEnemy()
						},
					},
				},
				1
			);
			courtyardBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new TreeCloudCollection(),
						new InfrequentCollection
						{
							SpawnPools = new RoomPoolBucket()
							.Add(OxCart.Pool, 2)
							.AddMediumEnemy()
						},
					},
				},
				1
			);
			courtyardBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new TreeCloudCollection(),
						new InfrequentCollection
						{
							SpawnPools = new RoomPoolBucket()
							.Add(OxCart.Pool, 2)
							.AddHardEnemy()
						},
					},
				},
				1
			);
			courtyardBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new TreeCloudCollection(),
						new InfrequentCollection
						{
							SpawnPools = new RoomPoolBucket()
							.Add(OxCart.Pool, 2)
							.AddSuperHardEnemy()
						},
					},
				},
				1
			);
			// The garden room carries its own start and end images, which StandardRoom.Initialize
			// uses to set StartSpawn and EndSpawn inward from the room's edges.
			courtyardBucket.Add
			(
				new StandardRoom
				{
					BackdropImage = PixGame.Instance.GetImage("BackdropGardenMid"),
					BackdropStartImage = PixGame.Instance.GetImage("BackdropGardenStart"),
					BackdropEndImage = PixGame.Instance.GetImage("BackdropGardenEnd"),
					SpawnCollections = new System.Collections.Generic.List<SpawnCollection>
					{
						new GardenDecorationCollection(),
						new MediumSpacedCollection
						{
							SpawnPools = new RoomPoolBucket()
							.Add(OxCart.Pool, 1)
							.AddHardEnemy()
						},
					},
				},
				1
			);

			#endregion

			#endregion
		}

		/// <summary>
		/// Use this, store the results and add the result to the game in whatever way you want.
		/// Adding rooms kills other rooms, etc. In this case we're adding either an interior or
		/// a courtyard segment, alternating on each call.
		/// </summary>
		public void AddSegment()
		{
			if( interior )
			{
				// Chosen before any room is added. For example, if Next(2) yields 1, the segment
				// holds the start room, two picks and the end room.
				int numInteriorRooms = interiorSizeBase + PixGame.Random.Next(interiorSizeDelta);
				Room.AddRoom(interiorStart);
				// Reset the list if we're running out
				if( interiorBucket.ChooseCount() < numInteriorRooms )
				{
					// The check runs once, before any pick of this segment, comparing ChooseCount
					// with the full number of picks needed.
					interiorBucket.Reset();
				}
				for( int i = 0; i < numInteriorRooms; i++ )
				{
					// Each pick is a shared Room instance that may already have appeared in an
					// earlier segment.
					Room chosenRoom = interiorBucket.Choose();
					Room.AddRoom(chosenRoom);
				}
				Room.AddRoom(interiorEnd);
			}
			else
			{
				Room.AddRoom(courtyardStart);
				// A courtyard segment always holds exactly one middle room, and courtyardBucket is
				// never reset here.
				Room.AddRoom(courtyardBucket.Choose());
				Room.AddRoom(courtyardEnd);
			}

			// Flipped after either branch, so calls alternate interior, courtyard, interior
			// regardless of segment sizes.
			interior = !interior;
		}
	}
}
