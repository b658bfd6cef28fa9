/*
 * Plays stages 2 to 5 and checks shared interface behaviour on them. This covers the menu and
 * hint, room arrows and location names, picking up and using items, stacked up views, and the
 * clear-screen buttons. State is read from UI components found by name and from the BtnManager,
 * ItemManager, UIManager and ActionSelect singletons. Play.Run begins at a named stage, Play.Then
 * adds commands to that session, and both return the printed text the assertions search.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stages2to5Tests
{
    /// <summary>
    /// The stage 2 route from the opening to the clear. It is reused with each clear-screen button
    /// appended.
    /// </summary>
    static readonly string[] Stage2Clear = { "talk", "tap GoToDragStore", "tap Gimmic_UpDragDrawer", "tap InDrawerCloth", "tap ItemBranch", "wait 3" };

    /// <summary>
    /// Reads the current dialogue line from the WordsText label, so assertions compare the exact
    /// text including its line breaks.
    /// </summary>
    static string Text() { return Play.Find<UILabel>("WordsText").text; }

    /// <summary>
    /// Evaluated on every access rather than cached, so each use reads the current Singleton
    /// instance.
    /// </summary>
    static BtnManager Btn { get { return Singleton<BtnManager>.Instance; } }

    [Fact]
    public void Stage2_EliezaWaitsForTheWizard_ThenTheBranchUnderTheDrawerClothClears()
    {
        // Talking to Elieza before the wizard shows no advance button.
        Play.Run("st2", "talk", "tap GoToDragStore", "tap Character_Elieza");
        Assert.Null(GameObject.Find("WordsAdbance"));
        // Once the wizard is met, the event mark moves from EventMark0 to EventMark1.
        Play.Then("tap WordsClose", "tap Character_Wizard", "talk");
        Assert.False(Play.Find<SpriteRenderer>("EventMark0").enabled);
        Assert.True(Play.Find<SpriteRenderer>("EventMark1").enabled);
        // The first ItemBranch tap clears EventMark1 but not the stage. A second tap and a
        // three-second wait give the clear.
        Play.Then("tap Character_Elieza", "talk", "tap Gimmic_UpDragDrawer", "tap ItemBranch");
        Assert.False(Play.Find<SpriteRenderer>("EventMark1").enabled);
        Assert.False(Play.Cleared(2));
        Play.Then("tap ItemBranch", "wait 3");
        Play.AssertCleared(2);
    }

    [Fact]
    public void Stage3_AWrongDigitKeepsTheBoxShut_TheAnswerOpensItToTheRedMaterial_TheStampSavesTheCountThatOpensTheNext()
    {
        // A single TenkeyBtnUp0 tap is wrong: no GetMaterial appears and the box's hint line is
        // shown.
        Play.Run("st3", "talk", "tap Gimmic_UpItemBox", "tap TenkeyBtnUp0", "tap ItemBox", "wait 1");
        Assert.Null(GameObject.Find("GetMaterial"));
        Assert.Equal("数字のカギがかかった宝箱だ。\n番号のヒントを探そう。", Text());
        // Counting the earlier tap, the three digits take three, one and five taps before the box
        // is tapped again.
        var printed = Play.Then("tap TenkeyBtnUp0", "tap TenkeyBtnUp0", "tap TenkeyBtnUp1", "tap TenkeyBtnUp2", "tap TenkeyBtnUp2",
            "tap TenkeyBtnUp2", "tap TenkeyBtnUp2", "tap TenkeyBtnUp2", "tap ItemBox", "tap GetMaterial", "wait 3");
        Assert.Contains("[sound] 正解音", printed);
        Play.AssertCleared(3);
        // The printed save log carries the stage number and ClearStage holds 3 afterwards.
        // SeceneSelectNext then loads st4.
        Assert.Contains("[log] セーブしちゃうぞ3", printed);
        Assert.Equal(3, PlayerPrefs.GetInt("ClearStage"));
        Assert.Contains("[sound] Btn", Play.Then("tap SeceneSelectNext", "wait 1"));
        Assert.Equal("st4", Application.loadedLevelName);
    }

    [Fact]
    public void Stage4_TheOpeningTypesLetterByLetter_AWrongPatternKeepsTheDrawerShut_TheAnswerOpensItToThePegasus()
    {
        // Tapping WordsAdbance at once leaves only a strict prefix of the opening line shown, so
        // the text is still being typed out.
        Play.Run("st4", "tap WordsAdbance");
        var line = "部屋の引き出しにしまったけど\nカギの開け方が…";
        Assert.True(Text().Length < line.Length && line.StartsWith(Text()));
        // Five PatternBtn0 taps are a wrong pattern: the hero's line is printed and the drawer's
        // collider stays off.
        var printed = Play.Then("talk", "tap Gimmic_UpHeroDrawer", "wait 1",
            "tap PatternBtn0", "tap PatternBtn0", "tap PatternBtn0", "tap PatternBtn0", "tap PatternBtn0", "wait 1");
        Assert.Contains("[text] 勇者: 違うみたい。", printed);
        Assert.False(Play.Find<BoxCollider>("CloseHeroDrawer0").enabled);
        // The opening pattern is 0, 2, 1, 3, 2. The drawer then gives the pegasus item.
        Play.Then("tap PatternBtn0", "tap PatternBtn2", "tap PatternBtn1", "tap PatternBtn3", "tap PatternBtn2", "wait 1",
            "tap CloseHeroDrawer0", "tap ZoomPegasusssitem", "tap ItemPegasus", "wait 3");
        Play.AssertCleared(4);
    }

    [Fact]
    public void Stage5_AWrongWordMakesTheFatherRepeatHisQuestion_TheAnswerGivesTheJewelAndFreesTheWizardForLaterStages()
    {
        // Choosing the wizard on st5 before the clear does not select him.
        Play.Run("st5", "talk", "tap BtnActionSelect", "tap BtnWizard", "tap BtnSelectClose");
        Assert.False(Singleton<ActionSelect>.Instance.IsSelectWizard());
        // The father is visited after each villager. A first answer of one WordBtn0 tap is closed,
        // and tapping the father again shows his hint line with UpWordTenkey raised.
        Play.Then("tap Character_VillagerA", "talk", "tap GoToChurch", "tap Character_Father", "talk", "tap BtnReturn",
            "tap Character_VillagerB", "talk", "tap GoToChurch", "tap Character_Father", "talk", "tap WordBtn0", "tap BtnClose", "tap Character_Father", "wait 1");
        Assert.Equal("答えはカタカナで\n入れるのです。", Text());
        Assert.Equal("UpWordTenkey", Btn.GimmicUpName);
        // Seven more WordBtn0 taps, one WordBtn1 and two WordBtn2 give the answer he accepts.
        Play.Then(Enumerable.Repeat("tap WordBtn0", 7).Concat(new[] { "tap WordBtn1", "tap WordBtn2", "tap WordBtn2", "wait 1" }).ToArray());
        Assert.Equal("おみごとです。", Text());
        Play.Then("tap BtnClose", "tap Character_Father", "tap ItemJewel", "wait 3");
        Play.AssertCleared(5);
        // After the clear the wizard is selectable on st6, so the release outlives the level load.
        Play.Then("tap BtnNext", "wait 2", "tap BtnActionSelect", "tap BtnWizard");
        Assert.Equal("st6", Application.loadedLevelName);
        Assert.True(Singleton<ActionSelect>.Instance.IsSelectWizard());
    }

    [Fact]
    public void MenuOpensAndCloses_ItsHintShowsAndHides()
    {
        // With the menu open BtnLeft is gone, and while the hint shows BtnReport is hidden.
        // Closing each brings back what it hid.
        Play.Run("st2", "talk");
        Assert.Null(GameObject.Find("BtnHintClose"));
        Play.Then("tap BtnMenu");
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("BtnLeft"));
        Play.Then("tap BtnHint");
        Assert.True(Singleton<UIManager>.Instance.isViewHint);
        Assert.Null(GameObject.Find("BtnReport"));
        Play.Then("tap BtnHintClose");
        Assert.False(Singleton<UIManager>.Instance.isViewHint);
        Assert.Null(GameObject.Find("BtnHintClose"));
        Assert.NotNull(GameObject.Find("BtnReport"));
        Play.Then("tap BtnMenuClose", "wait 1");
        Assert.Null(GameObject.Find("Menu"));
        Assert.NotNull(GameObject.Find("BtnLeft"));
    }

    [Fact]
    public void ArrowsAndReturnMoveBetweenTheRoomsTheCodeAllows_TheLocationNameFollows()
    {
        // Reads the LocationName sprite name, which changes with the room.
        System.Func<string> location = () => Play.Find<UISprite>("LocationName").spriteName;
        // After this start the room is still 0 and the castle door prints the hero's refusal line.
        var printed = Play.Run("st2", "talk", "tap BtnLeft", "tap GoToCastle");
        Assert.Contains("[text] 勇者: 今はそこに行く用はないな。", printed);
        Assert.Equal(0, Btn.RoomNo);
        Assert.Equal("ui_location_01", location());
        Play.Then("tap WordsClose", "tap BtnLeft");
        Assert.Equal(1, Btn.RoomNo);
        Assert.Equal("ui_location_02", location());
        Play.Then("tap GoToHeroRoom");
        Assert.Equal(2, Btn.RoomNo);
        Assert.Equal("ui_location_03", location());
        Assert.Null(GameObject.Find("BtnLeft"));
        // Return from room 2 and the drag store door give room 5. Return and BtnRight from there
        // give room 0, which has no Return button.
        Play.Then("tap BtnReturn", "tap GoToDragStore");
        Assert.Equal(5, Btn.RoomNo);
        Play.Then("tap BtnReturn", "tap BtnRight");
        Assert.Equal(0, Btn.RoomNo);
        Assert.Null(GameObject.Find("BtnReturn"));
    }

    [Fact]
    public void AnItemIsPickedUpChosenZoomedClosedAndUsedOnTheObjectThatTakesIt()
    {
        // Tapping Darty puts the cloth in slot 0 while Darty stays fully opaque.
        Play.Run("st4", "talk", "tap BtnReturn", "tap Character_VillagerB", "talk", "tap GoToHeroRoom", "tap Gimmic_UpHeroDesk", "tap Darty");
        Assert.Equal("st4item_Cloth", Singleton<ItemManager>.Instance.ItemName[0]);
        Assert.Equal(1f, Play.Find<SpriteRenderer>("Darty").color.a);
        // The first OwnItemBox1 tap selects the item in use, and a second tap on the same box
        // raises its item view.
        Play.Then("tap OwnItemBox1");
        Assert.Equal("st4item_Cloth", Singleton<ItemManager>.Instance.GetUsingItemName());
        Play.Then("tap OwnItemBox1");
        Assert.Equal("st4item_Cloth", Btn.GimmicItemUpName);
        // Closing the item view clears GimmicItemUpName and leaves the desk view up.
        Play.Then("wait 1", "tap BtnClose2");
        Assert.Equal("", Btn.GimmicItemUpName);
        Assert.Equal("UpHeroDesk", Btn.GimmicUpName);
        // Using the cloth on Darty empties slot 0 and sets Darty's alpha to 0.
        Play.Then("tap OwnItemBox1", "tap Darty", "wait 1");
        Assert.Equal("", Singleton<ItemManager>.Instance.ItemName[0]);
        Assert.Equal(0f, Play.Find<SpriteRenderer>("Darty").color.a);

        Play.Run("st24");
        var items = Singleton<ItemManager>.Instance;
        // After taking items 0, 1 and 3, hiding the arrow and bow and taking 0 again, taking 2
        // with sound off and ScreenUp.On does two things. It stores st24itemBowAndArrow in slot 1
        // and raises it as the item view.
        foreach (var no in new[] { 0, 1, 3 }) items.ItemGet(no);
        items.UseItemViewDisable("st24itemArrow");
        items.UseItemViewDisable("st24itemBow");
        items.ItemGet(0);
        items.ItemGet(2, GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.On);
        Assert.Equal("st24itemBowAndArrow", items.ItemName[1]);
        Assert.Equal("st24itemBowAndArrow", Btn.GimmicItemUpName);
    }

    [Fact]
    public void UpViewsRaisedOneOverAnother_CloseBackInTurn_AndAnItemViewClosesOverTheFourth()
    {
        Play.Run("st4", "talk", "tap BtnReturn", "tap Character_VillagerB", "talk", "tap GoToHeroRoom");
        // Calls GimmicAction for the desk view the given number of times, with a one-second wait
        // after each call.
        System.Action<int> raise = times => { for (int i = 0; i < times; i++) { Btn.GimmicAction("UpHeroDesk"); Play.Then("wait 1"); } };
        raise(4);
        // An item view opened over the fourth raised view closes without closing the desk view
        // under it.
        Btn.GimmicItemAction("st4item_Cloth");
        Play.Then("wait 1");
        Btn.GimmicItemClose();
        Assert.Equal("", Btn.GimmicItemUpName);
        Assert.Equal("UpHeroDesk", Btn.GimmicUpName);
        raise(1);
        // After one more raise, three closes leave GimmicUpFlg set and the fourth clears it.
        for (int i = 0; i < 3; i++) { Btn.GimmicClose(); Play.Then("wait 1"); }
        Assert.True(Btn.GimmicUpFlg);
        Btn.GimmicClose();
        Assert.False(Btn.GimmicUpFlg);
    }

    [Fact]
    public void ClearScreenButtons_NextRetryHomeAndSelect_TheSelectMarksTheStageCleared()
    {
        // Each pass replays the stage 2 clear with one button. Next loads st3, Retry st2, home
        // Title and select StageSelect, and no ClearStamp is left afterwards.
        foreach (var (button, level) in new[] { ("BtnNext", "st3"), ("BtnRetry", "st2"), ("BtnJointHome", "Title"), ("BtnJointSelect", "StageSelect") })
        {
            Play.Run("st2", Stage2Clear.Concat(new[] { "tap " + button, "wait 2" }).ToArray());
            Assert.Equal(level, Application.loadedLevelName);
            Assert.Null(GameObject.Find("ClearStamp"));
        }
        // The last pass used BtnJointSelect, and on the StageSelect it loaded the ClearMark2
        // object exists.
        Assert.NotNull(GameObject.Find("ClearMark2"));
    }
}
