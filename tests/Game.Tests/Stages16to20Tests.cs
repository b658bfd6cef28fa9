/*
 * Plays stages 16 to 20 with character actions, box tilts, a number book, slide bars and word
 * locks, and asserts each clear. Each run that needs the warrior or wizard first sets a preference
 * entry releasing that character. Most tests assert a half-finished puzzle state between two
 * Play.Then calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stages16to20Tests
{
    /// <summary>
    /// Turns each side into a tilt command followed by a level "tilt 0 0". A 1 tilts positive x and
    /// any other value tilts negative x. For example, Tilts(0, 1) gives tilt -1 0, tilt 0 0, tilt 1
    /// 0, tilt 0 0.
    /// </summary>
    static string[] Tilts(params int[] sides) { return sides.SelectMany(x => new[] { "tilt " + (x == 1 ? 1 : -1) + " 0", "tilt 0 0" }).ToArray(); }

    [Fact]
    public void Stage16_TheWarriorSplitsTheBarrelAndTiltsTheBoxInsideOpen()
    {
        Play.RunWith("st16", new[] { "ReleaseCharacter戦士=true" }, "talk", "tap BtnRight", "tap GoToDragStore", "tap Gimmic_UpDragBarrel",
            "tap BtnActionSelect", "tap BtnWarrior", "tap BtnSelectClose", "tap DragBarrel", "tap IntoBarrelBox");
        // The negative, negative, negative, positive, negative sequence leaves the box shut. After
        // a one-second pause, the positive, negative, negative, positive, negative sequence opens
        // it.
        Play.Then(Tilts(0, 0, 0, 1, 0));
        Assert.False(Play.Find<BoxCollider>("HeroRoomBox").enabled);
        Play.Then("wait 1");
        Play.Then(Tilts(1, 0, 0, 1, 0));
        Play.Then("tap HeroRoomBox", "tap st16questitemssitem", "tap ItemQuestItem", "wait 3");
        Play.AssertCleared(16);
    }

    [Fact]
    public void Stage17_TheWizardCuresTheStoneManWithTheSpellOfTheUnlockedBook()
    {
        Play.RunWith("st17", new[] { "ReleaseCharacter魔法使い=true" }, "talk", "tap BtnRight", "tap Character_RockMan", "talk",
            "tap GoToChurch", "tap Character_Father", "talk");
        // Talking to the father before visiting Elieza leaves item slot 0 empty, so the book only
        // comes from the later visit.
        Assert.Equal("", Play.Find<ItemManager>("ItemManager").ItemName[0]);
        Play.Then("tap BtnReturn", "tap GoToDragStore", "tap Character_Elieza", "talk", "tap BtnReturn", "tap GoToChurch",
            "tap Character_Father", "talk", "tap OwnItemBox1", "tap OwnItemBox1", "tap ItemMagicBook", "tap TenkeyNo1");
        // With TenkeyNo1 already tapped once, the book's number takes three taps on 0 and five on
        // 2. The wizard is then chosen and used on the stone man.
        Play.Then(Play.Taps(("TenkeyNo0", 3), ("TenkeyNo2", 5)));
        Play.Then("wait 1", "tap BtnClose2", "tap BtnReturn", "tap BtnActionSelect", "tap BtnWizard", "tap BtnSelectClose",
            "tap Character_RockMan", "talk", "wait 3");
        Play.AssertCleared(17);
    }

    [Fact]
    public void Stage18_TheHeroCutsTheCordAndTheThreeSlideBarsAreDraggedToTheMiddle()
    {
        // Bars are dragged by vertical offsets. After SlideBar2's first drag of -20 its collider
        // still takes input, and a further -40, for -60 in all, finishes the puzzle.
        Play.Run("st18", "talk", "tap GoToBar", "tap Character_VillagerA", "talk", "tap BtnActionSelect", "tap BtnHero",
            "tap BtnSelectClose", "tap OwnItemBox1", "tap OwnItemBox1", "tap ItemProtectBox",
            "drag SlideBar0 0 -50", "drag SlideBar1 0 40", "drag SlideBar2 0 -20", "wait 1");
        Assert.True(Play.Find<BoxCollider>("SlideBar2").enabled);
        Play.Then("drag SlideBar2 0 -40", "wait 1", "tap BtnClose2", "wait 3");
        Play.AssertCleared(18);
    }

    [Fact]
    public void Stage19_TheWarriorLiftsTheStoneBoxTheBagOpensOnTheWordAndTheKnightGetsTheStone()
    {
        Play.RunWith("st19", new[] { "ReleaseCharacter戦士=true" }, "talk", "tap GoToCastle", "tap Character_Kight", "talk",
            "tap BtnReturn", "tap BtnRight", "tap GoToDragStore", "tap Character_Elieza", "talk", "tap BgUpStoneBox",
            "tap BtnActionSelect", "tap BtnWarrior", "tap BtnSelectClose", "tap StoneBox", "tap ProtectedBag");
        // Two, seven and four taps leave the word one short, so WordBtn2 still takes input. One
        // more WordBtn2 tap opens the bag.
        Play.Then(Play.Taps(("WordBtn0", 2), ("WordBtn1", 7), ("WordBtn2", 4)));
        Play.Then("wait 0.5");
        Assert.True(Play.Find<BoxCollider>("WordBtn2").enabled);
        Play.Then("tap WordBtn2", "wait 0.5", "tap BtnClose", "tap ProtectedBag", "tap ItemDrag", "tap BtnClose", "tap BtnClose",
            "tap BtnReturn", "tap BtnLeft", "tap GoToCastle", "tap OwnItemBox1", "tap Character_Kight", "talk", "wait 3");
        Play.AssertCleared(19);
    }

    [Fact]
    public void Stage20_TheChestOpensOnItsNumberAndVillagerAGetsTheArmour()
    {
        Play.Run("st20", "talk", "tap GoToToolShop", "tap Gimmic_UpToolBox");
        // Seven, two and three taps leave the chest shut, and the extra WordBtn2 tap that follows
        // makes the third letter four taps.
        Play.Then(Play.Taps(("WordBtn0", 7), ("WordBtn1", 2), ("WordBtn2", 3)));
        Assert.False(Play.Find<BoxCollider>("ToolBox").enabled);
        // OwnItemBox1 is tapped before the villager so the armour is the item in use when he is
        // talked to.
        Play.Then("tap WordBtn2", "wait 0.5", "tap ToolBox", "tap st20armorssitem", "tap ItemArmor", "tap BtnClose", "tap BtnReturn",
            "tap OwnItemBox1", "tap Character_VillagerA", "talk", "wait 3");
        Play.AssertCleared(20);
    }
}
