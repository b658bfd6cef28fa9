/*
 * Runs a stage with a three-bar slider puzzle inside a zoomed item box. The VillagerA event gives
 * item 0 and its view partway through. Using the hero action on the protected box then swaps the
 * item's state to "st18ItemBox" and reopens the view. Swiping is on only while that box view is
 * up, and it is switched off whenever a view closes. After each swipe, if all three bars sit
 * within 誤差許容範囲 of y = 0, they snap to 0 and lock, and half a second later the quest item is
 * given, with the stage cleared when its view closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Stage18 : GameManager
{
    [SerializeField]
    private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();

    [SerializeField]
    private List<SpriteRenderer> slideBar = new List<SpriteRenderer>();

    [SerializeField]
    private SpriteRenderer questItem;

    /// <summary>
    /// Filled with each bar's starting local y; it holds three values, the same number of bars that
    /// JudgePosition requires.
    /// </summary>
    private float[] slidebarYPos = new float[3];

    private bool isCutRope;

    /// <summary>
    /// Half-width of the accepted band around y = 0. Example: 0.1 accepts any y from -0.1 to 0.1,
    /// both ends included.
    /// </summary>
    [SerializeField]
    private float 誤差許容範囲;

    private bool isMatchSliderPos;

    [SerializeField]
    private SpriteRenderer bgVillageA;

    private bool isEndVillageAEvent;

    protected override void StagePerStart()
    {

        for (int i = 0; i < slideBar.Count; i++)
        {
            slidebarYPos[i] = slideBar[i].transform.localPosition.y;
        }

        // Swiping follows the view: it is turned on when a view opens and off when one closes.
        // Both hooks are removed once the puzzle is solved.
        BtnManager.afterItemUpDelegate += OptionalSwipeOn;
        BtnManager.afterItemUpCloseAction += PlayerAction.SwipeOFF;
        loadingNo = 0;
        converSation = StageConversation;
        conversationCounter = StartSerif;
        StartCoroutine("LateSetSerif");
    }

    private IEnumerator LateSetSerif() 
    {
        yield return new WaitForSeconds(0.2f);
        if (converSation != null)
        {
            converSation();
        }
    }

    private void OptionalSwipeOn()
    {
        // Only the item box view enables swiping.
        if (BtnManager.GimmicItemUpName == "st18ItemBox")
        {
            PlayerAction.SwipeOn();
        }
    }

    protected override void TouchAction(Transform _hit)
    {

        // Touching the quest item clears the stage directly.
        if (_hit.name == "st16questitemssitem") { ZoomQuestItem(); }
        else if (_hit.name == "ItemQuestItem") { StageClear();}
        else if (_hit.name == "ItemProtectBox") { CutRopewithItemBox();}
    }

    private void CutRopewithItemBox()
    {
        // The rope can be cut once.
        if (isCutRope)
        {
            return;
        }

        if (ActionSelect.IsSelectHero())
        {
            AudioController.Play("勇者_使用");
            // The held item changes to its box state, then the view is closed and reopened with
            // sound off so the new box is shown.
            ItemManager.ChangeItemState("st14itemprotectcheese", "st18ItemBox");
            BtnManager.GimmicItemClose(GameTextData.SoundSwitch.OFF);
            BtnManager.GimmicItemAction("st18ItemBox", GameTextData.SoundSwitch.OFF);
            isCutRope = true;
        }
    }

    private void ZoomQuestItem()
    {
        BtnManager.GimmicItemAction("st16questitem", GameTextData.SoundSwitch.ON);
    }

    private void GetQuestItem()
    {
        ItemManager.ItemGet(1, GameTextData.SoundSwitch.ON,  ItemManager.ScreenUp.OFF);
        BtnManager.GimmicItemAction("st18questitem", GameTextData.SoundSwitch.OFF);
        ItemManager.EnableItemBoxProtect();
        // StageClear replaces every other close callback and runs when this view closes.
        BtnManager.afterItemUpCloseAction = StageClear;
    }

    public override void GetTouchInfo(Transform _hit)
    {
        // Only slide bars start swipe tracking; other touches are ignored here.
        if (_hit.name.Contains("SlideBar"))
        {
            GetSwipeInfo();
        }
    }

    protected override void EndSwipe()
    {
        // Every finished swipe re-checks all bars.
        JudgePosition();
    }

    private void JudgePosition() 
    {
        int CountNo = 0;
        for (int i = 0; i < slideBar.Count; i++)
        {
            float yPos = MyExtention.GetPos(slideBar[i]).y;
            bool judge = yPos >= -誤差許容範囲 & yPos <= 誤差許容範囲;

            if (judge) 
            {
                CountNo++;
            }
        }

        // All three bars must be inside the band at the same time; two correct bars do nothing.
        if (CountNo == 3) { MatchSliderPosition(); }
    }

    private void MatchSliderPosition() 
    {
        PlayerAction.SwipeOFF();
        for (int i = 0; i < slideBar.Count; i++)
        {
            // Each bar snaps to exactly 0 and loses its collider, so the solved bars can no longer
            // be moved.
            MyExtention.SetYPos(slideBar[i], 0);
            MyExtention.InVailCollider(slideBar[i]);
        }
        // The view hooks are removed so that later views no longer switch swiping on or off.
        BtnManager.afterItemUpDelegate -= OptionalSwipeOn;
        BtnManager.afterItemUpCloseAction -= PlayerAction.SwipeOFF;
        isMatchSliderPos = true;
        // Input stays blocked from this point; GetQuestItem follows 0.5 s later through Invoke by
        // name.
        BtnManager.EnableDefence();
        Invoke("GetQuestItem", 0.5f);
    }

    private void ChangeEventMark(int _hideNo, int _showNo)
    {
        MyExtention.Hide(eventMarkPar[_hideNo]);
        MyExtention.Show(eventMarkPar[_showNo]);
    }

    private void HideEventMark(int _no)
    {
        MyExtention.Hide(eventMarkPar[_no]);
    }

    private void ChangeMarkOnEndRockMan()
    {
        ChangeEventMark(0, 1);
        Character.afterHideSerifDelegate = null;
    }

    private void HideMarkOnVillageA()
    {
        HideEventMark(0);
        // The handler removes itself after hiding the mark, so it runs on one close only.
        BtnManager.afterItemUpCloseAction -= HideMarkOnVillageA;
    }

    private void HideVillageA()
    {
        MyExtention.SetActive(bgVillageA, false);
        // The villager art is removed on the next view close, and this handler then unsubscribes.
        BtnManager.afterItemUpCloseAction -= HideVillageA;
    }

    protected override void VillagerASerif()
    {
        // The event runs once; after it has finished, the base villager dialogue is used.
        if (isEndVillageAEvent)
        {
            base.VillagerASerif();
        }
        else if(!isEndVillageAEvent)
        {
            SetLoadDataPlace(0, GameTextData.CharaName.村人A);
            converSation = EventConversation;
            conversationCounter = VillageAEvent;
            converSation();
        }
    }

    private void StartSerif()
    {
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            Character.EnableUpSerif(string.Empty);
            Character.EnabledAdbanceBtn();
        }
        else if (serifCount == GetSerifLength(loadingNo))
        {
            setModeForGimmic = OnUpSerif.On;
            Character.DisabledAdbanceBtn();
            ResetConversation();
            return;
        }

        serifCount++;
    }

    /// <summary>
    /// This follows the same step counting as StartSerif. At count 4, the fifth call, it gives item
    /// 0 and opens its view, and the count still goes up. At the final count it sets the event flag
    /// and ends the conversation.
    /// </summary>
    private void VillageAEvent()
    {
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            Character.EnableUpSerif(string.Empty);
            Character.EnabledAdbanceBtn();
        }
        else if (serifCount == 4)
        {
            ItemManager.ItemGet(0, GameTextData.SoundSwitch.OFF,ItemManager.ScreenUp.OFF);
            BtnManager.GimmicItemAction("st14itemprotectcheese", GameTextData.SoundSwitch.ON);
        }
        else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
        {
            setModeForGimmic = OnUpSerif.On;
            isEndVillageAEvent = true;
            Character.DisabledAdbanceBtn();
            ResetConversation();
            // Both the mark and the villager art are removed when the item view opened at count 4
            // is closed.
            BtnManager.afterItemUpCloseAction += HideMarkOnVillageA;
            BtnManager.afterItemUpCloseAction += HideVillageA;
            return;
        }

        serifCount++;
    }
}
