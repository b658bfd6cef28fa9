/*
 * Plays stages 6 to 10 along full routes. Each test stops once on a wrong or unfinished state of
 * its puzzle and asserts it, then finishes and asserts the clear. The stage 10 test also checks
 * that the warrior is selectable on st11. Stages 6 and 10 share one preference entry for the
 * character that BtnWizard picks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stages6to10Tests
{
    /// <summary>
    /// Shared preference entry for the stage 6 and 10 runs, which both tap BtnWizard.
    /// </summary>
    static readonly string[] Wizard = { "ReleaseCharacter魔法使い=true" };

    [Fact]
    public void Stage6_HotMilkForRobinThenTheColourDrawerGivesTheBook()
    {
        // The wizard is chosen and used on st6Pot at the bar. The master's item is then handed to
        // Character_Warrior before the drawer's colour lock is tried.
        Play.RunWith("st6", Wizard, "talk", "tap GoToToolShop", "talk", "tap GoToBar", "tap Character_Warrior", "talk",
            "tap Character_Master", "talk", "tap BtnActionSelect", "tap BtnWizard", "tap BtnSelectClose", "tap st6Pot", "wait 1", "talk",
            "tap Character_Master", "wait 1", "tap BtnClose2", "tap OwnItemBox1", "tap Character_Warrior", "talk",
            "tap BtnReturn", "tap BtnRight", "tap GoToDragStore", "tap Gimmic_UpDragDrawerst6", "tap ColorBtn0", "wait 1");
        // After one ColorBtn0 tap the book still ignores taps.
        Assert.False(Play.Find<BoxCollider>("itemBookssitem").enabled);
        // Counting the earlier tap, the colours take four, one, five and three taps.
        Play.Then(Play.Taps(("ColorBtn0", 3), ("ColorBtn1", 1), ("ColorBtn2", 5), ("ColorBtn3", 3)));
        Play.Then("wait 1", "tap itemBookssitem", "wait 1", "tap ItemBook", "wait 3");
        Play.AssertCleared(6);
    }

    [Fact]
    public void Stage7_ThePatternOpensTheToolBoxAndTheClothBuysTheLeaf()
    {
        // Six PatternBtn0 taps are a wrong pattern and leave no cloth.
        Play.Run("st7", new[] { "talk", "tap GoToToolShop", "tap Gimmic_UpToolBox" }.Concat(Play.Taps(("PatternBtn0", 6))).ToArray());
        Assert.Null(GameObject.Find("st4item_Clothssitem"));
        // After a second, the listed taps 2, 0, 3, 1, 1, 2 open the tool box.
        Play.Then(new[] { "wait 1" }.Concat(Play.Taps(("PatternBtn2", 1), ("PatternBtn0", 1), ("PatternBtn3", 1), ("PatternBtn1", 2), ("PatternBtn2", 1))).ToArray());
        Play.Then("wait 1", "tap st4item_Clothssitem", "wait 1", "tap ItemCloth", "tap BtnClose", "tap BtnReturn", "tap GoToBar",
            "tap OwnItemBox1", "tap Character_Master", "talk", "wait 3");
        Play.AssertCleared(7);
    }

    [Fact]
    public void Stage8_TheKeyTheClothAndTheLensShowTheClockThatGivesTheLeaf()
    {
        // The route gathers the key, cloth and hand lens and joins the lens with the cloth before
        // raising the clock. The clock pins then get three, six and eight taps.
        Play.Run("st8", new[] { "talk", "tap BtnReturn", "tap BtnLeft", "tap GoToBar", "tap Gimmic_UpNoticeBoard", "wait 1",
            "tap st8itemKeyssitem", "wait 1", "tap ItemKey", "tap BtnClose", "tap BtnReturn", "tap BtnRight", "tap GoToHeroRoom",
            "tap OwnItemBox1", "tap KeyHole", "tap CloseHeroDrawer0", "tap st8itemClothssitem", "wait 1", "tap ItemCloth",
            "tap HandLensssitem", "wait 1", "tap ItemHandLens", "tap OwnItemBox1", "tap OwnItemBox1", "wait 1", "tap OwnItemBox2",
            "tap ItemCloth", "wait 1", "tap BtnClose2", "tap Gimmic_UpHeroClock" }
            .Concat(Play.Taps(("ClockPinBtn0", 3), ("ClockPinBtn1", 6), ("ClockPinBtn2", 8))).Concat(new[] { "wait 1" }).ToArray());
        // The clock is still unsolved at this point: ClockPinBtn0 takes input and no dialogue
        // advance button exists.
        Assert.True(Play.Find<BoxCollider>("ClockPinBtn0").enabled);
        Assert.Null(GameObject.Find("WordsAdbance"));
        // One more ClockPinBtn2 tap finishes the clock, and a talk leads to the clear.
        Play.Then("tap ClockPinBtn2", "wait 1", "talk", "wait 3");
        Play.AssertCleared(8);
    }

    [Fact]
    public void Stage9_WineForElienaThenTheGaugesOpenTheBarBox()
    {
        // Gauges tapped two, four, one and two times leave BarBox shut.
        Play.Run("st9", new[] { "talk", "tap Character_VillagerB", "talk", "tap GoToBar", "tap Character_Eliena", "talk",
            "tap st9itemWinessitem", "wait 1", "tap ItemWine", "tap OwnItemBox1", "tap Character_Eliena", "talk", "tap Gimmic_Upst9BarBox" }
            .Concat(Play.Taps(("GaugeBase0", 2), ("GaugeBase1", 4), ("GaugeBase2", 1), ("GaugeBase3", 2))).ToArray());
        Assert.False(Play.Find<BoxCollider>("BarBox").enabled);
        // One more GaugeBase3 tap lets the box open to the leaf.
        Play.Then("tap GaugeBase3", "tap BarBox", "tap st9itemLeafssitem", "wait 1", "tap ItemLeaf", "wait 3");
        Play.AssertCleared(9);
    }

    [Fact]
    public void Stage10_TheWizardShowsTheKingsBoxAndTheLightsOutFreesTheWarrior()
    {
        // After the wizard is chosen, opening the item in box 1 gives ItemInVisibleBox. Its light
        // grid is left unsolved by taps on cells 1, 7 and 8.
        Play.RunWith("st10", Wizard, "talk", "tap Character_King", "talk", "tap BgMagicBook", "wait 1", "tap BtnClose",
            "tap BtnActionSelect", "tap BtnWizard", "tap BtnSelectClose", "tap OwnItemBox1", "tap OwnItemBox1", "wait 1",
            "tap ItemInVisibleBox", "wait 1", "tap LightGrid1", "tap LightGrid7", "tap LightGrid8", "wait 1");
        Assert.True(Play.Find<BoxCollider>("LightGrid0").enabled);
        Assert.False(Play.Cleared(10));
        // Cell 14 completes the grid, and after closing the view and a three-second wait the stage
        // is saved as cleared.
        Play.Then("tap LightGrid14", "wait 1", "tap BtnClose2", "wait 3");
        Play.AssertCleared(10);
        // BtnNext loads st11, where selecting the warrior now succeeds.
        Play.Then("tap BtnNext", "wait 3", "tap BtnActionSelect", "tap BtnWarrior");
        Assert.Equal("st11", Application.loadedLevelName);
        Assert.True(Play.Find<ActionSelect>("ActionSelect").IsSelectWarrior());
    }
}
