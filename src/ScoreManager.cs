/*
 * Keeps a damage score for the current game, where lower is better, and a per-game table of the
 * seven best results saved in PlayerPrefs. MenuChange selects a game and loads its table,
 * GameEnter resets the score, LostScore adds damage, and GameExit either ranks the score into the
 * table on a clear or discards it on an abort. OnGUI draws the running score during play, a timed
 * status message otherwise, and the records table while the menu is active. The value 99999999
 * marks an empty slot or no valid score.
 */
using System;
using UnityEngine;

public class ScoreManager : MonoBehaviour {
	public GUIStyle itsScoreStyle;
	public GUIStyle itsRecordStyle;
	public GUIStyle itsCurrentStyle;
	
	private int itsGameId;
	private string itsGameName;
	private string itsDisplayName;
	private int itsScore;
	private int[] itsRecords;
	private int itsLastScoreIndex;
	private string[] itsPrefsKey;
	private string itsMessageText;
	private float itsMessageTime;
	private bool isGameActive;
	private bool isMenuActive;
	private bool isDisplayEnable;
	private bool isRecordCleard;
	private Matrix4x4 itsGuiMatrix;
	
	public void Awake () {
		itsGameId = -1;
		itsGameName = String.Empty;
		itsDisplayName = String.Empty;
		itsScore = 99999999;
		// Eight slots: seven are shown and saved, and the eighth only receives the entry pushed
		// out by TestScore.
		itsRecords = new int[] {99999999, 99999999, 99999999, 99999999, 99999999, 99999999, 99999999, 99999999};
		itsLastScoreIndex = 7; // PlayerRanking 8th.
		
		// Indexed by game id, so ids passed to MenuChange must be 0 to 9.
		itsPrefsKey = new string[] {"UserPrefs_Record0", "UserPrefs_Record1", "UserPrefs_Record2", "UserPrefs_Record3", "UserPrefs_Record4", "UserPrefs_Record5", "UserPrefs_Record6", "UserPrefs_Record7", "UserPrefs_Record8", "UserPrefs_Record9"};
		
		itsMessageText = "Welcome to IronCicada.";
		itsMessageTime = Time.time + 0.8f;
		
		isGameActive = false;
		isMenuActive = false;
		isDisplayEnable = true;
		isRecordCleard = false;
	}

