/*
 * Runs the title menu as a phase number shared by Update, OnGUI and the MenuAction coroutine.
 * MenuStart moves the menu from idle phase 0 to 1, and MenuAction then sets phase 2, where the
 * keys are read. A choice sets phase 3, 4 or 5, which MenuAction maps to 6, 7 or 8 after 0.2
 * seconds to start a game, open help or quit. Start loads up to ten scenario texts and takes each
 * one's first token as its name for ScoreManager and the list. The object needs sibling
 * GamePlayerController, ScoreManager and HelpManager components and a scene object named
 * FieldObjects.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MenuManager : MonoBehaviour
{
    public TextAsset[] itsScenary;
    public GameObject itsGameMonitor;
    public GUIStyle itsMenuStyle;
    public GUIStyle itsHighlightStyle;
    public GUIStyle itsDimmStyle;
    public GUIStyle itsGuideStyle;
    public GUIStyle itsQuitStyle;
    public GUIStyle itsVersionStyle;
    public TextAsset itsVersionText;
    public Texture2D itsTitlePicture;
    public Texture2D itsMenuGuidePicture;

    private GamePlayerController itsPlayerController;
    private ScoreManager itsScoreManager;
    private HelpManager itsHelpManager;
    private FieldObjectsGenerator itsObjectsGenerator;
    private GameObject itsGameMonitorObject;

    private int itsScenaryCount;
    private string[] itsScenaryData;
    private string[] itsScenaryName;
    private string[] itsDisplayName;
    private string itsVersionString;

    private int itsMenuPhase;
    private int itsGameId;

    private string[] itsKeyTable;

    private Matrix4x4 itsGuiMatrix;

    public void Awake()
    {
        itsPlayerController = GetComponent<GamePlayerController>();
        itsScoreManager = GetComponent<ScoreManager>();
        itsHelpManager = GetComponent<HelpManager>();
        itsMenuPhase = 0;
        // Game 1 is selected by default. Slot 0 is never drawn in the list, but key 0 can still
        // select it.
        itsGameId = 1;

        itsKeyTable = new string[10];

        itsKeyTable[0] = "Select0";
        itsKeyTable[1] = "Select1";
        itsKeyTable[2] = "Select2";
        itsKeyTable[3] = "Select3";
        itsKeyTable[4] = "Select4";
        itsKeyTable[5] = "Select5";
        itsKeyTable[6] = "Select6";
        itsKeyTable[7] = "Select7";
        itsKeyTable[8] = "Select8";
        itsKeyTable[9] = "Select9";
    }

    public IEnumerator Start()
    {
        var aId = default(int);

        itsObjectsGenerator = GameObject.Find("FieldObjects").GetComponent<FieldObjectsGenerator>();

        itsScenaryCount = Mathf.Min(itsScenary.Length, 10);
        itsScenaryData = new string[10];
        itsScenaryName = new string[10];
        itsDisplayName = new string[10];
        // Each scenario's name is its first whitespace token, which FieldObjectsGenerator skips as
        // a header. The display name is the id followed by the name minus its first two
        // characters, so id 3 named ABStage shows as 3 Stage. A name shorter than two characters
        // makes Substring throw.
        for (aId = 0; aId < itsScenaryCount; itsScenaryName[aId] = itsScenaryData[aId].Split()[0], itsDisplayName[aId] = aId + " " + itsScenaryName[aId].Substring(2), ++aId)
            itsScenaryData[aId] = itsScenary[aId].text;


        if (itsScenaryCount < 10)
        {
            // Unused slots get empty data and ===== so that the list drawing never meets null
            // entries.
            for (aId = itsScenaryCount; aId < 10; itsScenaryData[aId] = string.Empty, itsScenaryName[aId] = string.Empty, itsDisplayName[aId] = "=====", ++aId) ;
        }

        itsVersionString = itsVersionText.text;

        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);

        // The coroutine resumes in the next frame, after the other components' Start methods have
        // run, before it informs ScoreManager.
        yield return null;

        itsScoreManager.MenuChange(itsGameId, itsScenaryName[itsGameId]);
    }

    public void Update()
    {
        var aId = default(int);

        switch (itsMenuPhase)
        {
            // Phase 1 lasts exactly one frame because MenuAction sets phase 2 before its first
            // yield.
            case 1:

                itsObjectsGenerator.FieldClear();
                itsScoreManager.MenuEnter();

                if (itsGameMonitorObject) itsGameMonitorObject.GetComponent<PerformanceMonitor>().GameEnd();

                StartCoroutine(MenuAction());

                break;

            case 2:

                // In the frame that Void is pressed, all menu keys are ignored.
                if (!Input.GetButtonDown("Void"))
                {
                    for (aId = 0; aId < itsScenaryCount; ++aId)
                    {
                        // Only loaded ids can be selected, and pressing the current id again sends
                        // no MenuChange.
                        if (Input.GetButtonDown(itsKeyTable[aId]) && aId != itsGameId)
                        {
                            itsGameId = aId;

                            itsScoreManager.MenuChange(itsGameId, itsScenaryName[itsGameId]);
                        }
                    }

                    // If several keys are pressed in the same frame, the last check wins, so Abort
                    // beats Help and Help beats Fire1.
                    if (Input.GetButtonDown("Fire1")) itsMenuPhase = 3;
                    if (Input.GetButtonDown("Help")) itsMenuPhase = 4;
                    if (Input.GetButtonDown("Abort")) itsMenuPhase = 5;
                }

                if (itsMenuPhase == 2)
                {
                    // The performance monitor toggle works only while no choice has been made this
                    // frame.
                    if (Input.GetKeyDown("l"))
                    {
                        if (!itsGameMonitorObject) itsGameMonitorObject = Instantiate(itsGameMonitor);
                        else Destroy(itsGameMonitorObject);
                    }
                }

                break;
        }
    }

    public void OnGUI()
    {
        var aId = default(int);

        GUI.matrix = itsGuiMatrix;

        switch (itsMenuPhase)
        {
            case 2:

                GUI.DrawTexture(new Rect(150, 514, 500, 60), itsMenuGuidePicture);
                GUI.Label(new Rect(160, 530, 500, 20), "数字キーでゲーム番号を選び、空白キーでゲーム開始。", itsGuideStyle);
                GUI.Label(new Rect(160, 550, 500, 20), "[ esc ]キーで終了、[ H ]キーで説明表示、[ , ]と[ . ]キーで音量調節。", itsGuideStyle);

                // Phase 2 adds the guide and then shares the title drawing, so phases 3 to 5 keep
                // the list visible while MenuAction waits.
                goto case 3;

            case 3:
            case 4:
            case 5:

                GUI.DrawTexture(new Rect(100, 0, 600, 200), itsTitlePicture);
                GUI.Label(new Rect(500, 150, 125, 20), itsVersionString, itsVersionStyle);

                // Rows for ids 1 to 9 sit at y 185 to 465, 35 units apart.
                for (aId = 1; aId < 10; ++aId)
                {
                    if (aId == itsGameId)
                    {
                        GUI.Label(new Rect(170, 150 + aId * 35, 30, 32), "◆", itsHighlightStyle);
                        GUI.Label(new Rect(200, 150 + aId * 35, 220, 32), itsDisplayName[aId], itsHighlightStyle);
                    }
                    else
                    {
                        // Slots beyond the loaded scenarios are drawn dimmed with their =====
                        // placeholder.
                        if (aId < itsScenaryCount)
                        {
                            GUI.Label(new Rect(200, 150 + aId * 35, 220, 32), itsDisplayName[aId], itsMenuStyle);
                        }
                        else
                        {
                            GUI.Label(new Rect(200, 150 + aId * 35, 220, 32), itsDisplayName[aId], itsDimmStyle);
                        }
                    }
                }

                break;

            case 9:

                GUI.Label(new Rect(50, 50, 700, 500), "終了しました。ウインドウを閉じて下さい。", itsQuitStyle);

                break;
        }
    }

    public void MenuStart()
    {
        // Only an idle menu starts, so repeated calls while the menu is showing are ignored.
        if (itsMenuPhase == 0) itsMenuPhase = 1;
    }

    private IEnumerator MenuAction()
    {
        itsMenuPhase = 2;

        while (itsMenuPhase == 2) yield return new WaitForSeconds(0.1F);

        yield return new WaitForSeconds(0.2F);

        // Phase 3 becomes 6 to start the game, 4 becomes 7 for help, and 5 becomes 8 to quit.
        // OnGUI draws none of these phases, so the menu disappears.
        itsMenuPhase = itsMenuPhase + 3;

        itsScoreManager.MenuExit();

        switch (itsMenuPhase)
        {
            case 6:

                // The field is built before the player coroutine starts, because FieldGenerate is
                // what sets the player's start position.
                itsObjectsGenerator.FieldGenerate(itsScenaryData[itsGameId]);

                StartCoroutine(itsPlayerController.GameStart());

                if (itsGameMonitorObject) itsGameMonitorObject.GetComponent<PerformanceMonitor>().GameStart();

                // Returning to 0 leaves the menu idle until MenuStart is called again, for example
                // by HelpManager when help closes.
                itsMenuPhase = 0;

                break;

            case 7:

                itsHelpManager.HelpStart();

                itsMenuPhase = 0;

                break;

            case 8:

                if (itsGameMonitorObject) Destroy(itsGameMonitorObject);

                // Application.Quit does nothing in the editor, so phase 9 shows a closing message
                // instead. That phase is never left.
                if (Application.isEditor) itsMenuPhase = 9;
                else Application.Quit();

                break;
        }
    }

    public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
