// Stand-in for UnityEngine (engine, audio): AudioSource and AudioClip, no sound, plays printed, for running the scripts without Unity.
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		// Stand-in: a silent clip with a name.
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	// Each play prints "[sound] play <clip>" (with " volume <v>" when not 1), each stop of a playing source "[sound] stop <clip>".
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		bool playing;

		public bool isPlaying { get { return playing; } }

		static string Name(AudioClip c)
		{
			return c != null ? c.name : "(none)";
		}

		public void Play()
		{
			playing = true;
			Engine.Print("[sound] play " + Name(clip) + (volume != 1f ? string.Format(CultureInfo.InvariantCulture, " volume {0:0.##}", volume) : ""));
		}

		public void Stop()
		{
			if (playing) {
				Engine.Print("[sound] stop " + Name(clip));
			}
			playing = false;
		}
	}
}
