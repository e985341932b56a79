using UnityEngine;

public class Sound : MonoBehaviour {
	public static Sound Instance;
	/// <summary>
	/// Sound effects are on at each start; the sound icon turns them off and on.
	/// </summary>
	public static bool SoundSfx = true;
	public AudioClip[] _Clips;
	private AudioSource _source;

	void Awake () {
		Instance = this;
		SoundSfx = true;
		_source = gameObject.AddComponent<AudioSource> ();
	}

	public void PlaySoundFX (int i) {
		if (SoundSfx)
			_source.PlayOneShot (_Clips [i]);
	}
}