	public void Start () {
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public void Update () {
		if (isGameActive && Input.GetButtonDown("Select0") && !Input.GetButtonDown("Void")) {
			isDisplayEnable = !isDisplayEnable;
		}
	}
	
	public void OnGUI () {
		GUI.matrix = itsGuiMatrix;
		if (isGameActive) {
			if (isDisplayEnable) {
				// A score of zero shows the game's display name instead of a damage count.
				GUI.Label(new Rect(25.0f, 525.0f, 750.0f, 55.0f), 0 >= itsScore ? itsDisplayName : "damage > " + itsScore.ToString(), itsScoreStyle);
			}
		}
		else if (0 < itsMessageText.Length) {
			if (Time.time < itsMessageTime) {
				GUI.Label(new Rect(25.0f, 525.0f, 750.0f, 55.0f), itsMessageText, itsScoreStyle);
			}
			else itsMessageText = String.Empty;
		}
		
		if (isMenuActive) {
			if (itsRecords[0] < 99999999) {
				GUI.Label(new Rect(410.0f, 200.0f, 150.0f, 28.0f), "Records", itsRecordStyle);
				
				for (int ii = 0; ii < 7; ++ii) {
					if (ii == itsLastScoreIndex) {
						GUI.Label(new Rect(430.0f, 230.0f + ii * 30.0f, 30.0f, 28.0f), (ii + 1).ToString(), itsCurrentStyle);
						GUI.Label(new Rect(460.0f, 230.0f + ii * 30.0f, 120.0f, 28.0f), "-" + itsRecords[ii].ToString(), itsCurrentStyle);
					}
					else if (itsRecords[ii] < 99999999) {
						GUI.Label(new Rect(430.0f, 230.0f + ii * 30.0f, 30.0f, 28.0f), (ii + 1).ToString(), itsRecordStyle);
						GUI.Label(new Rect(460.0f, 230.0f + ii * 30.0f, 120.0f, 28.0f), "-" + itsRecords[ii].ToString(), itsRecordStyle);
					}
				}
				
				// An index above 6 means the score did not place, so it is shown on its own line
				// below the seven ranks.
				if (6 < itsLastScoreIndex && itsScore < 99999999) {
					GUI.Label(new Rect(430.0f, 440.0f, 25.0f, 28.0f), ":", itsCurrentStyle);
					GUI.Label(new Rect(460.0f, 440.0f, 120.0f, 28.0f), "-" + itsScore.ToString(), itsCurrentStyle);
				}
			}
			else if (isRecordCleard) {
				GUI.Label(new Rect(410.0f, 200.0f, 250.0f, 28.0f), "マップの変更に伴って", itsRecordStyle);
				GUI.Label(new Rect(410.0f, 230.0f, 250.0f, 28.0f), "成績を消去しました。", itsRecordStyle);
			}
		}
	}
	
	public void LostScore (int theValue) {
		if (isGameActive) {
			// Capped so that repeated damage cannot pass the empty-slot value.
			itsScore = Mathf.Min(itsScore + theValue, 99999999);
		}
	}
	
	public void GameEnter () {
		isGameActive = true;
		itsScore = 0;
		itsLastScoreIndex = 7;
		isDisplayEnable = true;
	}

	public void GameExit (bool theStatus) {
		isGameActive = false;
		
		if (theStatus) {
			itsMessageText = "Game cleard.";
			TestScore();
		}
		else {
			itsMessageText = "Game aborted.";
			itsScore = 99999999;
		}
		
		itsMessageTime = Time.time + 1.8f;
	}
	
	private void TestScore () {
		int ii;
		bool isLoader;
		
		isRecordCleard = false;
		isLoader = false;

		// Moves the score upward from slot 6: with records 10, 20, 30 and score 15, slots 6 to 3
		// shift down, then 30 and 20 move down, giving 10, 15, 20, 30 with index 1. A tie with an
		// existing record stays below it.
		for (ii = 6; 0 <= ii; --ii) {
			if (itsScore < itsRecords[ii]) {
				itsRecords[ii + 1] = itsRecords[ii];
				itsRecords[ii] = itsScore;
				itsLastScoreIndex = ii;
				isLoader = true;
			}
		}
		if (isLoader) SaveRecord();
	}
	
	public void MenuEnter () {
		isMenuActive = true;
	}
	
	public void MenuChange (int theGameId, string theGameName) {
		if (theGameId != itsGameId) {
			itsGameId = theGameId;
			itsGameName = theGameName;
			// The display name drops the first two characters of the game name; records reload
			// only when the id changes.
			itsDisplayName = theGameName.Substring(2);
			LoadRecord();
		}
	}

	public void MenuExit () {
		isMenuActive = false;
	}
		
	private void LoadRecord () {
		string playerPrefs = null;
		string[] prefsElements = null;
		bool isDefault = true;
		
		itsRecords[0] = itsRecords[1] = itsRecords[2] = itsRecords[3] = itsRecords[4] = itsRecords[5] = itsRecords[6] = 99999999;
		isRecordCleard = false;
		
		playerPrefs = PlayerPrefs.GetString(itsPrefsKey[itsGameId], String.Empty);
		if (0 < playerPrefs.Length) {
			// Stored as the game name followed by seven numbers separated by spaces; a different
			// stored name sets the cleared notice and the entry is reset.
			prefsElements = playerPrefs.Split();
			if (8 <= prefsElements.Length) {
				if (prefsElements[0] == itsGameName) {
					for (int ii = 0; ii < 7; ++ii) {
						itsRecords[ii] = Convert.ToInt32(prefsElements[ii + 1]);
					}
					isDefault = false;
				}
				else isRecordCleard = true;
			}
		}

		// Missing, short or mismatched entries are rewritten with the empty table.
		if (isDefault) SaveRecord();
		itsScore = 99999999;
		itsLastScoreIndex = 7; // PlayerRanking 8th.
	}

	private void SaveRecord () {
		string saveString = null;

		// Skipped until MenuChange has set a game id.
		if (0 <= itsGameId) {
			string[] saveElements = new string[8];
			saveElements[0] = itsGameName;
			for (int ii = 0; ii < 7; ++ii) {
				saveElements[ii + 1] = itsRecords[ii].ToString();
			}
			saveString = String.Join(" ", saveElements);
			PlayerPrefs.SetString(itsPrefsKey[itsGameId], saveString);
		}
	}

	public void ChangeGuiMatrix (Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
