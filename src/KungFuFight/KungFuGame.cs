/*
 * Sets up and runs a side-scrolling fighting game on the pixel engine. The constructor picks a
 * pixel scale from the screen height. LoadContent then loads fonts, image manifests, trophies,
 * sounds and input mappings, builds every UI panel under one root dock, registers the named game
 * states and enters "BrarafenLogo". A run flows from ResetGame (player and checkpoint placement)
 * to StartGame (gameplay UI and music); Update then drives the camera, the delayed end of a run,
 * distance stats and rooms. DoEndGame hands off through an Update countdown to the reset screen or
 * to EndGame, which chains StopGame, ResetGame and StartGame. Trophy flags live in the trophies
 * dictionary and are mirrored as name lists in saveData, which must be read by ReadSaveData before
 * most gameplay methods touch it.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using PixelEngine;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Microsoft.Xna.Framework.Audio;

namespace KungFuFight {
	public class KungFuGame : PixGame {
		public const bool DebugMode = false;
		public const bool ShowGameUI = true;
        public const float DefaultBloomSaturation = 1.25f;
        public const float DefaultBaseSaturation = 1.0f;
        public const float DefaultBloomThreshold = 0.9f;
        public const float DefaultBloomBlur = 3.0f;

        /// <summary>
        /// Layout values in screen pixels, computed in the constructor as unscaled art pixels times
        /// PixelScale; they stay 0 until a KungFuGame is constructed.
        /// </summary>
        public static int FloorOffset = 0;
        public static int CeilingOffset = 0;
        public static int PlayerScreenOffset = 0;
        public static int OutlineBoxWidth = 0;
        public static int OutlineBoxHeight = 0;

        /// <summary>
        /// Set from the constructor argument; LoadContent reads it to add on-screen Jump, Slide and
        /// Attack buttons and to shift the camera for them.
        /// </summary>
        public static bool UseTouchControls = false;
        /// <summary>
        /// Vertical camera position that centres the 96-art-pixel-tall play area, computed in
        /// LoadContent. For a 544-pixel screen at scale 4 it is -((544 - 384) / 2) = -80; Update
        /// and ResetGame pin CameraY to it.
        /// </summary>
        public static int BaseCameraY = 0;
		/// <summary>
		/// Replaced by a fresh generator on each ResetGame; the CheckPointPosition setter records
		/// its seed.
		/// </summary>
		public static PixRandom WorldRandom = new PixRandom ();

        /// <summary>
        /// Casts the engine's singleton, so it is null if the running game is not a KungFuGame.
        /// </summary>
        public static new KungFuGame Instance {
			get { return PixGame.Instance as KungFuGame; }
		}

		Player player;
		/// <summary>
		/// doEndGame and endGameSeconds are set by DoEndGame and counted down in Update, which then
		/// shows the reset screen or restarts; fadeSeconds is the music fade countdown, and
		/// background music stops when it reaches zero.
		/// </summary>
		bool doEndGame = false;
		float fadeSeconds = 0;
		float endGameSeconds = 0;

		PixelParticleSystem pixelParticlSystem;
		PixParticleSystem dustParticleSystem;
		PixBackdrop skyBackdrop;
		
		/// <summary>
		/// Chosen in DoEndGame and read when the end-of-run countdown expires, to choose between
		/// ResetUI and an immediate restart.
		/// </summary>
		bool showResetUI = false;
		ScreenFade screenFade;
		
		/// <summary>
		/// Checkpoint X in screen units. Save data stores it divided by PixelScale so it is scale
		/// independent: 4000 at scale 4 is saved as 1000 and restored as 2000 on a scale-2 screen.
		/// </summary>
		float checkPointPosition = 0;
		/// <summary>
		/// WorldRandom's seed captured at the moment a checkpoint was set.
		/// </summary>
		uint checkPointSeed;
		EDifficultyMode difficultyMode = EDifficultyMode.Normal;
		
		/// <summary>
		/// Largest distance, in art pixels, reached while in the "InGame" state.
		/// </summary>
		int maxPenetration = 0;
		StatsAccumulator stats = new StatsAccumulator();
		
		/// <summary>
		/// Keyed by internal trophy name; these keys are what saveData's UnlockedTrophies and
		/// AwardedTrophies lists hold.
		/// </summary>
		Dictionary<string, Trophy> trophies = new Dictionary<string, Trophy>();
		/// <summary>
		/// Raised by each ShowPopup(UIElement) and lowered by each ClosePopup, so it counts popups
		/// currently open.
		/// </summary>
		int numPopups = 0;

		Dock mainDock;
		ResetUI resetUI;
		StatsDisplay statsDisplay;
		PauseDisplay pauseDisplay;
		PurchaseUpsellDisplay purchaseDisplay;
		Dock gameUIDock;
		MiniMap miniMap;
		HealthBar healthBar;
		
		VerticalStack inputButtonStack;
		UIElement bottomLetterBox;
		
		MainMenu mainMenu;
		ModeMenu modeMenu;
		DifficultyMenu difficultyMenu;
		StartPointSelectMenu startPointSelectMenu;
		LeaderboardMenu leaderboardMenu;
		
		TrophyDisplay trophyDisplay;
		TrophyInGameDisplay trophyInGameDisplay;
		
		OptionsMenu optionsMenu;
		
		PressStartUI pressStartUI;
		HowToPlayUI howToPlayUI;
		AboutDialog aboutDialog;

		NinePatch outlineBox;
		DialogButton backButton;

		string lastRestorableState;
		/// <summary>
		/// Distance in tens of art pixels at the previous InGame update, used to compute the
		/// per-frame stats change.
		/// </summary>
		float lastPosition;

		StringBuilder statsSB = new StringBuilder ();

		public Player Player {
			get { return player; }
		}
		
		public bool CameraFollowsPlayer {
			get { return cameraFollowsPlayer; }
			set { cameraFollowsPlayer = value; }
		}
		/// <summary>
		/// While true, Update moves the camera to the player every frame; StartGame turns it on.
		/// </summary>
		bool cameraFollowsPlayer = false;

		public PixelParticleSystem PixelParticlSystem {
			get { return pixelParticlSystem; }
		}

		public PixParticleSystem DustParticleSystem {
			get { return dustParticleSystem; }
		}
		
		public EDifficultyMode DifficultyMode {
			get { return difficultyMode; }
		}

		public GamerDisplay GamerDisplay {
			get { return gamerDisplay; }
		}

		public NinePatch OutlineBox {
			get { return outlineBox; }
		}
		
		public StatsAccumulator Stats {
			get { return stats; }
		}
		
		public SaveData SaveData {
			get { return saveData; }
		}
		SaveData saveData = null;

		public MiniMap MiniMap {
			get { return miniMap; }
		}
		
		public HealthBar HealthBar {
			get { return healthBar; }
		}

		public float CheckPointPosition {
			get { return checkPointPosition; }
			// Besides storing the position, the setter snapshots WorldRandom's seed and writes the
			// unscaled position into the save slot for the current difficulty. It needs SaveData
			// to exist, so it must not run before ReadSaveData.
			set {
				checkPointPosition = value;
				checkPointSeed = WorldRandom.GetSeed ();
				Instance.SaveData.CheckPointPosition [(int)difficultyMode] = value / PixelScale;
			}
		}

		public string LastRestorableState {
			get { return lastRestorableState; }
			set { lastRestorableState = value; }
		}

		public PixelEngine.VerticalStack InputButtonStack {
			get { return inputButtonStack; }
		}

		public PixelEngine.UIElement BottomLetterBox {
			get { return bottomLetterBox; }
		}

		public bool StartAtSavedCheckpoint {
			get { return startAtSavedCheckpoint; }
			set { startAtSavedCheckpoint = value; }
		}
		/// <summary>
		/// Read by ResetGame when no in-session checkpoint is used; when true, the run starts from
		/// the saved checkpoint of the current difficulty.
		/// </summary>
		bool startAtSavedCheckpoint = false;

		public PixBackdrop SkyBackdrop {
			get { return skyBackdrop; }
		}

		public Rain Rain {
			get { return rain; }
		}

		public MainMenu MainMenu {
			get { return mainMenu; }
		}

		public OptionsMenu OptionsMenu {
			get { return optionsMenu; }
		}

		public AboutDialog AboutDialog {
			get { return aboutDialog; }
		}

		public LeaderboardDisplay LeaderboardDisplay {
			get;
			private set;
		}

		public Dictionary<string, Trophy> Trophies {
			get { return trophies; }
		}
		
		public int NumPopups {
			get { return numPopups; }
		}
		
		/// <summary>
		/// Quips already spoken by this game instance, so Quip plays each text at most once.
		/// </summary>
		Dictionary<string, bool> quipDict = new Dictionary<string, bool>();

		public bool HadSaveData {
			get { return hadSaveData; }
		}
		/// <summary>
		/// True only when ReadSaveData found and loaded an existing save file.
		/// </summary>
		bool hadSaveData = false;

		public bool AdsEnabled {
			get { return adsEnabled; }
			set { adsEnabled = value; }
		}
		bool adsEnabled = true;

		/// <summary>
		/// Picks the pixel scale from the screen height: below 384 gives 2, below 640 gives 4,
		/// otherwise 5. For example, 272 gives 2, 544 gives 4 and 720 gives 5. The layout offsets
		/// below are then derived from that scale.
		/// </summary>
		public KungFuGame(int width, int height, bool useTouchControls, bool supportsTouch) : base (width, height) {
			UseTouchControls = useTouchControls;
			SupportsTouch = supportsTouch;

			if (ScreenHeight < 384) {
				PixelScale = 2;
			} else if (ScreenHeight < 640) {
				PixelScale = 4;
			} else {
				PixelScale = 5;
			}
			
			// The outline box takes 95% of the width and 70% of the height, truncated; a 960x544
			// screen gives 912x380.
			OutlineBoxWidth = (int)(ScreenWidth * 0.95f);
			OutlineBoxHeight = (int)(ScreenHeight * 0.7f);

			// Art-pixel offsets turned into screen pixels; at scale 4 FloorOffset is 82 * 4 = 328.
			FloorOffset = 82 * PixelScale;
			CeilingOffset = 33 * PixelScale;
			PlayerScreenOffset = 25 * PixelScale;
		}

		public override void Initialize () {
			base.Initialize ();
			// Set after base.Initialize, so this value is the one in place once base
			// initialisation has run.
			MasterVolume = 0.7f;
		}

		/// <summary>
		/// Caches fonts by pixel size, so two font names that compute the same size share one
		/// PixFont.
		/// </summary>
		Dictionary<int, PixFont> loadedFonts = new Dictionary<int, PixFont> ();

		/// <summary>
		/// The font size is floor(PixelScale * multiplier): scale 5 with 0.5 gives 2, and scale 4
		/// with 0.75 gives 3. A cached size is registered under the new name unchanged. A new size
		/// loads "Fonts\Retroville-&lt;size&gt;", tightens its spacing to -size and halves its line
		/// spacing. These adjustments therefore happen once per size. At scale 2, "Small" and
		/// "Medium" both get size 1 and share one font.
		/// </summary>
		int AddScaledFont (string name, float sizeMultiplier) {
			int fontSize = (int)System.Math.Floor (PixelScale * sizeMultiplier);

			if (loadedFonts.ContainsKey (fontSize)) {
				AddFont (name, loadedFonts [fontSize]);
				return fontSize;
			}

			PixFont font = AddFont (name, "Fonts\\Retroville-" + fontSize);
			
			font.Spacing = -fontSize;
			font.LineSpacing *= 0.5f;

			loadedFonts [fontSize] = font;

			return fontSize;
		}

		public override void LoadContent () {
			base.LoadContent ();
			
			// The persistent key store is loaded first, since GamePurchased later reads and writes
			// keys in it.
			PixSaveState.Load ();

			RequireReadableImages = true;

			int fontSize = AddScaledFont ("Small", 0.5f);

			// Collidable text uses the small font at factor 1.5 with a height of fontSize *
			// PixelScale * 1.5; at scale 4 that is 2 * 4 * 1.5 = 12.
			PixCollidableText.SetFont (PixGame.Instance.GetFont ("Small"), 1.5f, (int)(fontSize * PixelScale * 1.5f));
			
			DefaultFont = GetFont ("Small");
			
			AddScaledFont ("Medium", 0.75f);
			
			// Three manifests are loaded in order, each with its own RequireReadableImages
			// setting: the scale-independent set as readable, then the scale-specific folder as
			// not readable, then that folder's Readable subfolder as readable.
			DefaultImagePath = "Textures\\Invariant";
			ImageManifest manifest = DeserializeXml (Path.Combine (DefaultImagePath, "ImageManifest.xml"), typeof (ImageManifest)) as ImageManifest;
			
			LoadImageManifest (manifest);
			
			// The constructor only produces scales 2, 4 and 5, so one of these cases always picks
			// the scale-specific folder.
			switch (PixelScale) {
				case 2:
					DefaultImagePath = "Textures\\Small";
					break;
				case 4:
					DefaultImagePath = "Textures\\Medium";
					break;
				case 5:
					DefaultImagePath = "Textures\\Large";
					break;
			}
			
			DefaultFontPath = "Fonts";
			DefaultSoundPath = "Audio";
			DefaultMusicPath = "Music";
			
			RequireReadableImages = false;
			
			manifest = DeserializeXml (Path.Combine (DefaultImagePath, "ImageManifest.xml"), typeof (ImageManifest)) as ImageManifest;
			LoadImageManifest (manifest);
			
			DefaultImagePath = Path.Combine (DefaultImagePath, "Readable");
			RequireReadableImages = true;
			
			manifest = DeserializeXml (Path.Combine (DefaultImagePath, "ImageManifest.xml"), typeof (ImageManifest)) as ImageManifest;
			LoadImageManifest (manifest);
			
			// Default pressed and unpressed button backgrounds used by the engine's UI controls.
			PixUI.DefaultPressedNinePatch	= GetImage ("ButtonPressed");
			PixUI.DefaultUnpressedNinePatch = GetImage ("ButtonUnpressed");

			// the thank you trophy will only appear in visions storeor sony store
			if (AppStore.StoreType == EAppStore.VisionsStore || AppStore.StoreType == EAppStore.SonyStore) {
				// BigSpender exists only on these two stores. Its description reflects trial mode
				// at load time, and GamePurchased replaces it after a purchase.
				trophies ["BigSpender"] = new Trophy () {
					Name = "Big Spender",
					Description = IsTrialMode ? "Just buy the @#%$! game!" : "Thank you for your purchase!",
					Image = GetImage ("TrophyBigSpender"),
					NumberToUnlock = 0
				};
			}

			// NumberToUnlock = 0 makes a trophy visible from the start, since UpdateTrophies marks
			// such trophies unlocked. NumberToAchieve is the count of BumpTrophy calls needed to
			// award it.
			trophies ["BadHouseguest"] = new Trophy () {
				Name = "Bad Houseguest",
				Description = "Take out your anger on the Warlord's stuff! Break\n15 things without dying and don't even apologize.",
				Image = GetImage ("TrophyBadHouseguest"),
				NumberToAchieve = 15
			};
			trophies ["Pacifist"] = new Trophy () {
				Name = "Pacifist",
				Description = "Get past 5 enemies in a row . . .\n. . . without killing any (Sumos don't count!).",
				Image = GetImage ("TrophyAngel"),
				NumberToUnlock = 0,
				NumberToAchieve = 5
			};
			trophies ["ApeMan"] = new Trophy () {
				Name = "Ape Man",
				Description = "Swing on a chandalier.",
				Image = GetImage ("TrophyApeMan"),
				NumberToAchieve = 1
			};
			trophies ["OnFire"] = new Trophy () {
				Name = "On Fire!",
				Description = "Take out 20 enemies in a row\nwithout dying.",
				Image = GetImage ("TrophyOnFire"),
				NumberToUnlock = 0,
				NumberToAchieve = 20
			};
			trophies ["DeathFromAbove"] = new Trophy () {
				Name = "Death From Above",
				Description = "Go to the air!\nTake out 10 enemies with a jump-kick without dying.",
				Image = GetImage ("TrophyDeathAbove"),
				NumberToAchieve = 10
			};
			trophies ["LowBlow"] = new Trophy () {
				Name = "Low Blow",
				Description = "Slide-kick 10 enemies without dying.",
				Image = GetImage ("TrophyLowBlow"),
				NumberToUnlock = 0,
				NumberToAchieve = 10
			};
			trophies ["PoleVault"] = new Trophy () {
				Name = "Pole Vault",
				Description = "Take out an enemy over top of his polearm.",
				Image = GetImage ("TrophyPoleVault"),
			};
			trophies ["CreditWatcher"] = new Trophy () {
				Name = "Credit Watcher",
				Description = "You always stay until the very end.\nPlay to the end of the credits without dying.",
				Image = GetImage ("TrophyCreditWatcher"),
				NumberToUnlock = 0,
			};
			trophies ["HighJump"] = new Trophy () {
				Name = "High Jump",
				Description = "Jump over 5 high-thrown shurikens without dying.",
				Image = GetImage ("TrophyHighJump"),
				NumberToAchieve = 5,
			};
			trophies ["Survivor"] = new Trophy () {
				Name = "Survivor",
				Description = "Make it 1500m in Infinite Fortress.",
				Image = GetImage ("TrophySurvivor"),
				NumberToUnlock = 0,
			};
			trophies ["Survivorer"] = new Trophy () {
				Name = "Survivorer",
				Description = "Make it 3000m in Infinite Fortress.",
				Image = GetImage ("TrophySurvivorer"),
				NumberToUnlock = 0,
			};
			trophies ["NoCigar"] = new Trophy () {
				Name = "Close, but no cigar",
				Description = "Make it through the first boss battle.",
				Image = GetImage ("TrophyNoCigar"),
				Points = 20
			};
			trophies ["NormalComplete"] = new Trophy() {
				Name = "Normal Mode Complete",
				Description = "Complete the game on Normal mode.",
				Image = GetImage ("TrophyNormalComplete"),
				Points = 20
			};
			trophies ["HardComplete"] = new Trophy() {
				Name = "Hard Mode Complete",
				Description = "Complete the game on Hard mode.",
				Image = GetImage ("TrophyHardComplete"),
				Points = 20
			};
			trophies ["BrutalComplete"] = new Trophy() {
				Name = "Brutal Mode Complete",
				Description = "Complete the game on Brutal mode.",
				Image = GetImage ("TrophyBrutalComplete"),
				Points = 20
			};
			
			// "BackgroundMusic" is the key StartMusic plays; it maps to a differently named file.
			AddMusic ("DrumIntro");
			AddMusic ("BackgroundMusic", "Music\\AsianSomething");
			
			// Sounds are registered under the names later passed to PlaySound, such as "Trophy" in
			// UnlockTrophy and AwardTrophy.
			AddSound ("Jump");
			AddSound ("Punch");
			AddSound ("Die");
			AddSound ("EnemyDie");
			AddSound ("Smash");
			AddSound ("RecordScratch");
			
			AddSound ("Kung");
			AddSound ("Fu");
			AddSound ("Fight");

			AddSound ("Checkpoint");
			
			AddSound ("MenuMove");
			AddSound ("MenuSelect");
			AddSound ("MenuBack");
						
			AddSound ("Trophy");
			AddSound ("Gong");
						
			AddSound ("Explode");
			AddSound ("Rain");
			AddSound ("Thwack");
			AddSound ("Fire");
			AddSound ("Flop");
			AddSound ("ShurikenLow");
			AddSound ("ShurikenHigh");
			AddSound ("Sparkler");
			AddSound ("Thunder");
			AddSound ("Land");
			AddSound ("Clank");
			AddSound ("Thump");
			AddSound ("Chandalier");
			AddSound ("Static");
			AddSound ("GlassBreak");
			
			// The height of "Yy" in the small font sets the default text padding on touch buttons:
			// 1.5 times the height horizontally and once the height vertically.
			float measuredX = 0;
			float measuredY = 0;
			GetFont ("Small").MeasureString (new StringBuilder ("Yy"), ref measuredX, ref measuredY);
			
			TextTouchButton.DefaultTextHorizontalPadding = measuredY * 1.5f;
			TextTouchButton.DefaultTextVerticalPadding = measuredY;
			
			// Engine default mappings first, then game actions on top. Up is bound to both Jump
			// and Tuck. Triangle serves VisitWebsite, MainMenu and Purchase.
			InputManager.AddDefaultMappings ();

            // The confirm button follows the system setting for whether Cross or Circle means
            // enter; Reset is bound to that confirm button.
            GamePadButtons ok = SystemParameters.GamePadButtonMeaning == GamePadButtonMeaning.CrossIsEnter ? GamePadButtons.Cross : GamePadButtons.Circle;
            GamePadButtons cancel = SystemParameters.GamePadButtonMeaning == GamePadButtonMeaning.CrossIsEnter ? GamePadButtons.Circle : GamePadButtons.Cross;
                        
            InputManager.AddMapping ("Jump", new ButtonMapping (GamePadButtons.Cross, GamePadButtons.Up));
			InputManager.AddMapping ("Slide", new ButtonMapping (GamePadButtons.Down));
			InputManager.AddMapping ("Attack", new ButtonMapping (GamePadButtons.Square));
			InputManager.AddMapping ("Tuck", new ButtonMapping (GamePadButtons.Up));
			InputManager.AddMapping ("ShowPauseMenu", new ButtonMapping (GamePadButtons.Start));
			InputManager.AddMapping ("VisitWebsite", new ButtonMapping (GamePadButtons.Triangle));
			InputManager.AddMapping ("Reset", new ButtonMapping (ok));
			InputManager.AddMapping ("MainMenu", new ButtonMapping (GamePadButtons.Triangle));
			InputManager.AddMapping ("Purchase", new ButtonMapping (GamePadButtons.Triangle));

			InputManager.SetButtonImage (GamePadButtons.Cross, GetImage ("ButtonCross"));
			InputManager.SetButtonImage (GamePadButtons.Circle, GetImage ("ButtonCircle"));
			InputManager.SetButtonImage (GamePadButtons.Square, GetImage ("ButtonSquare"));
			InputManager.SetButtonImage (GamePadButtons.Triangle, GetImage ("ButtonTriangle"));
			
			// One Player is created here and reused for every run; ResetGame re-adds it to the
			// scene and re-initialises it.
			player = new Player ();
						
			mainDock = new Dock ();

			// measuredY now holds the height of "Y" in the default font; it sizes the touch
			// controls below.
			DefaultFont.MeasureString (new StringBuilder ("Y"), ref measuredX, ref measuredY);

			// Centres the 96-art-pixel play area vertically, giving -80 for a 544-pixel screen at
			// scale 4.
			BaseCameraY = -((ScreenHeight - PixelScale * 96) / 2);
			
			if (UseTouchControls) {
				// Touch controls need about five text lines of room under the play area; if the
				// current margin is smaller, the camera moves up by the shortfall. For example,
				// with BaseCameraY -80 and measuredY 20, diff is 100 - 80 = 20, giving -60.
				int diff = (int)(measuredY * 5) + BaseCameraY;

				if (diff > 0) {
					BaseCameraY += diff;
				}
				
				if (BaseCameraY > 0) {
					BaseCameraY = 0;
				}

				// A margin under five art pixels snaps to 0. For example, at scale 4 with
				// measuredY 30, diff is 150 - 80 = 70, giving -10; that is above -20, so it
				// becomes 0.
				if (BaseCameraY > -5* PixelScale) {
					BaseCameraY = 0;
				}
			}

			inputButtonStack = new VerticalStack ();
			inputButtonStack.HorizontalAlignment = EHorizontalAlignment.Stretch;
			inputButtonStack.VerticalAlignment = EVerticalAlignment.Stretch;

			// When the play area is not at the top, a spacer plus a 4-art-pixel bar fills the
			// space above it. At -80 and scale 4, that is a 64-pixel spacer and a 16-pixel bar,
			// which end exactly where the play area begins.
			if (BaseCameraY < 0) {
				inputButtonStack.Children.Add (new UIElement () { Height = -BaseCameraY - PixelScale * 4 });
				inputButtonStack.Children.Add (new UIElement () { HorizontalAlignment = EHorizontalAlignment.Stretch, Height = PixelScale * 4, BackgroundColor = BackgroundColor });
			}

			// An empty block the height of the play area, then a bar just below it; the touch row,
			// if any, follows.
			inputButtonStack.Children.Add (new UIElement () { Height = PixelScale * 96 });
			inputButtonStack.Children.Add (new UIElement () { HorizontalAlignment = EHorizontalAlignment.Stretch, Height = PixelScale * 4, BackgroundColor = BackgroundColor });
			
			// The touch row is four text lines tall and pinned to the bottom. Attack is
			// right-aligned and greedy, so it takes the remaining width at the right edge.
			if (UseTouchControls) {
				inputButtonStack.Children.Add (new HorizontalStack () {
					Height = measuredY * 4,
					HorizontalAlignment = EHorizontalAlignment.Stretch,
					VerticalAlignment = EVerticalAlignment.Bottom,
					Greedy = true,
					Children = new List<UIElement> {
						new TextTouchButton ("Jump") { Font = GetFont ("Medium"), HorizontalPadding = 2, VerticalPadding = 2, VerticalAlignment = EVerticalAlignment.Stretch, TextHorizontalPadding = measuredY },
						new TextTouchButton ("Slide") { Font = GetFont ("Medium"), HorizontalPadding = measuredY * 0.5f, VerticalPadding = 2, VerticalAlignment = EVerticalAlignment.Stretch, TextHorizontalPadding = measuredY },
						new TextTouchButton ("Attack") { Font = GetFont ("Medium"), HorizontalPadding = 2, VerticalPadding = 2, HorizontalAlignment = EHorizontalAlignment.Right, Greedy = true, VerticalAlignment = EVerticalAlignment.Stretch, TextHorizontalPadding = measuredY }
					}});
			}
			
			inputButtonStack.Visible = false;

			mainDock.Children.Add (inputButtonStack);

			// Covers everything below the play area: for 544 pixels at scale 4 with BaseCameraY
			// -80, that is 544 - (80 + 384) = 80 pixels.
			bottomLetterBox = new UIElement () {
				HorizontalAlignment = EHorizontalAlignment.Stretch,
				VerticalAlignment = EVerticalAlignment.Bottom,
				Height = ScreenHeight - (-BaseCameraY + PixelScale * 96),
				BackgroundColor = BackgroundColor
			};
			bottomLetterBox.Visible = false;
			mainDock.Children.Add (bottomLetterBox);

			backButton = new DialogButton ("MenuBack", "Back");
			backButton.Visible = false;
			backButton.HorizontalAlignment = EHorizontalAlignment.Center;
			backButton.VerticalPadding = PixelScale * 2;
			backButton.VerticalAlignment = EVerticalAlignment.Bottom;
			mainDock.Children.Add (backButton);
			
			// The minimap and health bar sit in this dock, which becomes visible only in
			// StartGame.
			gameUIDock = new Dock () {
				HorizontalPadding = PixelScale * 10,
				VerticalPadding = PixelScale * 5
			};
			gameUIDock.Visible = false;
			
			miniMap = new MiniMap ();
			
			gameUIDock.Children.Add (miniMap);
			
			healthBar = new HealthBar ();
			healthBar.Visible = false;
			
			gameUIDock.Children.Add (healthBar);
			mainDock.Children.Add (gameUIDock);
			
			pressStartUI = new PressStartUI ();
			pressStartUI.Visible = false;
			
			mainDock.Children.Add (pressStartUI);
			
			// A nine-patch with 14-art-pixel borders, sized to the outline box dimensions from the
			// constructor.
			outlineBox = new NinePatch (GetImage ("OutlineBoxNinePatch"), PixelScale * 14, PixelScale * 14, true) {
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Center,
				Width = OutlineBoxWidth,
				Height = OutlineBoxHeight
			};

			outlineBox.Visible = false;
			mainDock.Children.Add (outlineBox);

			gamerDisplay = new GamerDisplay ();
			gamerDisplay.Visible = false;
			mainDock.Children.Add (gamerDisplay);
			
			mainMenu = new MainMenu ();
			mainMenu.Visible = false;
			mainDock.Children.Add (mainMenu);

			modeMenu = new ModeMenu ();
			modeMenu.Visible = false;
			mainDock.Children.Add (modeMenu);

			// The leaderboard boards, menu and display, and the matching states registered below,
			// exist only when a leaderboard interface is present; otherwise leaderboardMenu and
			// LeaderboardDisplay stay null.
			if (AppStore.LeaderboardInterface != null) {
				AppStore.LeaderboardInterface.AddLeaderboard ("InfiniteFortressNormal", "Infinite Fortress (Normal)");
				AppStore.LeaderboardInterface.AddLeaderboard ("InfiniteFortressHard", "Infinite Fortress (Hard)");
				AppStore.LeaderboardInterface.AddLeaderboard ("InfiniteFortressBrutal", "Infinite Fortress (Brutal)");

				leaderboardMenu = new LeaderboardMenu ();
				leaderboardMenu.Visible = false;
				mainDock.Children.Add (leaderboardMenu);

				LeaderboardDisplay = new LeaderboardDisplay (GetImage ("LeaderboardNinePatch"));
				LeaderboardDisplay.Width = OutlineBoxWidth;
				LeaderboardDisplay.Height = OutlineBoxHeight;
				LeaderboardDisplay.HorizontalAlignment = EHorizontalAlignment.Center;
				LeaderboardDisplay.VerticalAlignment = EVerticalAlignment.Center;
				LeaderboardDisplay.Visible = false;
				mainDock.Children.Add (LeaderboardDisplay);
			}
			
			difficultyMenu = new DifficultyMenu ();
			difficultyMenu.Visible = false;
			mainDock.Children.Add (difficultyMenu);

			startPointSelectMenu = new StartPointSelectMenu ();
			startPointSelectMenu.Visible = false;
			mainDock.Children.Add (startPointSelectMenu);

			// The display receives a list copied from the dictionary's values at this point; it
			// holds the same Trophy objects, so later flag changes show in it.
			trophyDisplay = new TrophyDisplay (new List<Trophy> (trophies.Values));
			trophyDisplay.Visible = false;
			mainDock.Children.Add (trophyDisplay);
			
			howToPlayUI = new HowToPlayUI ();
			howToPlayUI.Visible = false;
			mainDock.Children.Add (howToPlayUI);
			
			// Created here but not added to mainDock.
			aboutDialog = new AboutDialog ();
			
			resetUI = new ResetUI ();
			resetUI.Visible = false;
			mainDock.Children.Add (resetUI);
			
			statsDisplay = new StatsDisplay ();
			statsDisplay.Visible = false;
			mainDock.Children.Add (statsDisplay);
			
			pauseDisplay = new PauseDisplay ();
			pauseDisplay.Visible = false;
			mainDock.Children.Add (pauseDisplay);
			
			purchaseDisplay = new PurchaseUpsellDisplay ();
			purchaseDisplay.Visible = false;
			mainDock.Children.Add (purchaseDisplay);
			
			trophyInGameDisplay = new TrophyInGameDisplay ();
			trophyInGameDisplay.Visible = false;
			trophyInGameDisplay.HorizontalAlignment = EHorizontalAlignment.Left;
			trophyInGameDisplay.VerticalAlignment = EVerticalAlignment.Top;
			
			// Platforms needing a title-safe area keep the trophy banner 10% in from the left and
			// top edges.
			if (AppStore.NeedsTitleSafeArea) {
				trophyInGameDisplay.HorizontalPadding = ScreenWidth * .1f;
				trophyInGameDisplay.VerticalPadding = ScreenHeight * .1f;
			}

			mainDock.Children.Add (trophyInGameDisplay);
			
			optionsMenu = new OptionsMenu ();
			optionsMenu.Visible = false;
			optionsMenu.HorizontalAlignment = EHorizontalAlignment.Center;
			optionsMenu.VerticalAlignment = EVerticalAlignment.Center;
			mainDock.Children.Add (optionsMenu);
			
			// mainDock is both the root and the base of the active-input stack that ShowPopup and
			// ClosePopup push and pop.
			UserInterface.RootUIElement = mainDock;
			UserInterface.ActiveInputUIElement = mainDock;

			// A full-screen "Interrupt" touch button is added last on touch-capable devices.
			if (PixGameBase.SupportsTouch) {
				mainDock.Children.Add (new TouchButton ("Interrupt") { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch });
			}

            // The bars above were created with the background colour current at that moment; the
            // colour becomes black only here.
            BackgroundColor = PixColor.Black;

			// The fade overlay is bound to the scene and drawn last in DrawImages.
			screenFade = new ScreenFade (BackgroundColor, 0.001f);
			screenFade.SetScene (Scene);
			
			rain = new Rain ();
			
			// Pixel particles, up to 256 of them. Each type gives speeds, randomness and gravity
			// in art pixels per second times PixelScale, and uses the floor as its base line.
			pixelParticlSystem = new PixelParticleSystem (PixelScale, 256);
			pixelParticlSystem.AddParticleType ("Pixel",
				new SimplePhysicsParticle () {
				Duration = 1,
				DurationRand = 0.8f,
				DX = 45 * PixelScale,
				DY = - 30 * PixelScale,
				VelocityRand = 15 * PixelScale,
				Gravity = 90 * PixelScale,
				BaseY = FloorOffset,
				Fade = true
			});
			pixelParticlSystem.AddParticleType ("PixelBreak",
				new SimplePhysicsParticle () {
				Duration = 1,
				DurationRand = 0.8f,
				DX = 25 * PixelScale,
				DY = - 15 * PixelScale,
				VelocityRand = 20 * PixelScale,
				Gravity = 90 * PixelScale,
				BaseY = FloorOffset,
				Fade = true
			});
			pixelParticlSystem.AddParticleType ("PixelExplode",
				new SimplePhysicsParticle () {
				Duration = 1,
				DurationRand = 0.3f,
				DX = 7 * PixelScale,
				DY = - 15 * PixelScale,
				VelocityRand = 10 * PixelScale,
				Gravity = 90 * PixelScale,
				BaseY = FloorOffset,
				Fade = true
			});
			pixelParticlSystem.AddParticleType ("Spark",
				new SimplePhysicsParticle () {
				Duration = 1,
				DurationRand = 0.3f,
				DX = 0 * PixelScale,
				DY = - 7 * PixelScale,
				VelocityRand = 30 * PixelScale,
				Gravity = 25 * PixelScale,
				BaseY = FloorOffset,
				Fade = true
			});
			// The two petal types differ only in base line: background petals sit 6 art pixels
			// above the floor, foreground ones 11 below it.
			pixelParticlSystem.AddParticleType ("PetalBackground",
				new DriftParticle () {
				Duration = 4,
				DurationRand = 0.5f,
				DriftDX = 15 * PixelScale,
				DriftDY = 5 * PixelScale,
				DriftDelta = 15 * PixelScale,
				BaseY = FloorOffset - PixelScale * 6,
				Fade = true
			});
			pixelParticlSystem.AddParticleType ("PetalForeground",
				new DriftParticle () {
				Duration = 4,
				DurationRand = 0.5f,
				DriftDX = 15 * PixelScale,
				DriftDY = 5 * PixelScale,
				DriftDelta = 15 * PixelScale,
				BaseY = FloorOffset + PixelScale * 11,
				Fade = true
			});
			
			// Sprite-based dust with 4x4-art-pixel frames, holding up to 20 particles.
			dustParticleSystem = new PixParticleSystem (GetImage ("DustParticle"), 4 * PixelScale, 4 * PixelScale, 20);
			dustParticleSystem.AddParticleType ("Dust", new SimplePhysicsParticle () {
				Frames = new int[] { 0, 1, 2, 3 },
				Duration = 0.7f,
				DurationRand = 0.3f,
				DX = 0,
				DY = -4 * PixelScale,
				VelocityRand = 4 * PixelScale,
				Gravity = 0,
				Fade = true
			});
			dustParticleSystem.AddParticleType ("Collision",
				new SimplePhysicsParticle () {
				Frames = new int[] { 0, 1, 2, 3 },
				Duration = 0.7f,
				DurationRand = 0.3f,
				DX = 0,
				DY = 0,
				VelocityRand = 15 * PixelScale,
				Gravity = 0,
				Fade = true
			});
			// The sky starts out filling the whole screen; StartGame narrows it to the play area's
			// top band.
			skyBackdrop = new PixBackdrop (GetImage ("Sky"));
			skyBackdrop.SetScreenRectangle (new Rectangle (0, 0, ScreenWidth, ScreenHeight));
			skyBackdrop.Parallax = 0.75f;
			
			// States are registered by name, and those names are what SetGameState and
			// PushGameState take and what Update and DrawImages compare against.
			AddGameState ("BrarafenLogo", new BrarafenLogoState ("KungFuLogo", PixelScale * 2));
			AddGameState ("KungFuLogo", new KungFuLogoState ());

			AddGameState ("PressStart", new PressStartState (pressStartUI));
			
			AddGameState ("Loading", new LoadingState ());
			
			AddGameState ("MainMenu", new MainMenuGameState (mainMenu));
			
			AddGameState ("ModeMenu", new MenuGameState (modeMenu, true));
			AddGameState ("DifficultyMenu", new MenuGameState (difficultyMenu, true));
			AddGameState ("StartPointSelectMenu", new MenuGameState (startPointSelectMenu, true));
			AddGameState ("TrophyCase", new TrophyDisplayState (trophyDisplay));

			if (AppStore.LeaderboardInterface != null) {
				AddGameState ("LeaderboardSelect", new MenuGameState (leaderboardMenu, true));
				AddGameState ("Leaderboard", new UIGameState (LeaderboardDisplay, true));
			}
			
			AddGameState ("HowToPlay", new HowToPlayState (howToPlayUI));
			AddGameState ("OptionsMenu", new UIGameState (optionsMenu, true));

			AddGameState ("TitleSequence", new TitleSequenceState ());
			
			AddGameState ("InGame", new InGameState ());
			AddGameState ("Paused", new PauseDisplaySate (pauseDisplay));
			AddGameState ("Credits", new CreditDisplay ());
			AddGameState ("Stats", new UIGameState (statsDisplay, true));
			AddGameState ("PurchaseUpsell", new PurchaseUpsellState (purchaseDisplay));

			// Starts fully faded in, then enters the first logo state.
			Instance.FadeIn (0);
			
			SetGameState ("BrarafenLogo");
		}

		public override void Exiting () {
			// Save data is written before the engine's own shutdown runs.
			WriteSaveData ();

			base.Exiting ();
		}

		/// <summary>
		/// "No" closes the popup. "Yes, Exit" is bound to the Purchase button name, which is
		/// Triangle, and calls Exit only after the button is released.
		/// </summary>
		public void ShowExitConfirmation () {
			ShowPopup ("Are you sure you want to exit\nthe game?",
				new DialogInput { Text = "No", ButtonName = "ContinueOrBack", CloseOnInput = true },
				new DialogInput { Text = "Yes, Exit", ButtonName = "Purchase", Action = Exit, WaitForRelease = true });
		}

		public override void UserSignedIn () {
			base.UserSignedIn ();
			UpdateGamer ();
			UpdateGamerDisplay ();
		}

		public override void UserSignedOut () {
			base.UserSignedOut ();
			UpdateGamer ();
			UpdateGamerDisplay ();
		}

		/// <summary>
		/// Switches the save data to the "Guest" user, reapplies trophy flags from it and links the
		/// lifetime stats to it. This needs saveData, so it must not run before ReadSaveData.
		/// </summary>
		public void UpdateGamer () {
			saveData.SetUser ("Guest");
			
			UpdateTrophies ();
			
			stats.LifetimeData = saveData.Stats;
		}

		public void UpdateGamerDisplay () {
			// Passes the current trophy score fraction to the gamer display.
			gamerDisplay.UpdateGamer (null, GetTrophyScore (), null);
		}

		string gamerTag;
		GamerDisplay gamerDisplay;

		public override void LostControl () {
			// Saves whenever the game loses control, the same as on exit.
			WriteSaveData ();
		}

		public override void GamePurchased () {
			base.GamePurchased ();
			
			// The saved "PurchaseThankyouShown" flag makes the thank-you trophy, description
			// change and menu refresh happen once per save store.
			if (!PixSaveState.HasKey ("PurchaseThankyouShown")) {
				AwardTrophy ("BigSpender");
				trophies ["BigSpender"].Description = "Thank you for your purchase!";
				
				Instance.MainMenu.UpdateTrialSensitiveUI ();
				
				PixSaveState.SetBool ("PurchaseThankyouShown", true);
				PixSaveState.Save ();
			}
			
			// If the upsell screen was up when the purchase finished, the game resumes and that
			// state is popped.
			if (PixGame.Instance.CurrentGameStateName == "PurchaseUpsell") {
				PixGame.Instance.ResumeGame ();
				PopGameState ();
			}
		}

		/// <summary>
		/// Load errors are swallowed and leave a fresh SaveData, as does missing storage;
		/// hadSaveData is set only on a successful load. The options menu items bind to saveData
		/// properties by name, so they are rebuilt each time saveData is replaced.
		/// </summary>
		public void ReadSaveData () {
			if (PixGame.Instance.StorageIsAvailable) {
				try {
					saveData = (SaveData)ReadSaveData ("SaveGame", typeof (SaveData));
				}
				catch {
				}

				if (saveData == null) {
					saveData = new SaveData ();
				} else {
					hadSaveData = true;
				}
			} else {
				saveData = new SaveData();
			}
			
			UpdateGamer ();
			
			UpdateGamerDisplay ();
			
			optionsMenu.SetMenuItems (new List<OptionsMenuItem> { 
				new BooleanOptionsMenuItem ("Music Enabled:", saveData, "MusicEnabled", "No ", "Yes  ", false), 
				new PercentOptionsMenuItem ("Music Volume:", saveData, "MusicVolume")
			});
			
			mainMenu.UpdateTrialSensitiveUI ();
			
			UserInterface.NeedLayoutUpdate = true;
		}
		
		/// <summary>
		/// Rebuilds all trophy flags from the save lists. Every trophy is first reset so that it is
		/// unlocked only if NumberToUnlock is 0, and not awarded. Unlocked names are then applied,
		/// followed by awarded names, which also unlock. Names without a matching trophy are
		/// ignored.
		/// </summary>
		public void UpdateTrophies () {
			foreach (Trophy trophy in trophies.Values) {
				trophy.Unlocked = trophy.NumberToUnlock == 0;
				trophy.Awarded = false;
			}
			
			//saveData is sometimes null here when the trophy case is shown
			if (saveData != null) {
				foreach (string name in saveData.UnlockedTrophies) {
					if (trophies.ContainsKey (name)) {
						trophies [name].Unlocked = true;
					}
				}
				
				foreach (string name in saveData.AwardedTrophies) {
					if (trophies.ContainsKey (name)) {
						trophies [name].Unlocked = true;
						trophies [name].Awarded = true;
					}
				}
			
				// the thank you trophy will only appear in visions store or sony store
				if (AppStore.StoreType == EAppStore.VisionsStore || AppStore.StoreType == EAppStore.SonyStore) {
					// On these stores a full version awards BigSpender if it is not already
					// awarded, while trial mode revokes it and removes it from the saved awarded
					// list.
					if (trophies.ContainsKey ("BigSpender")) {
						if (!IsTrialMode) {
							if (!trophies ["BigSpender"].Awarded) {
								AwardTrophy ("BigSpender");
							}
						} else {
							trophies ["BigSpender"].Awarded = false;
							
							saveData.AwardedTrophies.Remove ("BigSpender");
						}
					}
				}
			}
			
			trophyDisplay.Update (secondsElapsed);
		}

		/// <summary>
		/// Returns the fraction of trophy points earned. NoCigar and the three completion
		/// trophies are worth 20 points each, the others Trophy's default 10. If every trophy
		/// had 0 points, the float division would give NaN.
		/// </summary>
		public float GetTrophyScore () {
			int score = 0;
			int denominator = 0;
			
			foreach (Trophy trophy in trophies.Values) {
				if (trophy.Awarded) score += trophy.Points;
				denominator += trophy.Points;
			}
			
			// Using the points in the summary, the fifteen trophies present on every store total 4
			// * 20 + 11 * 10 = 190, so awarding NoCigar alone gives 20 / 190, about 0.105.
			return (float)score / denominator;
		}

		/// <summary>
		/// Does nothing before save data exists, and swallows write errors so exit and state
		/// changes carry on.
		/// </summary>
		public void WriteSaveData () {
			if (saveData != null) {
				try {
                    WriteSaveData("SaveGame", saveData);
				}
				catch {
				}
			}
		}

		/// <summary>
		/// Rebuilds the crate-room generation settings for the chosen mode from a cleared bucket.
		/// The Brutal case chains two Add calls. Room.InitalizeRooms runs last, so the rooms see
		/// the new settings.
		/// </summary>
		public void SetDifficultyMode (EDifficultyMode difficultyMode) {
			this.difficultyMode = difficultyMode;

			CrateRoom.MinInARowBucket.Clear ();

			switch (difficultyMode) {
				case EDifficultyMode.Normal:
					Room.DefaultRoomSize = 13;
					CrateRoom.MaxGap = 2;
					CrateRoom.MinInARowBucket.Add (4, 1);
					break;
				case EDifficultyMode.Hard:
					CrateRoom.MaxGap = 3;
					Room.DefaultRoomSize = 13;
					CrateRoom.MinInARowBucket.Add (3, 1);
					break;
				case EDifficultyMode.Brutal:
					CrateRoom.MaxGap = 3;
					Room.DefaultRoomSize = 13;
					CrateRoom.MinInARowBucket.Add (3, 1).Add (2, 1);
					break;
			}

			Room.InitalizeRooms();
		}

		public void StoryMode (EDifficultyMode difficultyMode) {
			SetDifficultyMode (difficultyMode);
			
			Instance.SetGameState ("TitleSequence");
		}
		
		/// <summary>
		/// Prepares a run: clears pressed input, resets the camera to BaseCameraY with no motion,
		/// re-adds and initialises the player and creates a fresh WorldRandom. The start position
		/// is chosen in three steps. First, an in-session checkpoint, if requested and positive.
		/// Second, the saved checkpoint for this difficulty, if startAtSavedCheckpoint is set.
		/// Otherwise, the checkpoint is cleared to 0.
		/// </summary>
		public void ResetGame (bool useCheckpoint) {
			InputManager.ClearPressed ();
			
			BackgroundColor = PixColor.Black;
			
			CameraX = 0;
			CameraDX = 0;
			
			CameraY = BaseCameraY;
			CameraDY = 0;
			
			AddObject (player);
			
			WorldRandom = new PixRandom ();
			player.Initialize ();
			
			if (useCheckpoint && checkPointPosition > 0) {				
				player.X = checkPointPosition;
			} else {
				
				if (startAtSavedCheckpoint) {
					// Saved values are unscaled; at scale 4 a saved 1000 becomes 4000. In trial
					// mode the position is capped at Room.LastTrialCheckpoint, and the result is
					// written back to the save slot, unscaled again.
					checkPointPosition = Instance.SaveData.CheckPointPosition [(int)difficultyMode];
					checkPointPosition *= PixelScale;
					
					if (IsTrialMode) {
						if (checkPointPosition > Room.LastTrialCheckpoint) {
							checkPointPosition = Room.LastTrialCheckpoint;
						}
					} else {
						if (checkPointPosition == 0 && Instance.SaveData.MidPointEnabled [(int)difficultyMode] && checkPointPosition < Room.MidPointPosition) {
							checkPointPosition = Room.MidPointPosition;
						}
					}

					Instance.SaveData.CheckPointPosition [(int)difficultyMode] = checkPointPosition / PixelScale;
					player.X = checkPointPosition;
				} else {
					checkPointPosition = 0;
				}
			}
		}
		
		float cameraShakeSeconds = 0;
		float cameraShakeDX = 0;
		float cameraShakeDY = 0;

		/// <summary>
		/// The shake offset applies only to this draw. For each axis it is -d/2 plus Random.Next()
		/// times d. The camera is restored afterwards, so Update's follow logic never sees the
		/// jitter.
		/// </summary>
		public override void Draw () {
			float oldCameraX = CameraX;
			float oldCameraY = CameraY;
			
			if (cameraShakeSeconds > 0) {
				CameraX += -(cameraShakeDX / 2) + Random.Next () * cameraShakeDX;
				CameraY += -(cameraShakeDY / 2) + Random.Next () * cameraShakeDY;
			}
			
			base.Draw ();
			
			CameraX = oldCameraX;
			CameraY = oldCameraY;
		}
		
		public void FadeIn (float fadeSeconds) {
			screenFade.FadeIn (fadeSeconds);
		}
		
		public void FadeOut (float fadeSeconds) {
			screenFade.FadeOut (fadeSeconds);
		}
		
		Rain rain;

		/// <summary>
		/// Rain is started and added to the scene; StopRain stops it and removes it.
		/// </summary>
		public void StartRain () {
			rain.Start (0);

			AddObject (rain);
		}

		public void ChangeRainStrength (float strength, int frames) {
			rain.ChangeStrength (strength, frames);
		}

		public void StopRain () {
			rain.Stop ();

			RemoveObject (rain);
		}
		
		/// <summary>
		/// Each quip text plays once in a 2-unit speech bubble and is appended to saveData, which
		/// must already exist.
		/// </summary>
		public void Quip (string quip) {
			if (!quipDict.ContainsKey (quip)) {
				player.SpeechBubble.PlayText (quip, 2);
				
				quipDict [quip] = true;
				saveData.QuipsQuipped.Add (quip);
			}
		}
		
		/// <summary>
		/// Begins the end of a run without ending it. It shows the top ad banner, posts the
		/// Infinite Fortress distance when the reset screen is requested, and fades the music. It
		/// then arms the Update countdown: 1.3 seconds behind a 1-second screen fade, or 0 without
		/// a fade.
		/// </summary>
		public void DoEndGame (bool showResetUI, bool fade) {
			this.showResetUI = showResetUI;

			if (AppStore.AdInterface != null) {
				AppStore.AdInterface.ShowBanner ("TopBanner");
			}

			if (showResetUI && Room.IsInfinite) {
				if (AppStore.LeaderboardInterface != null) {
					// The score is in tens of art pixels: CameraX 60000 at scale 4 gives 60000 /
					// 40 = 1500.
					int distance = (int)(CameraX / (PixelScale * 10));
					
					string leaderboard = null;
					
					switch (Instance.DifficultyMode) {
						case EDifficultyMode.Normal:
							leaderboard = "InfiniteFortressNormal";
							break;
						case EDifficultyMode.Hard:
							leaderboard = "InfiniteFortressHard";
							break;
						case EDifficultyMode.Brutal:
							leaderboard = "InfiniteFortressBrutal";
							break;
					}
					
					AppStore.LeaderboardInterface.SetScore (leaderboard, distance.ToString ());
				}
			}
			
			StopMusic ();
			
			if (fade) {
				Instance.FadeOut (1);
				endGameSeconds = 1.3f;
			} else {
				endGameSeconds = 0;
			}

			doEndGame = true;
		}
		
		/// <summary>
		/// Clears any pending fade first, so a fade started earlier cannot stop the music that
		/// starts here.
		/// </summary>
		public void StartMusic () {
			fadeSeconds = 0;

			PlayBackgroundMusic ("BackgroundMusic");
		}
		
		public void StopMusic () {
			StopMusic (true);
		}
		
		/// <summary>
		/// A fading stop only arms a 0.5-second countdown, which Update finishes by stopping the
		/// music. A direct stop acts at once.
		/// </summary>
		public void StopMusic (bool fade) {
			if (fade) {
				fadeSeconds = 0.5f;
			} else {
				StopBackgroundMusic ();
			}
		}
		
		/// <summary>
		/// Tears down a run. It saves, hides the gameplay UI, removes all scene objects and parks
		/// the player and camera far to the left. It resets the rooms and particles and then
		/// re-adds the sky, since RemoveAllObjects also removed it. Every trophy's progress count
		/// is zeroed, even for awarded trophies, and streak stats are cleared.
		/// </summary>
		public void StopGame () {
			doEndGame = false;
			
			StopMusic ();
			WriteSaveData ();
			
			inputButtonStack.Visible = false;
			gameUIDock.Visible = false;
			healthBar.Visible = false;
			
			RemoveAllObjects ();
			
			player.X = -10000;
			CameraX = -10000;
			CameraY = -10000;
			
			Room.ResetRooms ();
			
			pixelParticlSystem.Clear ();
			dustParticleSystem.Clear ();
			
			AddObject (skyBackdrop);

            foreach (Trophy trophy in trophies.Values)
            {
                trophy.NumberAcheived = 0;
            }

            stats.StreakData.Clear();
		}
		
		/// <summary>
		/// Order matters: StopGame clears the old run before ResetGame places the player and
		/// StartGame shows the UI.
		/// </summary>
		public void EndGame (bool useCheckpoint) {
			StopGame ();
			
			ResetGame (useCheckpoint);
			StartGame ();
			
			FadeIn (0.5f);
		}
		
		/// <summary>
		/// Shows the gameplay UI and starts play, music and camera follow, with the sky limited to
		/// a 56-art-pixel band at the top of the play area. With ShowHowTo set, the game pauses
		/// behind the HowToPlay state with a 96-pixel sky. The callback resumes play and restores
		/// the 56-pixel band when that state ends.
		/// </summary>
		public void StartGame () {
			if (AppStore.AdInterface != null) {
				AppStore.AdInterface.HideBanner ("TopBanner");
			}
			
			Instance.SkyBackdrop.SetScreenRectangle (new Rectangle (0, -BaseCameraY, PixGame.Instance.ScreenWidth, PixelScale * 56));
                        
			if (saveData.ShowHowTo) {
				Instance.SkyBackdrop.SetScreenRectangle (new Rectangle (0, -BaseCameraY, PixGame.Instance.ScreenWidth, PixelScale * 96));

				PauseGame ();
				PixGame.Instance.PushGameState ("HowToPlay", false, delegate {
					ResumeGame();
					Instance.SkyBackdrop.SetScreenRectangle (new Rectangle (0, -BaseCameraY, PixGame.Instance.ScreenWidth, PixelScale * 56));
				});
			}
			
			player.Enabled = true;
			player.TutorialEnabled = saveData.TutorialEnabled; 
			
			resetUI.Visible = false;
			inputButtonStack.Visible = true;

			bottomLetterBox.Visible = false;
			UserInterface.NeedLayoutUpdate = true;

			gameUIDock.Visible = true;
			BackgroundColor = PixColor.Black;
			
			player.StartRunning ();
			
			cameraFollowsPlayer = true;

			// Runs a full garbage collection between setup and play.
			System.GC.Collect ();
			
			StartMusic ();
		}

		public void WinGame () {
			// Awards the completion trophy matching the current difficulty.
			switch (difficultyMode) {
				case EDifficultyMode.Normal:
					AwardTrophy ("NormalComplete");
					break;
				case EDifficultyMode.Hard:
					AwardTrophy ("HardComplete");
					break;
				case EDifficultyMode.Brutal:
					AwardTrophy ("BrutalComplete");
					break;
			}
		}
		
		public bool CheckPoint (float position, bool isFreebie) {
			// Goes through the property so the seed and the save slot are updated as well.
			Instance.CheckPointPosition = position;
			
			return true;
		}

		/// <summary>
		/// Bumps NoCigar, then marks the midpoint as reached for the current difficulty's slot and
		/// every lower-indexed slot, saving the unscaled midpoint in each. It also sets the session
		/// checkpoint to the midpoint and makes future resets start at the saved checkpoint.
		/// </summary>
		public void EnableMidPoint () {
			Instance.BumpTrophy ("NoCigar");
            
			for (int i = (int)difficultyMode; i >= 0; --i) {
				saveData.MidPointEnabled [i] = true;
				saveData.CheckPointPosition [i] = Room.MidPointPosition / PixelScale;
			}

			startAtSavedCheckpoint = true;
			CheckPointPosition = Room.MidPointPosition;
		}

		/// <summary>
		/// Adds one toward the trophy's goal and awards it once NumberAcheived reaches
		/// NumberToAchieve. A trophy without a NumberToAchieve value is awarded on the first bump,
		/// as that value defaults to 1. Returns true only when this call awarded the trophy, and
		/// throws KeyNotFoundException for an unknown name.
		/// </summary>
		public bool BumpTrophy (string name) {
			Trophy trophy = trophies [name];
			
			if (trophy.Awarded)
				return false;
			
			trophy.NumberAcheived += 1;
			
			if (trophy.NumberAcheived >= trophy.NumberToAchieve) {
				AwardTrophy (name);

				return true;
			}

			// The unlock check runs only on bumps that did not award the trophy; for example, a
			// trophy needing 5 bumps to award and 2 to unlock becomes visible on the second bump.
			if (!trophy.Unlocked && trophy.NumberAcheived >= trophy.NumberToUnlock) {
				UnlockTrophy (name);
			}
			
			return false;
		}

		/// <summary>
		/// A no-op for a trophy that is already unlocked. Otherwise it records the name in the save
		/// data, plays the trophy sound and shows the in-game banner. An unknown name throws
		/// KeyNotFoundException.
		/// </summary>
		public void UnlockTrophy (string name) {
			Trophy trophy = trophies [name];

			if (trophy.Unlocked)
				return;
			
			trophy.Unlocked = true;
			saveData.UnlockedTrophies.Add (name);
			
			PlaySound ("Trophy");
			trophyInGameDisplay.ShowTrophy (trophy);
			UserInterface.NeedLayoutUpdate = true;
		}

		/// <summary>
		/// A no-op for a trophy that is already awarded. Otherwise it marks the trophy unlocked and
		/// awarded, records it in the save data, announces it and refreshes the displayed trophy
		/// score.
		/// </summary>
		public void AwardTrophy (string name) {
			Trophy trophy = trophies [name];
			
			if (trophy.Awarded)
				return;
			
			trophy.Unlocked = true;
			trophy.Awarded = true;
			saveData.AwardedTrophies.Add (name);
			
			PlaySound ("Trophy");
			trophyInGameDisplay.ShowTrophy (trophy);
			UserInterface.NeedLayoutUpdate = true;
			
			UpdateGamerDisplay ();
		}
		
		/// <summary>
		/// Replaces any shake in progress; Update counts the seconds down and Draw applies the
		/// jitter while they remain.
		/// </summary>
		public void ShakeCamera (float dx, float dy, float shakeSeconds) {
			cameraShakeDX = dx;
			cameraShakeDY = dy;
			cameraShakeSeconds = shakeSeconds;
		}

		public void ShowBackButton () {
			backButton.Visible = true;
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public void HideBackButton () {
			backButton.Visible = false;
		}
		
		/// <summary>
		/// Fades, the trophy banner and the engine update run before the pause check, so they keep
		/// advancing while paused. The camera, end-of-run countdown, distance stats, rooms and
		/// particles do not.
		/// </summary>
		public override void Update (float secondsElapsed) {
			bool pauseRequested = false;
			
			if (fadeSeconds > 0) {
				fadeSeconds -= secondsElapsed;
				
				if (fadeSeconds <= 0) {
					fadeSeconds = 0;
					StopBackgroundMusic ();
				} else {
				}
			}
			
			screenFade.Update (secondsElapsed);

			trophyInGameDisplay.Update (secondsElapsed);
			
			base.Update (secondsElapsed);

			if (Paused)
				return;
			
			if (cameraFollowsPlayer) {
				// Keeps the player a fixed offset from the left edge, truncated to whole pixels:
				// player.X 1000.7 with an offset of 100 gives CameraX 900.
				float offsetCameraX = player.X - PlayerScreenOffset;

				CameraX = (int)offsetCameraX;
				CameraY = BaseCameraY;
			}
			
			if (cameraShakeSeconds > 0) {
				cameraShakeSeconds -= secondsElapsed;
			}
			
			// When the countdown expires, the "Credits" state is re-entered with a fade-in, and
			// "InGame" shows the reset screen or restarts at once. In any other state the flag
			// just clears.
			if (doEndGame) {
				endGameSeconds -= secondsElapsed;
				
				if (endGameSeconds <= 0) {
					doEndGame = false;
					if (CurrentGameStateName == "Credits") {
						FadeIn (0.5f);
						
						SetGameState ("Credits");
					} else if (CurrentGameStateName == "InGame") {
						if (showResetUI) {
							ShowResetUI ();
						} else {
							EndGame (false);
						}
					}
				}
			}

			if (CurrentGameStateName == "InGame") {
				// Distance is CameraX in art pixels, and the minimap and stats use tens of those.
				// CameraX 6000 at scale 4 gives 1500 art pixels and 150 units.
				int distance = (int)(CameraX / PixelScale);
				maxPenetration = System.Math.Max (distance, maxPenetration);
				
				miniMap.SetDistance (distance / 10);
				
				float position = CameraX / (PixelScale * 10);	
				float statChange = position - lastPosition;
				int actualDistance = distance / 10;

				// Only forward steps smaller than 10 units count toward stats, so camera jumps
				// from resets or StopGame's parking add nothing.
				stats.SetDistance (actualDistance, statChange > 0 && statChange < 10 ? statChange : 0);
				
				lastPosition = position;
				
				// Called every frame past the threshold; once awarded, BumpTrophy returns early.
				if (Room.IsInfinite && actualDistance > 1500) {
					BumpTrophy ("Survivor");
					
					if (actualDistance > 3000) {
						BumpTrophy ("Survivorer");
					}
				}
			}

			if (CurrentGameStateName == "InGame" || CurrentGameStateName == "TitleSequence") {
				Room.UpdateRooms ();
			}
			
			pixelParticlSystem.Update (secondsElapsed);
			dustParticleSystem.Update (secondsElapsed);

			// pauseRequested is set to false at the top of this method, so this block never runs.
			if (pauseRequested) {
				PauseGame ();

				pauseRequested = false;
			}
		}

		PixDrawable blackBar = null;

		public override void DrawImages () {
			if (blackBar == null) {
				blackBar = new PixDrawable () { Image = PixImageGen.CreateSinglePixelImage (PixColor.Black), Y = 384, Depth = 0, DrawAbsolute = true };
				blackBar.SrcRectangle = new Rectangle (0, 0, 800, 96);
			}

			// Rooms are also drawn while the InGame state is suspended, so the level stays visible
			// under overlays pushed on top of it.
			if (CurrentGameStateName == "InGame" || CurrentGameStateName == "TitleSequence" || GetGameState ("InGame").Suspended) {
				Room.DrawRooms ();
			}
			
			pixelParticlSystem.Draw ();
			dustParticleSystem.Draw ();
			
			ClearDepth ();
			base.DrawImages ();
			
			// The fade overlay is drawn last so that it covers everything drawn before it.
			screenFade.Draw ();
		}
		
		void ShowResetUI () {
			// The reset screen is told whether an in-session checkpoint exists.
			resetUI.Show (checkPointPosition > 0);
		}
		
		public void ShowPauseUI () {
			// Resets the pause menu before pushing the Paused state over the game.
			pauseDisplay.ResetMenu ();
			
			PushGameState ("Paused", false);
		}
		
		bool wasPaused = false;
		
		/// <summary>
		/// The popup joins the root dock and becomes the active input element until ClosePopup.
		/// </summary>
		public void ShowPopup (UIElement popup) {
			mainDock.Children.Add (popup);
			UserInterface.PushActiveInputElement (popup);

			UserInterface.NeedLayoutUpdate = true;
			
			++numPopups;
		}
		
		/// <summary>
		/// Pops whichever element is on top of the input stack, whatever popup is passed, so popups
		/// must be closed in the reverse order they were opened.
		/// </summary>
		public void ClosePopup (UIElement popup) {
			UserInterface.PopActiveInputElement ();
			mainDock.Children.Remove (popup);
			
			--numPopups;
		}
		
		/// <summary>
		/// Convenience overloads that build a Popup from DialogInput entries and show it through
		/// ShowPopup(UIElement).
		/// </summary>
		public void ShowPopup (string text, params DialogInput[] inputs) {
			Popup popup = new Popup (text, inputs);
			
			ShowPopup (popup);
		}
		
		public void ShowPopup (string text, string closeText, string closeInput, Action exitAction) {
			Popup popup = new Popup (text,
				new DialogInput { Text = closeText, ButtonName = closeInput, Action = exitAction });
			
			ShowPopup (popup);
		}
		
		public void ShowPopup (string text, string yesText, string yesInput, Action yesAction, string noText, string noInput, Action noAction) {
			Popup popup = new Popup (text,
				new DialogInput { Text = yesText, ButtonName = yesInput, Action = yesAction },
				new DialogInput { Text = noText, ButtonName = noInput, Action = noAction }
			);
			
			ShowPopup (popup);
		}
		
		/// <summary>
		/// The reset choice is bound to "Continue" and the cancel choice to "MenuBack".
		/// </summary>
		public void ShowResetAreYouSurePopup (string resetText, Action resetAction, Action cancelAction) {
			Instance.ShowPopup ("This will result in a loss of progress.\nAre you sure?",
				resetText, "Continue", resetAction,
				"Oops - no!", "MenuBack", cancelAction);
		}
		
		public void ShowStats (bool showStreak) {
			// The stats screen is filled from the accumulator before its state is pushed.
			statsDisplay.SetStats (stats, showStreak);
			PushGameState ("Stats");
		}
	}
}
