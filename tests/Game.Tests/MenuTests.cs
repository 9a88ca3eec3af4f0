/*
 * Checks the title and menu screens through the Play helpers: each test rebuilds the scene with
 * Play.Start, steps whole frames with keys held, then asserts on the drawn texts and their places,
 * on PlayerPrefs.txt, on the loop audio and on the quit flag. These are shared static state, which
 * is why the assembly runs its tests one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheWelcomeThenTheMenuWithItsStageList()
    {
        Play.Start();
        // At 0.5 s only the welcome text is up; by 1.1 s in all, the title, version and stage list
        // have replaced it.
        Play.Run(0.5F);
        Assert.True(Play.Shows("Welcome to IronCicada."));
        Assert.False(Play.Shows("[TitlePicture]"));
        Play.Run(0.6F);
        Assert.True(Play.Shows("数字キーでゲーム番号を選び、空白キーでゲーム開始。"));
        Assert.True(Play.Shows("[TitlePicture]") && Play.Shows("ver 1.0") && Play.Shows("1 IronField"));
        Assert.Equal(new Vector3(170, 185, 0), Play.Place("◆"));
        Assert.Equal(8, EngineHost.Draws.Count(d => d.Item1 == "====="));
    }

    [Fact]
    public void ChoosingAStageLoadsItsRecordsAndClearsThoseOfAnotherStage()
    {
        // Slot 0 was saved for a stage called Older and slot 1 for IronField with 12 as its first
        // number, which the menu shows as -12.
        Play.Start(thePrefs: "UserPrefs_Record0 0_Older 3 4 5 6 7 8 9\nUserPrefs_Record1 1_IronField 12 99999999 99999999 99999999 99999999 99999999 99999999\n");
        Play.Run(1.2F);
        Assert.True(Play.Shows("Records") && Play.Shows("-12"));
        // A zero-second Run still steps one frame, so this is a single press of the 0 key.
        Play.Run(0, "0");
        Play.Run(0.1F);
        Assert.False(Play.Shows("◆"));
        Assert.True(Play.Shows("マップの変更に伴って") && Play.Shows("成績を消去しました。"));
        // Stage 0's slot named another stage, so it is wiped and rewritten as 0_Prelude with
        // 99999999.
        Assert.Contains("UserPrefs_Record0 0_Prelude 99999999", File.ReadAllText("PlayerPrefs.txt"));
        Play.Run(0, "1");
        Play.Run(0.1F);
        Assert.Equal(new Vector3(170, 185, 0), Play.Place("◆"));
        Assert.True(Play.Shows("-12"));
    }

    [Fact]
    public void HelpShowsItsPagesAndThePosterAndReturnsToTheMenu()
    {
        Play.Start();
        Play.Run(1.2F);
        // The first entry in the draw list tells which help page is up.
        Play.Run(0, "h");
        Play.Run(0.5F);
        Assert.StartsWith("操作", EngineHost.Draws.First().Item1);
        Play.Run(0, "2");
        Assert.StartsWith("成績", EngineHost.Draws.First().Item1);
        Play.Run(0, "0");
        Assert.True(Play.Shows("[PosterPicture]"));
        Play.Run(0, "escape");
        Play.Run(0.5F);
        Assert.False(Play.Shows("[PosterPicture]"));
        Assert.True(Play.Shows("1 IronField"));
    }

    [Fact]
    public void EscapeInTheMenuQuitsOrShowsTheQuitMessageInTheEditor()
    {
        Play.Start();
        Play.Run(1.2F);
        Play.Run(0, "escape");
        Play.Run(0.5F);
        Assert.True(EngineHost.hasQuit);

        // Restarting as the editor build, where escape must print a message instead of quitting.
        Play.Start(isEditor: true);
        Play.Run(1.2F);
        Play.Run(0, "escape");
        Play.Run(0.5F);
        Assert.False(EngineHost.hasQuit);
        Assert.True(Play.Shows("終了しました。ウインドウを閉じて下さい。"));
    }

    [Fact]
    public void TheVolumeDialTurnsPlaysTheLoopAndIsSaved()
    {
        Play.Start();
        Play.Run(1.2F);
        Play.Run(2, ".");
        Assert.True(Play.Shows("[VolumeBasePicture]"));
        var aLoop = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
        Assert.True(aLoop.isPlaying);
        Assert.Equal(0.5F, AudioListener.volume, 2);
        Play.Run(1.2F);
        Assert.False(Play.Shows("[VolumeBasePicture]"));
        Assert.False(aLoop.isPlaying);
        // After 1.2 s idle the dial hides, the loop stops and half volume is saved as the percent
        // 50.
        Assert.Contains("UserPrefs_AudioVolume 50", File.ReadAllText("PlayerPrefs.txt"));
        Play.Run(3, ",");
        Play.Run(1.2F);
        Assert.Contains("UserPrefs_AudioVolume 20", File.ReadAllText("PlayerPrefs.txt"));
    }

    [Fact]
    public void LoopAudioFadesInAndOut()
    {
        Play.Start();
        Play.Run(0.1F);
        var aLoop = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
        // A 0.2 s fade-in: at 0.1 s the volume lies between 0.3 and 0.7, and it is full by 0.3 s.
        GameObject.FindWithTag("Player").GetComponent<LoopAudio>().PlayAudio(0.2F);
        Play.Run(0.1F);
        Assert.True(aLoop.isPlaying);
        Assert.InRange(aLoop.volume, 0.3F, 0.7F);
        Play.Run(0.2F);
        Assert.Equal(1, aLoop.volume);
        GameObject.FindWithTag("Player").GetComponent<LoopAudio>().StopAudio(0.5F);
        Play.Run(0.3F);
        Assert.True(aLoop.isPlaying);
        Assert.InRange(aLoop.volume, 0.2F, 0.6F);
        Play.Run(0.3F);
        Assert.False(aLoop.isPlaying);
    }

    [Fact]
    public void TheMonitorShowsItsOrbAndCountsThePeakBulletsOfARound()
    {
        Play.Start(isEditor: true);
        Play.Run(1.2F);
        // The l key toggles the monitor orb; after a round it prints the peak bullet count as "N
        // bullets".
        Play.Run(0, "l");
        Play.Run(0.1F);
        Assert.True(Play.Shows("[Orb1]"));
        Play.Run(0, "space");
        Play.Run(8);
        Play.Run(0, "escape");
        Play.Run(3);
        Assert.Matches("^[1-9][0-9]* bullets$", Play.itsPrinted.Last());
        Play.Run(0, "l");
        Play.Run(0.1F);
        Assert.False(Play.Shows("[Orb1]"));
    }

    [Fact]
    public void ANewScreenSizeGivesEveryGuiItsNewMatrix()
    {
        Play.Start();
        Play.Run(1.2F);
        Play.Run(0, "l");
        Play.Run(0.1F);
        Screen.SetResolution(1600, 1200, false);
        Play.Run(0.1F);
        // At 1600 by 1200 the cursor moves from (170, 185) to exactly twice that.
        Assert.Equal(new Vector3(340, 370, 0), Play.Place("◆"));
        Assert.Equal(new Vector3(1524, 26, 0), Play.Place("[Orb1]"));
        Assert.Equal(new Vector3(320, 1060, 0), Play.Place("数字キーでゲーム番号を選び、空白キーでゲーム開始。"));
    }
}
