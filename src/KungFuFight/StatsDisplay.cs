/*
 * Records gameplay counts twice, once for the whole lifetime and once for the streak since the
 * last death, and shows either set in an on-screen panel. StatsAccumulator holds two StatsData
 * instances, and every Add or Set call updates both in step. StatsDisplay builds one
 * label-and-value row per StatsData property at construction. Each value is a PropertyTextBlock
 * that reads its property by reflection, so SetStats only has to pick which StatsData to show and
 * refresh every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PixelEngine;

namespace KungFuFight
{
	/* Stores basic data (not the accumulator that does the per-frame calcuations) */
	public class StatsData
	{
		private int numDeaths;
		private int distanceRun;
		private int maxDistance;		
		private int enemiesKilled, enemiesSpared, kickKills, slideKills, decorationsBroken, chandaliers;

		public int NumDeaths { get { return numDeaths; } set { numDeaths = value; } }
		public int DistanceRun { get { return distanceRun; } set { distanceRun = value; } }
		public int MaxDistance { get { return maxDistance; } set { maxDistance = value; } }

		public int EnemiesKilled { get { return enemiesKilled; } set { enemiesKilled = value; } }
		public int EnemiesSpared { get { return enemiesSpared; } set { enemiesSpared = value; } }
		public int KickKills { get { return kickKills; } set { kickKills = value; } }
		public int SlideKills { get { return slideKills; } set { slideKills = value; } }
		public int DecorationsBroken { get { return decorationsBroken; } set { decorationsBroken = value; } }
		public int Chandaliers { get { return chandaliers; } set { chandaliers = value; } }

		/// <summary>
		/// Resets every counter to zero, including the maximum distance.
		/// </summary>
		public void Clear()
		{
			numDeaths = 0; distanceRun = 0; maxDistance = 0; enemiesKilled = 0;
			enemiesSpared = 0; kickKills = 0; slideKills = 0;decorationsBroken = 0;chandaliers = 0;			
		}
	}

	/* Accumulates stats for lifetime, and current streak (since last death) */
	public class StatsAccumulator
	{
		/// <summary>
		/// Starts null and must be assigned through LifetimeData before any Add or Set method runs,
		/// since each of them dereferences it.
		/// </summary>
		private StatsData lifetimeData;

		public StatsData LifetimeData { get { return lifetimeData; } set { lifetimeData = value; } }
		public StatsData StreakData { get { return streakData; } set { streakData = value; } }

		/// <summary>
		/// Created here, unlike lifetimeData, so a new accumulator starts with an empty streak.
		/// </summary>
		StatsData streakData = new StatsData();
		/// <summary>
		/// Carries the fractional part of distance between SetDistance calls.
		/// </summary>
		float distanceAccumulator = 0;

		public void AddDeath()
		{
			lifetimeData.NumDeaths++;
			streakData.NumDeaths++;
		}
	
		/// <summary>
		/// Adds delta to the accumulator and, once it exceeds 1, counts one unit of distance run
		/// and keeps the remainder: with delta 0.4 per call the totals go 0.4, 0.8, 1.2, so the
		/// third call adds one and leaves 0.2. At most one unit is counted per call, and a total of
		/// exactly 1 waits for the next call. The distance argument only feeds the two running
		/// maxima.
		/// </summary>
		public void SetDistance(int distance,float delta)
		{
			distanceAccumulator += delta;
			if (distanceAccumulator > 1)
			{
				lifetimeData.DistanceRun++;
				streakData.DistanceRun++;
				distanceAccumulator--;
			}
			
			lifetimeData.MaxDistance = Math.Max(lifetimeData.MaxDistance, distance);
			streakData.MaxDistance = Math.Max(streakData.MaxDistance, distance);
		}
		
		public void AddKill()
		{
			lifetimeData.EnemiesKilled++; streakData.EnemiesKilled++;
		}
		
		public void AddKickKill()
		{
			lifetimeData.KickKills++; streakData.KickKills++;
		}
		
		public void AddSlideKill()
		{
			lifetimeData.SlideKills++; streakData.SlideKills++;
		}

		public void AddSpare()
		{
			lifetimeData.EnemiesSpared++; streakData.EnemiesSpared++;
		}
		
		public void AddDecoration()
		{
			lifetimeData.DecorationsBroken++; streakData.DecorationsBroken++;
		}
		
		public void AddChandalier()
		{
			lifetimeData.Chandaliers++; streakData.Chandaliers++;
		}
	}

	// Displays a property of an object as text.
	public class PropertyTextBlock : TextBlock
	{
		/// <summary>
		/// Null when the constructor's name matches no public property of the type, so that name
		/// must exist for Update to work.
		/// </summary>
		PropertyInfo propertyInfo;

		public PropertyTextBlock(Type type,string propertyName)
		{
			propertyInfo = type.GetProperty(propertyName);
		}

		/// <summary>
		/// Reads the property from obj by reflection and shows its ToString result; obj must be of
		/// the type given to the constructor.
		/// </summary>
		public void Update(object obj)
		{
			Text = propertyInfo.GetValue(obj,null).ToString();
		}
	}

	/* Displays statistics on current run and lifetime */
	public class StatsDisplay : Dock
	{
		TextBlock headerText;
		VerticalStack propertyStack;
		/// <summary>
		/// Row for the death count, kept so SetStats can hide it in streak mode.
		/// </summary>
		UIElement deathsProperty;

		/// <summary>
		/// Value blocks of all rows, in the order they were added, refreshed together by SetStats.
		/// </summary>
		List<PropertyTextBlock> properties = new List<PropertyTextBlock>();

		public StatsDisplay()
		{
			Width = KungFuGame.OutlineBoxWidth;
			Height = KungFuGame.OutlineBoxHeight;

			HorizontalAlignment = EHorizontalAlignment.CENTER;
			VerticalAlignment = EVerticalAlignment.CENTER;

			propertyStack = new VerticalStack();
			propertyStack.HorizontalPadding = 15 * PixGame.PixelScale;
			propertyStack.VerticalPadding = 8 * PixGame.PixelScale;
			propertyStack.HorizontalAlignment = EHorizontalAlignment.LEFT;
			Children.Add(propertyStack);
			
			headerText = new TextBlock();
			headerText.HorizontalAlignment = EHorizontalAlignment.LEFT;
			propertyStack.Children.Add(headerText);

			// Rows appear in the stack in call order, below the header.
			deathsProperty = AddProperty("NumDeaths","Deaths");			
			AddProperty("DistanceRun","Total Distance Run");
			AddProperty("MaxDistance","Max Distance Reached");

			AddProperty("EnemiesKilled","Enemies Killed");
			AddProperty("KickKills","Jump-kick Kills");
			AddProperty("SlideKills","Slide-kick Kills");			
			AddProperty("EnemiesSpared","Enemies Spared");
			AddProperty("DecorationsBroken","Items Smashed");
			AddProperty("Chandaliers","Chandaliers Swung On");		
		}

		// Add a property to the display. Property name must be public on StatsData.
		public UIElement AddProperty(string propertyName,string displayName)
		{
			HorizontalStack stack = new HorizontalStack();
			stack.VerticalPadding = PixGame.PixelScale / 2;

			stack.Children.Add(new TextBlock() { Text = displayName + ":  ", TextColor = new PixColor(255, 255, 0, 255) });

			PropertyTextBlock propertyTextBlock = new PropertyTextBlock(typeof(StatsData), propertyName);
			properties.Add(propertyTextBlock);
			stack.Children.Add(propertyTextBlock);
			
			propertyStack.Children.Add(stack);

			return stack;
		}

		// Set the data to display based.
		public void SetStats(StatsAccumulator statsAccumulator, bool showStreak)
		{
			Visible = true;

			// What am I displaying?
			StatsData toDisplay;
			if (showStreak)
			{
				headerText.Text = "Staticstics for current streak:\n";
				toDisplay = statsAccumulator.StreakData;
				deathsProperty.Visible = false; // death count would have to be 0.
			}
			else
			{
				headerText.Text = "Statistics:\n";
				toDisplay = statsAccumulator.LifetimeData;
				deathsProperty.Visible = true;
			}

			// Every row reads the same StatsData, so the panel shows one consistent set.
			foreach (PropertyTextBlock prop in properties)
				prop.Update(toDisplay);

			PixelEngine.PixGame.Instance.UserInterface.NeedLayoutUpdate = true; // need to update layout manually because .Text isn't a dependency property.
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			// Either button plays the menu sound and clears pressed input before leaving this game
			// state.
			if ( inputManager.WasClicked("Continue") || inputManager.WasClicked("MenuBack") )
			{
				PixGame.Instance.PlaySound("MenuMove");
				PixelEngine.PixGameBase.InputManager.ClearPressed();				
				PixelEngine.PixGame.Instance.PopGameState();
			}
		}
	}

}
