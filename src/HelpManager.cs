/*
 * Shows paged help over the menu. HelpStart, called from the menu, loads up to nine text assets on
 * first use and activates the screen. Update then picks a page from the number keys, and on Abort
 * it deactivates and hands control back to MenuManager.MenuStart 0.2 seconds later. OnGUI draws
 * the current page, or the poster picture when the page index is negative, along with a row of
 * page numbers and the key guide. itsCurrentPage counts from zero, while the keys and the labels
 * count from one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HelpManager : MonoBehaviour
{
    public TextAsset[] itsHelpText;

    public GUIStyle itsHelpStyle;
    public GUIStyle itsPageLgStyle;
    public GUIStyle itsPageStStyle;
    public GUIStyle itsGuideStyle;

    public Texture2D itsHelpGuidePicture;
    public Texture2D itsPosterPicture;

    private MenuManager itsMenuManager;

    private string[] itsHelpString;

    private int itsPageCount;
    private int itsCurrentPage;
    private bool isHelpActive;

    private string[] itsKeyTable;

    private Matrix4x4 itsGuiMatrix;

    public void Awake()
    {
        itsMenuManager = GetComponent<MenuManager>();

        itsPageCount = 0;
        isHelpActive = false;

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

    public void Start()
    {
        itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
    }

    public void Update()
    {
        var aPage = default(int);

        // While Void is held, no help keys are handled at all.
        if (isHelpActive && !Input.GetButton("Void"))
        {
            if (Input.GetButtonDown("Abort"))
            {
                isHelpActive = false;

                // The 0.2-second wait means the frame of this Abort press is over before the menu,
                // which also reacts to Abort, becomes active.
                StartCoroutine(HelpClose());
            }
            else
            {
                if (0 < itsPageCount)
                {
                    // The loop runs up to itsPageCount inclusive because key n selects index n
                    // minus 1, and key 0 gives -1, which shows the poster. For example, with three
                    // pages, Select2 sets itsCurrentPage to 1.
                    for (aPage = 0; aPage <= itsPageCount; ++aPage)
                    {
                        // Pressing the key of the page already shown leaves the index unchanged.
                        if (Input.GetButtonDown(itsKeyTable[aPage]) && aPage != (itsCurrentPage + 1)) itsCurrentPage = aPage - 1;
                    }
                }
            }
        }
    }

    public void OnGUI()
    {
        var aPage = default(int);

        if (isHelpActive)
        {
            GUI.matrix = itsGuiMatrix;

            if (0 <= itsCurrentPage)
            {
                GUI.Label(new Rect(20, 20, 760, 450), itsHelpString[itsCurrentPage], itsHelpStyle);
            }
            else
            {
                GUI.DrawTexture(new Rect(144, 128, 512, 256), itsPosterPicture);
            }

            GUI.Label(new Rect(190, 480, 50, 24), "page:", itsPageLgStyle);

            for (aPage = 1; aPage <= itsPageCount; ++aPage)
            {
                // The current page number uses the large style one pixel higher, and the labels
                // sit at x 245, 270 and so on.
                if (aPage == itsCurrentPage + 1) GUI.Label(new Rect(220 + aPage * 25, 482, 25, 24), aPage.ToString(), itsPageLgStyle);
                else GUI.Label(new Rect(220 + aPage * 25, 483, 25, 24), aPage.ToString(), itsPageStStyle);
            }

            GUI.DrawTexture(new Rect(150, 514, 500, 60), itsHelpGuidePicture);
            GUI.Label(new Rect(160, 530, 500, 20), "数字キーで表示ページを選ぶ。", itsGuideStyle);
            GUI.Label(new Rect(160, 550, 500, 20), "[ esc ]キーでメニューに戻る。", itsGuideStyle);
        }
    }

    public void HelpStart()
    {
        var aPage = default(int);

        // Text is loaded only once, so later calls skip straight to reusing itsHelpString.
        if (itsPageCount < 1)
        {
            // Only nine pages are allowed because keys 1 to 9 select pages and key 0 is reserved
            // for the poster.
            itsPageCount = Mathf.Min(itsHelpText.Length, 9);

            if (0 < itsPageCount)
            {
                itsHelpString = new string[itsPageCount];

                for (aPage = 0; aPage < itsPageCount; ++aPage)
                {
                    itsHelpString[aPage] = itsHelpText[aPage].text;
                }
            }

            itsCurrentPage = 0;
        }
        else
        {
            // Reopening help after viewing the poster shows page 1; otherwise the last page viewed
            // is kept.
            if (itsCurrentPage < 0) itsCurrentPage = 0;
        }

        isHelpActive = true;
    }

    private IEnumerator HelpClose()
    {
        yield return new WaitForSeconds(0.2F);

        itsMenuManager.MenuStart();
    }

    /// <summary>
    /// This replaces the matrix that Start computed, and OnGUI uses the new one from its next call.
    /// </summary>
    public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        itsGuiMatrix = theGuiMatrix;
    }
}
