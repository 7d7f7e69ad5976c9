// Stand-in for the Unity engine's audio, particle and physics components. No sound device or renderer
// is here: a sound heard and an effect emitted each report one line; colliders are spheres, met by the
// frame loop's trigger check.
namespace UnityEngine {

	public class AudioClip : Object {
	}

	public static class AudioListener {
		/// <summary>At 0 nothing is heard, so nothing is reported.</summary>
		public static float volume = 1f;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void PlayOneShot(AudioClip sound) {
			Heard(sound);
		}

		public void Play() {
			playing = true;
			Heard(clip);
		}

		public void Stop() {
			playing = false;
		}

		void Heard(AudioClip sound) {
			if(AudioListener.volume * volume > 0f) Engine.Report("sound: " + sound.name);
		}
	}

	public class ParticleSystem : Component {
		public float duration = 1f;

		public void Emit(int count) {
			Engine.Report("effect: " + gameObject.name + " emits " + count);
		}
	}

	public class Collider : Component {
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Rigidbody : Component {
		public Vector3 position { get { return transform.position; } }

		public void MovePosition(Vector3 target) {
			transform.position = target;
		}
	}
}
