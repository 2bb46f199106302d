/*
 * Holds one trophy's data for the trophy screens and has no logic of its own. TrophyDisplay and
 * TrophyElement read Unlocked to choose between the real trophy and a locked placeholder, and read
 * Awarded to choose the text and background.
 */
using PixelEngine;

namespace KungFuFight
{  
    public class Trophy
    {
        /// <summary>
        /// Font name shared by every trophy text block; both trophy displays pass it to GetFont.
        /// </summary>
        public static string Font = "Small";
        private string name;
        private string description;
        private PixImage image;
        private bool unlocked = false;
        private bool awarded = false;
        /// <summary>
        /// Progress starts at 1 needed and 0 reached; TrophyInGameDisplay shows "x of y" only when
        /// NumberToAchieve is above 1.
        /// </summary>
        private int numberToUnlock = 1;
        private int numberToAchieve = 1;
        private int numberAcheived = 0;

        private int points = 10;

        public Trophy()
        {
        }

        public string Name { 
            get { return name; } 
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public PixImage Image
        {
            get { return image;  }
            set { image = value; }
        }

        public bool Unlocked
        {
            get { return unlocked; }
            set { unlocked = value; }
        }

        public bool Awarded
        {
            get { return awarded; }
            set { awarded = value; }
        }

        public int NumberToUnlock
        {
            get { return numberToUnlock; }
            set { numberToUnlock = value; }
        }

        public int NumberToAchieve
        {
            get { return numberToAchieve; }
            set { numberToAchieve = value; }
        }

        public int NumberAcheived
        {
            get { return numberAcheived; }
            set { numberAcheived = value; }
        }

        public int Points
        {
            get { return points; }
            set { points = value; }
        }
    }
}
