using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scene as the example builds it, with keys held for a while, and reads what it shows.
/// </summary>
public static class Play
{
    public static readonly List<string> itsPrinted = new List<string>();

    public static void Start(bool isEditor = false, string thePrefs = "")
    {
        if (thePrefs != null) File.WriteAllText("PlayerPrefs.txt", thePrefs);
        itsPrinted.Clear();
        EngineHost.Output = itsPrinted.Add;
        SceneBuilder.Build(isEditor);
    }

    public static void Run(float theSeconds, params string[] theKeys)
    {
        for (var aFrame = 0; aFrame < Mathf.Max(1, Mathf.RoundToInt(theSeconds / EngineHost.Step)); ++aFrame) EngineHost.Frame(theKeys);
    }

    /// <summary>
    /// Opens the menu, picks the stage, starts the game and waits for the ship.
    /// </summary>
    public static void StartGame(string theStage)
    {
        Run(1.2F);
        Run(0, theStage);
        Run(0.1F);
        Run(0, "space");
        Run(1.5F);
    }

    public static bool Shows(string theText) => EngineHost.Draws.Any(d => d.Item1 == theText);

    public static Vector3 Place(string theText) => EngineHost.Draws.First(d => d.Item1 == theText).Item2;

    public static GameObject Ship => GameObject.Find("IronCicada(Clone)");

    public static GameObject[] Named(string theName) => EngineHost.Objects.Where(o => o.name == theName).ToArray();

    /// <summary>
    /// Puts a copy of the prefab of a stage letter into the running stage.
    /// </summary>
    public static GameObject Spawn(int theSlot, Vector3 thePosition)
    {
        var aPrefab = GameObject.Find("FieldObjects").GetComponent<FieldObjectsGenerator>().itsFieldObject[theSlot];
        return Object.Instantiate(aPrefab, thePosition, aPrefab.transform.rotation);
    }

    public static int Damage()
    {
        var aLabel = EngineHost.Draws.Select(d => d.Item1).FirstOrDefault(t => t.StartsWith("damage > "));
        return aLabel == null ? 0 : int.Parse(aLabel.Substring(9));
    }
}
