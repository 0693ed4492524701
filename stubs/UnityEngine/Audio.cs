// Stand-in for Unity's AudioSource: nothing is heard; each clip played is shown as "sound: <clip name>".
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		/// <summary>True from Play (with a clip) until Stop; clips here have no length.</summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			isPlaying = true;
			Host.Show("sound", clip.name + (loop ? " (loop)" : string.Empty));
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
			{
				Host.Show("sound", clip.name);
			}
		}
	}
}
