/*
 * Shows a frame-rate indicator picture chosen each frame from how slow recent frames were, and
 * between GameStart and GameEnd records the peak particle count of the bullet emitter, printed
 * only in the editor.
 */
using UnityEngine;

public class PerformanceMonitor : MonoBehaviour {
	public Texture2D[] itsOrbPicture = new Texture2D[5];

	private float[] itsDeltatimeTable;
	private ParticleEmitter itsBulletEmitter;
	private int itsParticleCount;
	private int itsOrbIndex;
	private bool isGameActive;
	private Matrix4x4 itsGuiMatrix;
	
	public void Awake () {
		// Thresholds in seconds are zero, one, two and four 60 Hz frames, then the engine's
		// maximum delta; itsOrbPicture needs one texture per entry.
		itsDeltatimeTable = new float[] {0.0f, 0.0166666675f, 0.0166666675f * 2.0f, 0.0166666675f * 4.0f, Time.maximumDeltaTime};
		
		itsParticleCount = 0;
		itsOrbIndex = 0;
		isGameActive = false;
	}

	public void Start () {
		itsBulletEmitter = GameObject.Find("BulletEmitter").GetComponent<ParticleEmitter>();
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public void Update () {
		float maxDeltaTime = Mathf.Max(Time.deltaTime, Time.smoothDeltaTime);
		
		// Picks the highest threshold below the slower of raw and smoothed delta, so 0.04 s gives
		// index 2; a delta of zero matches nothing and keeps the previous index.
		for (int ii = 4; ii >= 0; --ii) {
			if (itsDeltatimeTable[ii] < maxDeltaTime) {
				itsOrbIndex = ii;
				break;
			}
		}
		
		if (isGameActive) {
			itsParticleCount = Mathf.Max(itsParticleCount, itsBulletEmitter.particleCount);
		}
	}
	
	public void OnGUI () {
		GUI.matrix = itsGuiMatrix;
		GUI.DrawTexture(new Rect(762, 13, 25, 25), itsOrbPicture[itsOrbIndex]);
	}

	public void GameStart () {
		itsParticleCount = 0;
		isGameActive = true;
	}
	
	public void GameEnd () {
		if (isGameActive) {
			isGameActive = false;
			if (Application.isEditor) {
				print(itsParticleCount.ToString() + " bullets");
			}
		}
	}
	
	public void ChangeGuiMatrix (Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
