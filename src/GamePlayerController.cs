/*
 * Runs a round of play as a phase number: 0 idle at the menu, 9 during a timed transition, 1
 * waiting to deploy the target prefab, and 2 while it is active. GameStart goes from 0 to 9 to 1,
 * Update spawns the prefab and sets 2, TargetLost drops back to 1, and GameClear or GameAbort run
 * CleanupGame, which reports to ScoreManager and returns to 0 and the menu.
 */
using System.Collections;
using UnityEngine;

public class GamePlayerController : MonoBehaviour {
	public GameObject itsIronCicada;
	public GUIStyle itsGuideStyle;
	public GUIStyle itsDimStyle;
	public Texture2D itsGuidePicture;
	
	private Transform itsTransform;
	private ObjectFollower itsObjectFollower;
	private ScoreManager itsScoreManager;
	private MenuManager itsMenuManager;
	private MaskPlaneController itsMaskPlane;
	private int itsPlayerPhase;
	private float itsDeployTime;
	private float itsGuideTime;
	private Matrix4x4 itsGuiMatrix;
	
	public void Awake () {
		itsTransform = transform;
		itsScoreManager = GetComponent<ScoreManager>();
		itsMenuManager = GetComponent<MenuManager>();
		
		itsPlayerPhase = 0;
		itsGuideTime = 0;
	}
	
	/// <summary>
	/// The menu opens one second after the follower, mask plane and GUI matrix are fetched.
	/// </summary>
	public IEnumerator Start () {
		itsObjectFollower = Camera.main.GetComponent<ObjectFollower>();
		itsObjectFollower.SetOwner(this);
		
		itsMaskPlane = itsTransform.Find("MaskPlane").GetComponent<MaskPlaneController>();
		
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		
		yield return new WaitForSeconds(1.0f);
		
		itsMenuManager.MenuStart();
	}
	
	public void Update () {
		switch (itsPlayerPhase) {
			case 1:
				// Deploy time is 0.5 s after GameStart or 2 s after TargetLost; once it passes,
				// the prefab spawns at the player's position.
				if (Time.time > itsDeployTime) {
					itsPlayerPhase = 2;
					Instantiate(itsIronCicada, itsTransform.position, Quaternion.identity);
				}
				// Abort is ignored when Void also went down this frame.
				if (Input.GetButtonDown("Abort") && !Input.GetButtonDown("Void")) GameAbort();
				break;
			case 2:
				if (Input.GetButtonDown("Abort") && !Input.GetButtonDown("Void")) GameAbort();
				break;
		}
	}

	public void OnGUI () {
		if (Time.time < itsGuideTime) {
			GUI.matrix = itsGuiMatrix;
			GUI.DrawTexture(new Rect(25.0f, 25.0f, 200.0f, 100.0f), itsGuidePicture);
			
			// The control lines are bright only in phase 2; the abort line below stays bright up
			// to phase 2 and dims during the cleanup phase 9.
			GUIStyle guideStyle = (2 != itsPlayerPhase) ? itsDimStyle : itsGuideStyle;
			
			GUI.Label(new Rect(35.0f, 35.0f, 180.0f, 20.0f), "矢印キーで移動", guideStyle);
			GUI.Label(new Rect(35.0f, 55.0f, 180.0f, 20.0f), "空白キーでTriShot", guideStyle);
			GUI.Label(new Rect(35.0f, 75.0f, 180.0f, 20.0f), "[control]キーでGhostShot", guideStyle);
			
			guideStyle = (2 < itsPlayerPhase) ? itsDimStyle : itsGuideStyle;
			
			GUI.Label(new Rect(35.0f, 95.0f, 180.0f, 20.0f), "[esc]キーで強制中断", guideStyle);
		}
	}
	
	public void StartPosition (Vector2 thePosition) {
		if (0 == itsPlayerPhase) itsTransform.position = thePosition;
	}
	
	public IEnumerator GameStart () {
		if (0 == itsPlayerPhase) {
			// Phase 9 rejects a repeat GameStart or StartPosition while the mask lifts; play
			// begins 0.7 s after the call.
			itsPlayerPhase = 9;
			yield return new WaitForSeconds(0.2f);
			
			itsMaskPlane.MaskOff();
			yield return new WaitForSeconds(0.5f);
			
			itsPlayerPhase = 1;
			
			itsScoreManager.GameEnter();
			
			itsDeployTime = Time.time + 0.5f;
			itsGuideTime = Time.time + 10.0f;
		}
	}
	
	public void TargetLost () {
		if (2 == itsPlayerPhase) {
			itsPlayerPhase = 1;
			itsDeployTime = Time.time + 2.0f;
		}
	}
	
	public void GameClear () {
		if (0 < itsPlayerPhase) StartCoroutine(CleanupGame(true));
	}
	
	public void GameAbort () {
		if (0 < itsPlayerPhase) StartCoroutine(CleanupGame(false));
	}

	private IEnumerator CleanupGame (bool theClearFlag) {
		itsPlayerPhase = 9;

		itsScoreManager.GameExit(theClearFlag);

		itsMaskPlane.MaskOn();

		// Both branches wait 2 s in total before the target is destroyed; an abort hides the guide
		// after 0.2 s, a clear only at the end.
		if (theClearFlag) {
			yield return new WaitForSeconds(2.0f);
			itsGuideTime = 0;
		}
		else {
			yield return new WaitForSeconds(0.2f);
			itsGuideTime = 0;
			yield return new WaitForSeconds(1.8f);
		}
		
		itsObjectFollower.DestroyTarget();
		itsPlayerPhase = 0;

		itsMenuManager.MenuStart();
	}

	public bool IsTargetActive () {
		return (2 == itsPlayerPhase);
	}

	public void ChangeGuiMatrix (Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
