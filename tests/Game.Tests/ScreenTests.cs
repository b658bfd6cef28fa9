/*
 * Plays the title, opening, stage select, ending and result levels through the Play helper,
 * tapping buttons and waiting. It checks where each step leads by Application.loadedLevelName, by
 * the printed music and URL lines, and by objects found by name.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void TitleFadesInAndStartGoesThroughTheOpeningToStage1()
    {
        var printed = Play.Run("Title", "tap BtnStart", "wait 1");
        Assert.Contains("[music] BGM", printed);
        Assert.Equal("OP", Application.loadedLevelName);
        // The opening needs no input: within twelve more seconds it has moved on to stage 1 by
        // itself.
        Play.Then("wait 12");
        Assert.Equal("st1", Application.loadedLevelName);
    }

    [Fact]
    public void OpeningPicturesChangeInTurnAndSkipGoesToStage1()
    {
        Play.Run("OP");
        // Just after loading, the first picture is fully transparent; one second later it is fully
        // shown while the second is still hidden.
        Assert.Equal(0f, Play.Find<UI2DSprite>("Picture1").alpha);
        Play.Then("wait 1");
        Assert.Equal(1f, Play.Find<UI2DSprite>("Picture1").alpha);
        Assert.Equal(0f, Play.Find<UI2DSprite>("Picture2").alpha);
        Play.Then("tap BtnSkip", "wait 2");
        Assert.Equal("st1", Application.loadedLevelName);
    }

    [Fact]
    public void StageSelectOpensOnlyWhatIsCleared()
    {
        // With no stage saved as cleared, tapping st2 leaves the player on the stage select and
        // ClearMark1 is absent; the later run sets ClearStage1=Clear through prefs, which opens
        // st2 and shows the mark.
        Play.Run("Title", "tap BtnSelect", "wait 1", "tap st2", "wait 1");
        Assert.Equal("StageSelect", Application.loadedLevelName);
        Assert.Null(GameObject.Find("ClearMark1"));
        Play.RunWith("StageSelect", new[] { "ClearStage1=Clear" }, "tap st2", "wait 1");
        Assert.Equal("st2", Application.loadedLevelName);
        Play.RunWith("StageSelect", new[] { "ClearStage1=Clear" });
        Assert.NotNull(GameObject.Find("ClearMark1"));
        Play.Then("tap BtnHome", "wait 1");
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void EndingPlaysToTheResultPanelWhoseTitleButtonGoesHome()
    {
        // A BtnTitle tap made right after the ending starts does not leave it; only after nine
        // seconds does BtnTitle lead back to Title.
        Play.Run("Title", "tap BtnEnding", "wait 1", "tap BtnTitle");
        Assert.Equal("Ending", Application.loadedLevelName);
        Play.Then("wait 9", "tap BtnTitle", "wait 1");
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void ResultScreenGoesToStageSelect()
    {
        // The reviewurl pref supplies the address that BtnReview opens, which shows up in the
        // printed output.
        var printed = Play.RunWith("Result", new[] { "reviewurl=https://review.invalid" }, "tap BtnReview", "tap BtnSelect", "wait 1");
        Assert.Contains("[open url] https://review.invalid", printed);
        Assert.Equal("StageSelect", Application.loadedLevelName);
    }
}
