using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Browser;
using Store;

namespace PixelEngine
{
	/// <summary>
	/// The game's services on this console: sound and music, saves, the store's trial, URLs and exit.
	/// </summary>
	public partial class PixGame
	{
		Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
		Dictionary<string, SoundEffect> music = new Dictionary<string, SoundEffect>();
		SoundEffectInstance backgroundMusic;
		float masterVolume = 1, musicVolume = 1;
		bool musicEnabled = true;

		#region Sound and music

		public float MasterVolume
		{
			get { return masterVolume; }
			set { masterVolume = value; ApplyMusicSettings(); }
		}

		public float MusicVolume
		{
			get { return musicVolume; }
			set { musicVolume = value; ApplyMusicSettings(); }
		}

		public bool MusicEnabled
		{
			get { return musicEnabled; }
			set { musicEnabled = value; ApplyMusicSettings(); }
		}

		public bool MusicOverrideEnabled { get; set; }

		public void AddSound(string name)
		{
			sounds[name] = LoadSound(DefaultSoundPath + "\\" + name);
		}

		public void AddMusic(string name)
		{
			AddMusic(name, DefaultMusicPath + "\\" + name);
		}

		public void AddMusic(string name, string path)
		{
			music[name] = LoadSound(path);
		}

		SoundEffect LoadSound(string path)
		{
			return SoundEffect.FromFile(GetContentPath(path + ".wav"));
		}

		public void PlaySound(string name)
		{
			sounds[name].Play(MasterVolume, 0, 0);
		}

		public PixSoundInstance StartSound(string name, bool loop)
		{
			SoundEffectInstance instance = sounds[name].CreateInstance();
			instance.IsLooped = loop;
			instance.Volume = MasterVolume;
			instance.Play();
			return new PixSoundInstance(instance);
		}

		/// <summary>
		/// Loops the track; while music is disabled it waits stopped until MusicEnabled is set again.
		/// </summary>
		public void PlayBackgroundMusic(string name)
		{
			StopBackgroundMusic();
			backgroundMusic = music[name].CreateInstance();
			backgroundMusic.IsLooped = true;
			ApplyMusicSettings();
		}

		public void StopBackgroundMusic()
		{
			if (backgroundMusic != null)
			{
				backgroundMusic.Dispose();
				backgroundMusic = null;
			}
		}

		void ApplyMusicSettings()
		{
			if (backgroundMusic == null)
				return;
			backgroundMusic.Volume = MusicVolume * MasterVolume;
			if (MusicEnabled)
				backgroundMusic.Play();
			else
				backgroundMusic.Stop();
		}

		#endregion

		#region Saves

		public bool StorageIsResolved
		{
			get { return StorageIsAvailable; }
		}

		/// <summary>
		/// Throws when the save is missing or unreadable; the caller falls back to a new one.
		/// </summary>
		public object ReadSaveData(string name, Type type)
		{
			using (FileStream stream = File.OpenRead(SavePath(name + ".xml")))
				return new XmlSerializer(type).Deserialize(stream);
		}

		public void WriteSaveData(string name, object data)
		{
			using (FileStream stream = File.Create(SavePath(name + ".xml")))
				new XmlSerializer(data.GetType()).Serialize(stream, data);
		}

		#endregion

		#region Store, URLs and exit

		public bool IsTrialMode
		{
			get { return !TrialStore.IsPaid; }
		}

		/// <summary>
		/// Asks the store; a purchase comes back through GamePurchased.
		/// </summary>
		public void PurchaseGame()
		{
			TrialStore.RequestPurchase();
		}

		public void OpenUrl(string url)
		{
			WebBrowser.Open(url);
		}

		/// <summary>The studio's site, as the credits name it.</summary>
		public void ShowWebsite()
		{
			OpenUrl("http://studio-site.example");
		}

		public void Exit()
		{
			Exiting();
			Environment.Exit(0);
		}

		public virtual void Exiting()
		{
		}

		public virtual void LostControl()
		{
		}

		public virtual void GamePurchased()
		{
		}

		public virtual void UserSignedIn()
		{
		}

		public virtual void UserSignedOut()
		{
		}

		#endregion
	}
}
