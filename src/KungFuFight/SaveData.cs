/*
 * Keeps one UserSaveData per user name and exposes the selected one through forwarding properties.
 * SetUser must be called before any forwarding property is used, since they all dereference
 * activeData, which starts null. Only UserData is written by XmlSerializer: the forwarders carry
 * XmlIgnore, and Stats has no setter. The setters for rumble, music volume, music enabled and
 * music override also push the value into PixGame, so the running game changes at once; the other
 * setters only store it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    /// <summary>
    /// In the game class:  
    /// PixXmlSerializer serializer = new PixXmlSerializer();
    /// serializer.Serialize(saveData);
    /// </summary>
    public class SaveData
	{
        /// <summary>
        /// List of user data.  This handles all the required switching.
        /// </summary>
        public List<UserSaveData> UserData { get { return userData; } set { userData = value; } }


        #region Proxy Properties


        [XmlIgnore]
        public StatsData Stats { get { return activeData.Stats; } }

        [XmlIgnore]
        public bool RumbleEnabled { get { return activeData.RumbleEnabled; }
            // Sets PixGame.InputManager first, then the active save, so the live setting and the
            // saved one hold the same value.
            set { PixGame.InputManager.RumbleEnabled = value; activeData.RumbleEnabled = value; }
        }

        [XmlIgnore]
        public float MusicVolume { get { return activeData.MusicVolume; }
            set { PixGame.Instance.MusicVolume = value; activeData.MusicVolume = value; }
        }

        [XmlIgnore]
        public bool MusicEnabled
        {
            get { return activeData.MusicEnabled; }
            set { PixGame.Instance.MusicEnabled = value; activeData.MusicEnabled = value; }
        }


        [XmlIgnore]
        public bool TutorialEnabled { get { return activeData.TutorialEnabled; }
            // Stored only; nothing in the running game is told of the change here.
            set { activeData.TutorialEnabled = value; }
        }

        [XmlIgnore]
        public bool MusicOverrideEnabled
        {
            get { return activeData.MusicOverrideEnabled; }
            set { PixGame.Instance.MusicOverrideEnabled = value; activeData.MusicOverrideEnabled = value; }
        }

        [XmlIgnore]
        public bool ShowHowTo { get { return activeData.ShowHowTo; }
            set { activeData.ShowHowTo = value; }
        }

        [XmlIgnore]
        public List<string> UnlockedTrophies
        {
            get { return activeData.UnlockedTrophies; }
            set { activeData.UnlockedTrophies = value; }
        }

        [XmlIgnore]
        public List<string> AwardedTrophies
        {
            get { return activeData.AwardedTrophies; }
            set { activeData.AwardedTrophies = value; }
        }

        /// <summary>
        /// These arrays belong to the active save, which creates them with 4 entries each.
        /// Assigning replaces the whole array rather than copying into it.
        /// </summary>
        [XmlIgnore]
        public bool[] MidPointEnabled { get { return activeData.MidPointEnabled; } set { activeData.MidPointEnabled = value; } }

        [XmlIgnore]
        public float[] CheckPointPosition { get { return activeData.CheckPointPosition; } set { activeData.CheckPointPosition = value; } }

        [XmlIgnore]
        public List<string> QuipsQuipped { get { return activeData.QuipsQuipped; } set { activeData.QuipsQuipped = value; } }

        [XmlIgnore]
        public int SaveVersion { get { return activeData.SaveVersion; } set { activeData.SaveVersion = value; } }


        #endregion

        /// <summary>
        /// Null until SetUser runs; every forwarding property reads through it.
        /// </summary>
        UserSaveData activeData;

        /// <summary>
        /// Starts empty; SetUser appends a new entry for each unknown name.
        /// </summary>
        List<UserSaveData> userData = new List<UserSaveData>();
        /// <summary>
        /// Sets the active save based on the user name.  If there is no matching
        /// name, then a new save is created with the default settings.
        /// How the names are passed in however is up to you.
        /// </summary>
        /// <param name="userName"></param>
        public void SetUser(string userName)
        {
            // Linear search with case-sensitive string equality; if two entries share a name, the
            // first one in the list wins.
            foreach (UserSaveData existing in userData)
            {
                if (existing.UserName == userName)
                {
                    activeData = existing;
                    // A restored save's music options take effect in the running game.
                    MusicEnabled = existing.MusicEnabled;
                    // Assigned through the forwarding setters, which also write the same values
                    // back into activeData.
                    MusicVolume = existing.MusicVolume;
                    return;
                }
            }
            // A new user starts from UserSaveData's field defaults, which are not pushed into
            // PixGame here.
            activeData = new UserSaveData();
            activeData.UserName = userName;
            // Appended so the new user is part of UserData the next time it is serialized.
            userData.Add(activeData);
        }
	}

    /// <summary>
    /// All saved data for a user.
    /// </summary>
    public class UserSaveData
    {

        /// <summary>
        /// The user name for the save so if you want a new account
        /// you can get it.
        /// </summary>
        public string UserName { get { return userName; } set { userName = value; } }

        /// <summary>
        /// The save for everything.
        /// </summary>
        public StatsData Stats { get { return stats; } set { stats = value; } }
        /// <summary>
        /// Each property is a plain pass-through to the backing field below; the defaults live in
        /// those field initializers.
        /// </summary>
        public bool RumbleEnabled { get { return rumbleEnabled; } set { rumbleEnabled = value; } }
        public float MusicVolume { get { return musicVolume; } set { musicVolume = value; } }
        public bool MusicEnabled { get { return musicEnabled; } set { musicEnabled = value; } }
        public bool MusicOverrideEnabled { get { return musicOverrideEnabled; } set { musicOverrideEnabled = value; } }
        public bool TutorialEnabled { get { return tutorialEnabled; } set { tutorialEnabled = value; } }
        public bool ShowHowTo { get { return showHowTo; } set { showHowTo = value; } }
        public List<string> UnlockedTrophies { get { return unlockedTrophies; } set { unlockedTrophies = value; } }
        public List<string> AwardedTrophies { get { return awardedTrophies; } set { awardedTrophies = value; } }
        public bool[] MidPointEnabled { get { return midPointEnabled; } set { midPointEnabled = value; } }
        public float[] CheckPointPosition { get { return checkPointPosition; } set { checkPointPosition = value; } }
        public List<string> QuipsQuipped { get { return quipsQuipped; } set { quipsQuipped = value; } }
        public int SaveVersion { get { return saveVersion; } set { saveVersion = value; } }

        string userName = "Guest";
        /// <summary>
        /// Read when the object is constructed, so a new save copies the current rumble setting.
        /// PixGame.InputManager must already exist, including when XmlSerializer creates instances
        /// while loading.
        /// </summary>
        bool rumbleEnabled = PixGame.InputManager.RumbleEnabled;
        /// <summary>
        /// Defaults to the game's MasterVolume, not its MusicVolume.
        /// </summary>
        float musicVolume = PixGame.Instance.MasterVolume;
        bool musicEnabled = true;
        bool musicOverrideEnabled = false;
        bool tutorialEnabled = true;
        bool showHowTo = true;
        List<string> unlockedTrophies = new List<string>();
        List<string> awardedTrophies = new List<string>();
        /// <summary>
        /// Both arrays start with 4 entries, all false and all 0 respectively, as C# zero-fills new
        /// arrays.
        /// </summary>
        bool[] midPointEnabled = new bool[4];
        float[] checkPointPosition = new float[4];
        StatsData stats = new StatsData();
        List<string> quipsQuipped = new List<string>();
        int saveVersion = 0;
    }
}
