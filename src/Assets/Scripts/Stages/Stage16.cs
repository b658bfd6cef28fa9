/*
 * Runs a puzzle stage in which touches on named objects open gimmick views, collect items and open
 * a chest, while device tilt drives a seesaw combination lock. Tilt input counts only while the
 * "UpSt16IntoBarrelBox" view is up and the pattern is unsolved. Each strong left or right tilt
 * appends 0 or 1 to playerAnswer, and isNowCounting blocks further entries until the device
 * returns near level. At five entries the list is compared with answer. A match switches tilt off
 * and enables the chest's collider; a mismatch runs the base mismatch coroutine and empties the
 * list. Taking the quest item clears the stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Stage16 : GameManager
{
    [SerializeField]
    private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();

    [SerializeField]
    private List<tk2dSprite> heroRoomBox = new List<tk2dSprite>();

    [SerializeField]
    private SpriteRenderer splitBarrel;

    [SerializeField]
    private SpriteRenderer seeSawBar;

    [SerializeField]
    private SpriteRenderer questItem;

    /// <summary>
    /// Z rotation of the seesaw bar, recorded once in StagePerStart.
    /// </summary>
    private float barAngle { get; set; }

    private bool isGetHintMemo;

    /// <summary>
    /// Latch set when an entry is recorded and released only in the neutral band from -0.4 to 0.4;
    /// without it, a held tilt would add an entry on every MoveObject call.
    /// </summary>
    private bool isNowCounting;

    /// <summary>
    /// Tilt entries in the order made, 0 for left and 1 for right; checked only when it holds
    /// exactly five.
    /// </summary>
    private List<int> playerAnswer = new List<int>();

    /// <summary>
    /// Expected tilt sequence from the inspector; only a five-element array can ever equal the
    /// five-entry list.
    /// </summary>
    [SerializeField]
    private int[] answer;

    private bool isMatchPattern;

    private bool isSplitBarrel;

    protected override void StagePerStart()
    {
        barAngle = seeSawBar.transform.eulerAngles.z;
        loadingNo = 0;
        // StartSerif is installed as the counter for the opening conversation, and it clears both
        // delegates when the last line is reached.
        converSation = StageConversation;
        conversationCounter = StartSerif;
        StartCoroutine("LateSetSerif");
        PlayerAction.AccelOn();
    }

    private IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        // The delegate may have been cleared during the 0.2 second wait, so it is checked before
        // the call.
        if (converSation != null)
        {
            converSation();
        }
    }

    private void TestMove()
    {
        StageClear();
    }

    protected override void TouchAction(Transform _hit)
    {
        // Dispatch is on exact GameObject names; a name that matches none of them is ignored.
        if (_hit.name == "DragBarrel")
        {
            SplitBarrel(_hit);
        }
        else if (_hit.name == "IntoBarrelBox")
        {
            ZoomInToBarrelBox();
        }
        else if (_hit.name == "st16hitmemossitem")
        {
            ZoomHintMemo();
        }
        else if (_hit.name == "ItemHintMemo")
        {
            GetHintMemo();
        }
        else if (_hit.name == "HeroRoomBox")
        {
            OpenHeroRoomBox();
        }
        else if (_hit.name == "st16questitemssitem")
        {
            ZoomQuestItem();
        }
        else if (_hit.name == "ItemQuestItem")
        {
            GetQuestItem();
        }
    }

    private void ZoomHintMemo()
    {
        BtnManager.GimmicItemAction("st16ItemHintMemo", GameTextData.SoundSwitch.ON);
    }

    private void GetHintMemo()
    {
        // Stops a second touch from granting item 0 again.
        if (isGetHintMemo) { return; }
        ItemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
        MyExtention.SetActive(shin[0], false);
        isGetHintMemo = true;
    }

    protected override void MoveObject(Vector3 _accel)
    {
        // Tilt is ignored unless the barrel box view is the one open, and it stays ignored once
        // the pattern has matched.
        if (BtnManager.GimmicUpName != "UpSt16IntoBarrelBox")
        {
            return;
        }

        if (isMatchPattern)
        {
            return;
        }

        JudgeAccel();
    }

    protected override void JudgeAccel()
    {
        // There is a dead zone. x >= 0.6 records right and x <= -0.6 records left, but only |x| <=
        // 0.4 releases the latch. Readings between 0.4 and 0.6 in size change nothing. Example:
        // 0.7 records 1; 0.5 keeps the latch; 0.3 releases it; 0.8 then records another 1.
        if (accelInfo.x >= 0.6f)
        {
            MoveToRight();
        }
        else if (accelInfo.x <= -0.6f)
        {
            MoveToLeft();
        }
        else if (accelInfo.x >= -0.4f && accelInfo.x <= 0.4f)
        {
            isNowCounting = false;
        }
    }

    private void MoveToLeft()
    {
        if (isNowCounting)
        {
            return;
        }

        if (accelInfo.x <= -0.6f)
        {
            seeSawBar.animation.Play("st16LeftLeanSeeSaw");
            // A left lean is stored as 0.
            playerAnswer.Add(0);
            isNowCounting = true;


            AnswerChecker();
        }
    }

    private void MoveToRight()
    {
        if (isNowCounting)
        {
            return;
        }

        if (accelInfo.x >= 0.6f)
        {
            seeSawBar.animation.Play("st16RightLeanSeeSaw");
            // A right lean is stored as 1.
            playerAnswer.Add(1);
            isNowCounting = true;
            AnswerChecker();
        }
    }

    private void AnswerChecker()
    {
        // The list is checked only at exactly five entries. Example: with answer {0,1,1,0,1}, the
        // tilts L, R, R, L, R match.
        if (playerAnswer.Count != 5)
        {
            return;
        }
        if (answer.SequenceEqual(playerAnswer))
        {
            MatchPattern();
        }
        else
        {
            // Started by name. It clears the list only after the base feedback has finished, so
            // the next attempt starts from empty.
            StartCoroutine("UnMatcTenkey");
        }
    }

    private void MatchPattern()
    {
        // Tilt is switched off first so that no entry arrives while the success steps run.
        PlayerAction.AccelOFF();
        isMatchPattern = true;
        MatchTenkey();
        LoadSetCommonCharaSerif(19);
        // The chest becomes touchable only at this point.
        MyExtention.VailCollider(heroRoomBox[0]);
    }

    protected override IEnumerator UnMatcTenkey()
    {
        // Tilt stays off while the base mismatch coroutine plays, so no entry is added to a list
        // that is about to be cleared.
        PlayerAction.AccelOFF();
        commonCorotine = base.UnMatcTenkey();
        yield return StartCoroutine(commonCorotine);
        playerAnswer.Clear();
        PlayerAction.AccelOn();
    }

    private void SplitBarrel(Transform _hit)
    {
        // Only the warrior action splits the barrel; any other selection leaves it whole.
        if (ActionSelect.IsSelectWarrior())
        {
            AudioController.Play("戦士_使用");
            MyExtention.SetActive(splitBarrel, true);
            MyExtention.InVailCollider(_hit);
            // This flag changes the lines chosen by EliezaBSerif and DragStoreBarrelSerif.
            isSplitBarrel = true;
            LoadSetStageCharaSerif(2);
        }

    }

    private void ZoomInToBarrelBox()
    {
        BtnManager.GimmicAction("UpSt16IntoBarrelBox", GameTextData.SoundSwitch.ON);
    }

    private void OpenHeroRoomBox()
    {
        // Swaps the chest to its open sprite and shows the quest item that GetQuestItem then
        // collects.
        heroRoomBox[0].SetSprite("up_宝箱_2");
        MyExtention.SetActive(questItem, true);
    }

    private void ZoomQuestItem()
    {
        BtnManager.GimmicItemAction("st16questitem", GameTextData.SoundSwitch.ON);
    }

    private void GetQuestItem()
    {
        ItemManager.ItemGet(1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
        StageClear();
    }

    private void ChangeEventMark()
    {
        MyExtention.Hide(eventMarkPar[0]);
        MyExtention.Show(eventMarkPar[1]);
        // Nulling the delegate removes every callback on it, so this mark change runs once.
        Character.afterHideSerifDelegate = null;
    }

    private void HideEventMark()
    {
        MyExtention.Hide(eventMarkPar[0]);
        // Nulling the close action removes every callback on it, not only this one.
        BtnManager.afterItemUpCloseAction = null;
    }

    protected override void EliezaBSerif()
    {
        if (isSplitBarrel)
        {
            SendCharacterInfo(GameTextData.CharaName.薬屋, GameTextData.CharaFaceType.通常);
            string str = LoadCharacterSerif(GameTextData.CharaName.薬屋, 4);
            Character.EnableUpSerif(str);
        }
        else
        {
            base.EliezaBSerif();
        }
    }


    /// <summary>
    /// Each call advances one step. At count 0 it turns gimmick mode off, shows an empty line and
    /// enables the advance button. It then increments serifCount. When the count equals
    /// GetSerifLength(loadingNo), it restores gimmick mode, hides the button, resets the count and
    /// clears both delegates. Example: with a length of 3, calls at counts 0, 1 and 2 advance, and
    /// the fourth call ends the conversation.
    /// </summary>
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

            serifCount = 0;
            converSation = null;
            conversationCounter = null;
            return;
        }

        serifCount++;
    }

    protected override void DragStoreBarrelSerif()
    {
        if (isSplitBarrel)
        {
            LoadSetStageCharaSerif(2);
        }
        else
        {
            LoadSetStageCharaSerif(1);
        }
    }

    protected override void St16IntoBarrelBoxSerif()
    {
        if (isTenkeyMatch)
        {
            LoadSetCommonCharaSerif(19);
        }
        else
        {
            LoadSetStageCharaSerif(3);
        }
    }
}
