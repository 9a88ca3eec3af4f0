/*
 * Turns a scenario text into the field's objects. FieldGenerate splits the text on whitespace and
 * treats token 0 as a header. It reads up to 32 following tokens as rows from top to bottom and
 * creates one prefab per character under a new hub object. It then passes the cell marked 0 to the
 * player controller as the start position. GetPrefab maps one character to an inspector-assigned
 * prefab. FieldClear destroys the hub and asks the objects under FieldMisc to clear themselves.
 * Start must run before FieldGenerate because it finds the player controller.
 */
using System;
using UnityEngine;

[Serializable]
public class FieldObjectsGenerator : MonoBehaviour
{
    public GameObject[] itsFieldObject;
    public GameObject itsBarrierBlock;
    private Transform itsTransform;
    private GamePlayerController itsPlayerController;
    private GameObject itsFieldMisc;
    private GameObject itsHub;

    public void Awake()
    {
        itsTransform = transform;
        // The hub stays null until the first FieldGenerate, so an earlier FieldClear destroys
        // nothing.
        itsHub = null;
    }

    public void Start()
    {
        itsPlayerController = GameObject.FindWithTag("Player").GetComponent<GamePlayerController>();
        itsFieldMisc = GameObject.Find("FieldMisc");
    }

    public void FieldGenerate(string theScenary)
    {
        var aScenaryLine = default(string[]);
        var aHubTransform = default(Transform);
        var s = default(int);
        var t = default(int);
        var aDataEnd = default(int);
        var aLineWidth = default(int);
        var aY = default(int);
        var aPrefab = default(GameObject);
        var aPrefabKey = default(string);
        var aStartPosition = default(Vector2);
        aStartPosition = Vector2.zero;

        // Split with no separators breaks on every whitespace character and keeps empty entries.
        // Each token is therefore one row only when the rows are separated by a single whitespace
        // character.
        aScenaryLine = theScenary.Split();

        // Each call makes a new hub and keeps only the newest in itsHub, which is the one
        // FieldClear destroys.
        itsHub = new GameObject("FieldObjectsHub");
        aHubTransform = itsHub.transform;
        aHubTransform.parent = itsTransform;

        // The last token is excluded, and the cap of 33 limits reading to tokens 1 to 32. For
        // example, a header plus 32 rows with a trailing newline gives 34 tokens, so aDataEnd is
        // 33 and all 32 rows are read.
        aDataEnd = Mathf.Min(aScenaryLine.Length - 1, 33);

        for (s = 1; s < aDataEnd; ++s)
        {
            // Token 1 becomes y 31 and token 32 becomes y 0, so the text reads top-down while
            // world y grows upward.
            aY = 32 - s;
            // Characters past column 127 are ignored, and a short row simply leaves its remaining
            // cells empty.
            aLineWidth = Mathf.Min(aScenaryLine[s].Length, 128);

            for (t = 0; t < aLineWidth; ++t)
            {
                aPrefabKey = aScenaryLine[s].Substring(t, 1);

                switch (aPrefabKey)
                {
                    case ".":

                        break;

                    case "0":

                        // If several cells hold 0, the last one read wins, which is the lowest row
                        // and then the rightmost cell. If none does, the start stays at (0, 0).
                        aStartPosition = new Vector2(t, aY);

                        break;

                    default:

                        aPrefab = GetPrefab(aPrefabKey);
                        // Unknown keys return null and are skipped. Known ones keep the prefab's
                        // own rotation and land on the integer cell (t, aY).
                        if (aPrefab) Instantiate(aPrefab, new Vector3(t, aY, 0), aPrefab.transform.rotation).transform.parent = aHubTransform;

                        break;
                }
            }
        }

        // The start position is handed over only after every field object exists.
        itsPlayerController.StartPosition(aStartPosition);
    }

    private GameObject GetPrefab(string theObjectKey)
    {
        var aGameObject = default(GameObject);

        switch (theObjectKey)
        {
            case "1":

                aGameObject = itsBarrierBlock;

                break;

            case "A":

                aGameObject = itsFieldObject[0];

                break;

            case "a":

                aGameObject = itsFieldObject[1];

                break;

            case "B":

                aGameObject = itsFieldObject[2];

                break;

            case "b":

                aGameObject = itsFieldObject[3];

                break;

            case "C":

                aGameObject = itsFieldObject[4];

                break;

            case "c":

                aGameObject = itsFieldObject[5];

                break;

            case "D":

                aGameObject = itsFieldObject[6];

                break;

            case "d":

                aGameObject = itsFieldObject[7];

                break;

            case "E":

                aGameObject = itsFieldObject[8];

                break;

            case "e":

                aGameObject = itsFieldObject[9];

                break;

            case "F":

                aGameObject = itsFieldObject[10];

                break;

            case "f":

                aGameObject = itsFieldObject[11];

                break;

            case "G":

                aGameObject = itsFieldObject[12];

                break;

            case "g":

                aGameObject = itsFieldObject[13];

                break;

            case "H":

                aGameObject = itsFieldObject[14];

                break;

            case "h":

                aGameObject = itsFieldObject[15];

                break;

            case "I":

                aGameObject = itsFieldObject[16];

                break;

            case "J":

                aGameObject = itsFieldObject[18];

                break;

            case "K":

                aGameObject = itsFieldObject[20];

                break;

            case "L":

                aGameObject = itsFieldObject[22];

                break;

            case "M":

                aGameObject = itsFieldObject[24];

                break;

            case "N":

                aGameObject = itsFieldObject[26];

                break;

            case "O":

                aGameObject = itsFieldObject[28];

                break;

            case "P":

                aGameObject = itsFieldObject[30];

                break;

            case "W":

                aGameObject = itsFieldObject[44];

                break;

            case "w":

                aGameObject = itsFieldObject[45];

                break;

            case "X":

                aGameObject = itsFieldObject[46];

                break;

            case "x":

                aGameObject = itsFieldObject[47];

                break;

            case "Y":

                aGameObject = itsFieldObject[48];

                break;

            case "y":

                aGameObject = itsFieldObject[49];

                break;

            case "Z":

                aGameObject = itsFieldObject[50];

                break;

            case "z":

                aGameObject = itsFieldObject[51];

                break;


            default:

                aGameObject = null;

                // Any character without a case, including digits other than 1, is skipped here,
                // and the warning is printed only in the editor.
                if (Application.isEditor) print("Unknown ObjectKey " + theObjectKey);

                break;
        }

        return aGameObject;
    }

    public void FieldClear()
    {
        // Destroying the hub also removes every object created under it.
        if (itsHub) Destroy(itsHub);

        // BroadcastMessage calls FieldClear on the components of FieldMisc and all its children,
        // so objects spawned there clear themselves.
        if (itsFieldMisc) itsFieldMisc.BroadcastMessage("FieldClear");
    }
}
