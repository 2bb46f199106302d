using Microsoft.Xna.Framework.Audio;

namespace PixelEngine
{
	/// <summary>
	/// A sound started with PixGame.StartSound; a looping one plays until stopped.
	/// </summary>
	public class PixSoundInstance
	{
		SoundEffectInstance instance;

		public PixSoundInstance(SoundEffectInstance instance)
		{
			this.instance = instance;
		}

		public void Stop()
		{
			instance.Stop();
		}

		public void SetVolume(float volume)
		{
			instance.Volume = volume * PixGame.Instance.MasterVolume;
		}
	}
}
