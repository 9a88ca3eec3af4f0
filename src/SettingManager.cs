/*
 * Adjusts master volume from the SoundVol axis, shows a dial while it is being changed, and stores
 * the level as a whole percentage in PlayerPrefs once input has stopped for half a second.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour {
	public Texture2D itsVolumeBasePicture;
	public Texture2D itsVolumePointerPicture;
	
	private LoopAudio itsLoopAudio;
	private string itsPrefsAudioKey;
	private float itsAudioVolume;
	private float itsAudioAngle;
	private float itsAudioSettingTime;
	private bool isAudioSetting;
	private Matrix4x4 itsGuiMatrix;
	
	public void Awake () {
		itsLoopAudio = GetComponent<LoopAudio>();

		itsPrefsAudioKey = "UserPrefs_AudioVolume";
		itsAudioVolume = PlayerPrefs.GetInt(itsPrefsAudioKey, 30) * 0.01f;
		if (itsAudioVolume < 0) itsAudioVolume = 0;
		else if (1 < itsAudioVolume) itsAudioVolume = 1;
		// Maps volume 0 to 1 onto a 225-degree sweep, so the default 0.3 gives -45 degrees.
		itsAudioAngle = itsAudioVolume * 225 - 112.5f;
		// Kept silent until Start applies the stored level.
		AudioListener.volume = 0;

		itsAudioSettingTime = 0;		
		isAudioSetting = false;
	}

	public void Start () {
		AudioListener.volume = itsAudioVolume;
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}

	public void Update () {
		float soundVolume = !Input.GetButton("Void") ? Input.GetAxis("SoundVol") : 0.0f;
				
		// A small deflection only keeps the dial open; beyond 0.5 the volume moves at 0.1 per
		// second.
		if (0.1f < Mathf.Abs(soundVolume)) {
			itsAudioSettingTime = Time.time + 0.5f;
			if (0.5f < Mathf.Abs(soundVolume)) {
				if (0 < soundVolume) itsAudioVolume = Mathf.Min(itsAudioVolume + 0.1f * Time.deltaTime, 1.0f);
				else itsAudioVolume = Mathf.Max(itsAudioVolume - 0.1f * Time.deltaTime, 0.0f);
				
				itsAudioAngle = itsAudioVolume * 225 - 112.5f;
				AudioListener.volume = itsAudioVolume;
			}
		}
		
		// Entering the setting state starts the loop audio; leaving it stops the audio and saves
		// the level.
		if (isAudioSetting) {
			if (Time.time > itsAudioSettingTime) {
				isAudioSetting = false;
				itsLoopAudio.StopAudio(0.5f);
				PlayerPrefs.SetInt(itsPrefsAudioKey, Mathf.RoundToInt(itsAudioVolume * 100));
			}
		}
		else if (Time.time < itsAudioSettingTime) {
			isAudioSetting = true;
			itsLoopAudio.PlayAudio(0.2f);
		}
	}

	public void OnGUI () {
		if (isAudioSetting) {
			GUI.matrix = itsGuiMatrix;
			GUI.DrawTexture(new Rect(725.0f, 525.0f, 50.0f, 50.0f), itsVolumeBasePicture);
			// The pointer is drawn above its origin under a second matrix built with the current
			// angle.
			GUI.matrix = ScreenManager.GetGuiMatrix(new Vector2(0.9375f, 0.9167f), 0.1953f, itsAudioAngle);
			GUI.DrawTexture(new Rect(-5.0f, -100.0f, 10.0f, 90), itsVolumePointerPicture);
		}
	}

	public void ChangeGuiMatrix (Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}	
}
