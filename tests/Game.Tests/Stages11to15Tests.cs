/*
 * Plays stages 11 to 15 through their lock puzzles and then checks the memory book. Four of the
 * five stage tests first enter a wrong code and assert the box stays shut. They then tap the code
 * that opens it, take the quest item and assert the clear. The memory book is checked before stage
 * 11 is cleared and after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stages11to15Tests
{
    /// <summary>
    /// Flattens a mix of single command strings and string arrays into one array in argument order.
    /// Any other argument type throws InvalidCastException at the string cast.
    /// </summary>
    static string[] Steps(params object[] steps) { return steps.SelectMany(s => s as string[] ?? new[] { (string)s }).ToArray(); }

    /// <summary>Stage 11 from the opening to the clear, the lock's first letter already at B.</summary>
    static readonly string[] Route11 = Steps(Play.Taps(("WordBtn1", 5), ("WordBtn2", 8)), "wait 0.3", "tap TownBox", "tap st11questitemssitem", "tap ItemQuestItem", "wait 3");

    [Fact]
    public void Stage11_TheLetterLockOpensTheTownBox()
    {
        // The single WordBtn0 tap is a wrong word, so the box collider stays off and no quest item
        // spawns. Route11 continues from the letter this tap set.
        Play.Run("st11", "talk", "tap Gimmic_UpSt11TownBox", "tap WordBtn0", "tap TownBox");
        Assert.False(Play.Find<BoxCollider>("TownBox").enabled);
        Assert.Null(GameObject.Find("st11questitemssitem"));
        Play.Then(Route11);
        Play.AssertCleared(11);
    }

    [Fact]
    public void Stage12_TheInkShowsTheColoursThatOpenTheToolBox()
    {
        // The bottle is taken and used at the barrel, and the ink hint is shown in the account
        // book with a 1.5 s wait. The colour lock is then tried with one ColorBtn0 tap, which
        // leaves the tool box shut.
        Play.Run("st12", "talk", "tap BtnReturn", "tap BtnRight", "tap GoToDragStore", "tap st12bottle0ssitem", "tap ItemBottle0",
            "tap Gimmic_UpDragBarrel", "tap OwnItemBox1", "tap BarrelLiquid", "tap BtnClose2", "tap BtnClose", "tap BtnClose",
            "tap BtnReturn", "tap BtnLeft", "tap GoToToolShop", "tap Gimmic_UpAccountBook", "tap OwnItemBox1", "tap HintInk0", "wait 1.5",
            "tap BtnClose", "tap Gimmic_UpToolBox", "tap ColorBtn0", "tap ToolBox");
        Assert.False(Play.Find<BoxCollider>("ToolBox").enabled);
        // Counting the earlier tap, ColorBtn0 ends at six taps, ColorBtn1 at four, ColorBtn2 at
        // six and ColorBtn3 at one before the box is tapped.
        Play.Then(Steps(Play.Taps(("ColorBtn0", 5), ("ColorBtn1", 4), ("ColorBtn2", 6)), "tap ColorBtn3", "wait 0.3",
            "tap ToolBox", "tap st12questitemssitem", "tap ItemQuestItem", "wait 3"));
        Play.AssertCleared(12);
    }

    [Fact]
    public void Stage13_TheClockHandsGiveTheQuestItemAndClosingItClears()
    {
        Play.Run("st13", "talk", "tap Gimmic_UpHeroClock", "tap ClockPinBtn0", "wait 0.5");
        Assert.True(Play.Find<SpriteRenderer>("Item1").enabled);
        // Counting the first tap, the three pins take three, ten and six taps. The clear comes
        // only after the up view is closed with BtnClose2.
        Play.Then(Steps(Play.Taps(("ClockPinBtn0", 2), ("ClockPinBtn1", 10), ("ClockPinBtn2", 6)), "wait 1", "tap BtnClose2", "wait 3"));
        Play.AssertCleared(13);
    }

    [Fact]
    public void Stage14_TheHeroCutsTheKingsCheeseAndItsLettersOpenTheWoodBox()
    {
        // The hero is chosen before the cheese item is used from the item box. A single WordBtn3
        // tap at the bar is a wrong word.
        Play.Run("st14", "talk", "tap BtnReturn", "tap GoToCastle", "tap Character_King", "talk", "tap BtnActionSelect", "tap BtnHero",
            "tap BtnSelectClose", "tap OwnItemBox1", "tap OwnItemBox1", "tap ItemProtectCheese", "tap ShowLeft", "tap BtnClose2", "tap BtnClose2",
            "tap BtnReturn", "tap GoToBar", "tap Gimmic_UpWoodBox", "tap WordBtn3", "tap WoodBox");
        Assert.False(Play.Find<BoxCollider>("WoodBox").enabled);
        Play.Then(Steps(Play.Taps(("WordBtn0", 2), ("WordBtn1", 4), ("WordBtn3", 4)), "wait 0.3", "tap WoodBox", "tap st14questitemssitem",
            "tap ItemQuestItem", "wait 1"));
        // The quest item lands in slot 1 of ItemName, and the clear is asserted only after its
        // view is closed.
        Assert.Equal("st14questitem", Singleton<ItemManager>.Instance.ItemName[1]);
        Play.Then("tap BtnClose2", "wait 3");
        Play.AssertCleared(14);
    }

    [Fact]
    public void Stage15_ThreePhoneButtonsOpenTheHerosBox()
    {
        // Entering 2, 7, 5 is refused. The opening code 2, 7, 4 is typed straight after it with no
        // reset step.
        Play.Run("st15", "talk", "tap Gimmic_UpSt15HeroRoomBox", "tap PhoneTypeBtn2", "tap PhoneTypeBtn7", "tap PhoneTypeBtn5", "wait 1", "tap HeroRoomBox");
        Assert.False(Play.Find<BoxCollider>("HeroRoomBox").enabled);
        Play.Then("tap PhoneTypeBtn2", "tap PhoneTypeBtn7", "tap PhoneTypeBtn4", "wait 0.3", "tap HeroRoomBox", "tap st15questitemssitem", "tap ItemQuestItem", "wait 3");
        Play.AssertCleared(15);
    }

    [Fact]
    public void MemoryBook_ShutBeforeStage11_ThenShowsEachClearedStagesKeyItem()
    {
        // On stage 1 the memory button shows no ItemMemory after a one-second wait.
        Play.Run("st1", "tap BtnMemory", "wait 1");
        Assert.Null(GameObject.Find("ItemMemory"));
        // Clearing stage 11 by Route11 and then BtnNext opens the book on st12. There only the
        // first memory slot is lit.
        Play.Run("st11", Steps("talk", "tap Gimmic_UpSt11TownBox", "tap WordBtn0", Route11, "tap BtnNext", "wait 3", "tap BtnMemory", "wait 1"));
        Assert.Equal("st12", Application.loadedLevelName);
        Assert.True(Play.Find<UI2DSprite>("MemoryItem0").enabled);
        Assert.False(Play.Find<UI2DSprite>("MemoryItem1").enabled);
        Play.Then("tap BtnMemoryClose", "wait 1");
        Assert.Null(GameObject.Find("ItemMemory"));
    }
}
