/*
 * Drives stage 1 to its clear screen through one shared route, then checks the clear-screen scene
 * buttons. It covers which level each button loads, the button sound with and without mute, and
 * that exactly one SoundManager exists after level loads. It also checks the clear marks stage
 * select lights for a saved ClearStage count, and the delayed effect of a tap on the clear stamp.
 * Assertions read the printed log text returned by Play and Application.loadedLevelName.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SeceneChangeTests
{
    /// <summary>Stage 1 played to its clear screen, then more commands.</summary>
    static string ClearStage1(string[] prefs, params string[] then)
    {
        return Play.RunWith("st1", prefs, new[] { "talk", "tap BtnReturn", "tap DrugStoreDoor", "tap ivy0", "wait 1", "tap GoToDragStore", "wait 3" }.Concat(then).ToArray());
    }

    [Fact]
    public void SeceneChange_ClearScreenButtonsLoadTheirLevelOrRefuse()
    {
        var printed = ClearStage1(new string[0], "tap SeceneSelect", "wait 1");
        Assert.Contains("[sound] Btn", printed);
        Assert.Equal("StageSelect", Application.loadedLevelName);
        ClearStage1(new[] { "ClearStage=10" }, "tap SeceneNext", "wait 4");
        Assert.Equal("st1", Application.loadedLevelName);
        printed = ClearStage1(new string[0], "tap SeceneRetry", "wait 2");
        // Splitting on the marker and skipping the first piece leaves one piece per occurrence, so
        // Single asserts exactly one st1 load marker in this output. The following two-second wait
        // prints another.
        Assert.Single(printed.Split("[level] st1").Skip(1));
        printed = Play.Then("wait 2");
        Assert.Contains("[level] st1", printed);
    }

    [Fact]
    public void SeceneChange_StageSelectLightsTheClearMarksOfItsCount()
    {
        Play.RunWith("StageSelect", new[] { "ClearStage=3" });
        Assert.True(GameObject.Find("Clear3").renderer.enabled);
        Assert.False(GameObject.Find("Clear4").renderer.enabled);
    }

    [Fact]
    public void SoundManager_PlaysTheButtonSoundMutedOrNotAndIsKeptAcrossLevels()
    {
        Assert.Contains("[sound] Btn\n", ClearStage1(new string[0], "tap SeceneTitle", "wait 1").Replace("\r", ""));
        Assert.Equal("Title", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("SoundManager"));
        ClearStage1(new string[0]);
        Play.Find<SoundManager>("SoundManager").se_mute = true;
        Assert.Contains("[sound] Btn (muted)", Play.Then("tap SeceneSelectNext", "wait 1"));
        Assert.Equal("st2", Application.loadedLevelName);
        Assert.Single(Engine.Objects(), g => g.GetComponent<SoundManager>() != null);
    }

    [Fact]
    public void Button_ATapOnTheClearStampSpawnsItsEffectAfterAPause()
    {
        Assert.DoesNotContain("[effect]", ClearStage1(new string[0], "tap ClearStamp"));
        Assert.Contains("[effect] ClearEffect(Clone)", Play.Then("wait 0.2"));
    }
}
