/*
 * Plays stage 1 twice. In one run the ivy is tapped as the wizard, and the drug store entrance
 * stays off until the hero cuts it. In the other, a resume that follows a pause prints exactly one
 * ad request among three resumes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    [Fact]
    public void Stage1_CutTheIvyAsTheHeroAndEnterTheDrugStore()
    {
        Play.RunWith("st1", new[] { "ReleaseCharacter魔法使い=true" }, "talk", "tap BtnReturn", "tap DrugStoreDoor",
            "tap BtnActionSelect", "tap BtnWizard", "tap BtnSelectClose", "tap ivy0", "wait 1");
        Assert.False(Play.Find<BoxCollider>("GoToDragStore").enabled);
        Play.Then("tap BtnActionSelect", "tap BtnHero", "tap BtnSelectClose", "tap ivy0", "wait 1", "tap GoToDragStore", "wait 3");
        Play.AssertCleared(1);
    }

    [Fact]
    public void GameManager_AResumeAfterAPauseAsksForItsAd()
    {
        var printed = Play.Run("st1", "resume", "pause", "resume", "resume");
        Assert.Single(printed.Split("[ad] GoodAdShow").Skip(1));
    }
}
