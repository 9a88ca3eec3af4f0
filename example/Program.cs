using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game on a text screen. Standard input is the keyboard: each line names keys held
/// together, for an optional number of seconds (one frame without); "wait SECONDS" lets time
/// pass; "look" shows the scene; "screen WIDTH HEIGHT" resizes the window.
/// </summary>
public static class Program
{
    private static string itsLastScreen = string.Empty;

    public static void Main(string[] theArguments)
    {
        SceneBuilder.Build(theArguments.Contains("--editor"));
        var aKeys = new HashSet<string>(System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", "Input.txt"))
            .SelectMany(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1))) { "l" };

        string aLine;
        while (!EngineHost.hasQuit && (aLine = Console.ReadLine()) != null)
        {
            var aWords = aLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var aSeconds = 0.0F;
            // A lone number is a number key; after a key it is the seconds.
            var isTimed = 1 < aWords.Length && float.TryParse(aWords[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out aSeconds);
            var aHeld = isTimed ? aWords[..^1] : aWords;

            if (aWords.Length == 1 && aWords[0] == "look") Look();
            else if (aWords.Length == 3 && aWords[0] == "screen" && int.TryParse(aWords[1], out var aWidth) && int.TryParse(aWords[2], out var aHeight))
            {
                Screen.SetResolution(aWidth, aHeight, false);
                Run(new string[0], 0);
            }
            else if (aWords.Length == 2 && aWords[0] == "wait" && isTimed) Run(new string[0], aSeconds);
            else if (aHeld.All(aKeys.Contains) && 0 <= aSeconds) Run(aHeld, aSeconds);
            else Console.WriteLine("? cannot read: " + aLine);
        }
    }

    /// <summary>
    /// Runs frames for theSeconds (one frame at least), printing the screen after each frame
    /// whose GUI differs from the last one shown.
    /// </summary>
    private static void Run(string[] theKeys, float theSeconds)
    {
        for (var aFrame = 0; aFrame < Math.Max(1, (int)Math.Round(theSeconds / EngineHost.Step)) && !EngineHost.hasQuit; ++aFrame)
        {
            EngineHost.Frame(theKeys);
            var aScreen = string.Join("\n", EngineHost.Draws.Select(d => string.Format(CultureInfo.InvariantCulture, "  ({0:F0}, {1:F0}) {2}", d.Item2.x, d.Item2.y, d.Item1.Replace("\n", "\n      "))));
            if (aScreen != itsLastScreen)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "--- {0:F2} s", Time.time) + (aScreen.Length == 0 ? string.Empty : "\n" + aScreen));
                itsLastScreen = aScreen;
            }
        }
    }

    /// <summary>
    /// Every live object with its position, " hidden" where its Renderer is disabled, the particles
    /// of each emitter and each sound that plays.
    /// </summary>
    private static void Look()
    {
        foreach (var aObject in EngineHost.Objects.Where(o => !o.transform.parent)) Look(aObject.transform, 0);
    }

    private static void Look(Transform theTransform, int theDepth)
    {
        var aLine = new string(' ', theDepth * 2) + theTransform.name + " " + theTransform.position;
        var aRenderer = theTransform.GetComponent<Renderer>();
        if (aRenderer && !aRenderer.enabled) aLine += " hidden";
        var aEmitter = theTransform.GetComponent<ParticleEmitter>();
        if (aEmitter) aLine += " particles " + aEmitter.particleCount;
        var aAudio = theTransform.GetComponent<AudioSource>();
        if (aAudio && aAudio.isPlaying) aLine += string.Format(CultureInfo.InvariantCulture, " plays {0} volume {1:F2}", aAudio.clip.name, aAudio.volume * AudioListener.volume);
        Console.WriteLine(aLine);
        for (var aChild = 0; aChild < theTransform.childCount; ++aChild) Look(theTransform.GetChild(aChild), theDepth + 1);
    }
}
