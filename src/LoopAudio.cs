using UnityEngine;

/// <summary>
/// Fades the looping sound of its object in and out.
/// </summary>
public class LoopAudio : MonoBehaviour {
	private AudioSource itsAudio;
	/// <summary>
	/// Volume per second: positive while fading in, negative while fading out.
	/// </summary>
	private float itsFadeSpeed;
	
	public void Awake () {
		itsAudio = GetComponent<AudioSource>();
		itsFadeSpeed = 0;
	}
	
	public void Update () {
		if (itsAudio.isPlaying) {
			itsAudio.volume = Mathf.Min(Mathf.Max(itsAudio.volume + itsFadeSpeed * Time.deltaTime, 0), 1);
			if (itsFadeSpeed < 0 && itsAudio.volume <= 0) itsAudio.Stop();
		}
	}
	
	public void PlayAudio (float theTime) {
		itsFadeSpeed = 1 / theTime;
		if (!itsAudio.isPlaying) {
			itsAudio.volume = 0;
			itsAudio.Play();
		}
	}
	
	public void StopAudio (float theTime) {
		itsFadeSpeed = -1 / theTime;
	}
}
