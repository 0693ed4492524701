// Stand-in for Unity's AudioSource: nothing is heard; each clip played is shown as "sound: <clip name>".
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			Host.Show("sound", clip.name + (loop ? " (loop)" : string.Empty));
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
			{
				Host.Show("sound", clip.name);
			}
		}
	}
}
