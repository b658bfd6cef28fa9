/*
 * Plays stages 21 to 25, plus a stage 22 clear with the fade mode preference. Two shared command
 * arrays split the stage 22 route at the tenkey, so it can run whole or with a wrong answer
 * checked between its halves. Tests assert gauge, tenkey and word panel states partway through,
 * then the clear. Stage 25 also checks the load of the Ending level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stages21to25Tests
{
    /// <summary>
    /// Reaches the king's tenkey. Callers then either enter a wrong answer or tap TenkeyBtnUp0 once
    /// before Stage22From1000 takes over.
    /// </summary>
    static readonly string[] Stage22ToTheTenkey = { "talk", "tap Character_King", "talk", "tap Character_King" };
    /// <summary>From 1000 on the tenkey to 2015, then the king's reward.</summary>
    static readonly string[] Stage22From1000 = new[] { "tap TenkeyBtnUp0", "tap TenkeyBtnUp2" }.Concat(Play.Taps(("TenkeyBtnUp3", 5))).Concat(new[] { "wait 1", "talk", "wait 3" }).ToArray();

    [Fact]
    public void Stage21_CureTheBoxFillBothGaugesToSevenAndOpenTheProtectedBox()
    {
        Play.RunWith("st21", new[] { "ReleaseCharacter魔法使い=true" }, "talk", "tap Character_Alon", "talk", "tap CurseBox",
            "tap BtnActionSelect", "tap BtnWizard", "tap BtnSelectClose", "tap CurseBox0");
        // Six BeetBtn0 taps light redGauge2. After a 16 s wait redGauge0 is off and the OwnItem1
        // sprite is hidden.
        Play.Then(Play.Taps(("BeetBtn0", 6)));
        Assert.True(Play.Find<SpriteRenderer>("redGauge2").enabled);
        Play.Then("wait 16");
        Assert.False(Play.Find<SpriteRenderer>("redGauge0").enabled);
        Assert.False(Play.Find<UISprite>("OwnItem1").enabled);
        // Eighteen BeetBtn0 and BeetBtn1 pairs, 36 taps in all, are what this route uses to reach
        // seven on both gauges before the box is taken to Alon.
        Play.Then(Enumerable.Repeat(new[] { "tap BeetBtn0", "tap BeetBtn1" }, 18).SelectMany(t => t).ToArray());
        Play.Then("wait 1", "tap BtnClose2", "tap BtnClose", "tap BtnClose", "tap Character_Alon", "tap OwnItemBox1", "tap KeyHole",
            "tap St21ProtectedBox", "tap st21questitemssitem", "tap ItemQuestItem", "wait 3");
        Play.AssertCleared(21);
    }

    [Fact]
    public void Stage22_AnswerTheKingsFourDigitsAndTakeHisReward()
    {
        Play.Run("st22", Stage22ToTheTenkey);
        // One TenkeyBtnUp0 tap gives 1000, and OK refuses it: the tenkey stays up and its buttons
        // still take input.
        Play.Then("tap TenkeyBtnUp0", "tap TenkeyOkBtn", "wait 1");
        Assert.True(Play.Find<BoxCollider>("TenkeyBtnUp0").enabled);
        Assert.Equal("UpWordTenkey", Object.FindObjectOfType<BtnManager>().GimmicUpName);
        // From 1000, one more TenkeyBtnUp0 tap gives 2000, TenkeyBtnUp2 gives 2010 and five
        // TenkeyBtnUp3 taps give 2015, read as one digit per button.
        Play.Then(Stage22From1000);
        Play.AssertCleared(22);
    }

    [Fact]
    public void Stage23_OpenTheWordLockedToolBoxAndGiveTheAccessoryToEliena()
    {
        // The single WordBtn0 tap is a wrong word and spawns no accessory. The right word keeps
        // that tap and adds three WordBtn1 and four WordBtn2 taps.
        Play.Run("st23", "talk", "tap GoToToolShop", "tap Gimmic_UpToolBox", "tap WordBtn0", "tap ToolBox");
        Assert.Null(GameObject.Find("st23accessoryssitem"));
        Play.Then(Play.Taps(("WordBtn1", 3), ("WordBtn2", 4)));
        Play.Then("tap ToolBox", "tap st23accessoryssitem", "tap ItemAccessory", "tap BtnClose", "tap BtnClose", "tap BtnReturn",
            "tap GoToBar", "tap OwnItemBox1", "tap Character_Eliena", "talk", "wait 3");
        Play.AssertCleared(23);
    }

    [Fact]
    public void Stage24_JoinTheBowFromTheToolBoxWithTheArrowForVillagerA()
    {
        Play.Run("st24", "talk", "tap st24itemArrowssitem", "tap ItemArrow", "tap GoToToolShop", "tap Gimmic_UpToolBox", "tap WordBtn0", "tap ToolBox");
        Assert.Null(GameObject.Find("st24itemBowssitem"));
        // With the earlier WordBtn0 tap, the lock takes five, one and eight taps.
        Play.Then(Play.Taps(("WordBtn0", 4), ("WordBtn1", 1), ("WordBtn2", 8)));
        // Selecting box 1, opening it, then tapping box 2 and the arrow combines the two held
        // items. The joined item is then used on VillagerA.
        Play.Then("tap ToolBox", "tap st24itemBowssitem", "tap ItemBow", "tap BtnClose", "tap BtnClose", "tap OwnItemBox1", "tap OwnItemBox1",
            "tap OwnItemBox2", "tap ItemArrow", "wait 1", "tap BtnClose2", "tap BtnReturn", "tap OwnItemBox1", "tap Character_VillagerA", "talk", "wait 3");
        Play.AssertCleared(24);
    }

    [Fact]
    public void Stage25_FreeTheMemoWithAllThreeAndTheRightWordLeadsToTheEnding()
    {
        // Each protected item is used right after switching to its character: the wizard on the
        // ice, the warrior on the box and the hero on the memo.
        Play.RunWith("st25", new[] { "ReleaseCharacter魔法使い=true", "ReleaseCharacter戦士=true" }, "talk",
            "tap Character_King", "talk", "tap OwnItemBox1", "tap OwnItemBox1",
            "tap BtnActionSelect", "tap BtnWizard", "tap BtnSelectClose", "tap ItemProtectIce",
            "tap BtnActionSelect", "tap BtnWarrior", "tap BtnSelectClose", "tap ItemProtectBox",
            "tap BtnActionSelect", "tap BtnHero", "tap BtnSelectClose", "tap ItemProtectMemo", "wait 1", "tap BtnClose2", "tap Gimmic_UpGame", "tap WordPanel0", "wait 1");
        Assert.False(Play.Cleared(25));
        Assert.True(Play.Find<BoxCollider>("WordPanel0").enabled);
        // The first WordPanel0 tap alone is not the word. Counting it, the panels take two, seven,
        // five, six and seven taps, and the clear is saved after a one-second wait.
        Play.Then(Play.Taps(("WordPanel0", 1), ("WordPanel1", 7), ("WordPanel2", 5), ("WordPanel3", 6), ("WordPanel4", 7)));
        Play.Then("wait 1");
        Assert.True(Play.Cleared(25));
        Play.Then("wait 3");
        Assert.Equal("Ending", Application.loadedLevelName);
    }

    [Fact]
    public void FadeMode_TheClearButtonsFadeInThenSaveTheClearAndLeave()
    {
        // With show_joint_type=fade, the route ends with the clear not yet saved, no ClearStamp,
        // and BtnClearSelect at full alpha.
        Play.RunWith("st22", new[] { "show_joint_type=fade" }, Stage22ToTheTenkey.Append("tap TenkeyBtnUp0").Concat(Stage22From1000).ToArray());
        Assert.False(Play.Cleared(22));
        Assert.Null(GameObject.Find("ClearStamp"));
        Assert.Equal(1f, Play.Find<UI2DSprite>("BtnClearSelect").alpha);
        // AdManager is destroyed before the tap. Its absence prints no error marker, and the clear
        // is still saved and StageSelect loaded.
        Object.Destroy(GameObject.Find("AdManager"));
        Assert.DoesNotContain("[error]", Play.Then("tap BtnClearSelect", "wait 2"));
        Assert.True(Play.Cleared(22));
        Assert.Equal("StageSelect", Application.loadedLevelName);
    }
}
