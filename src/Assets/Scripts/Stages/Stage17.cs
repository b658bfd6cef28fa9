/*
 * Runs a stage built on a chain of character events and a three-dial book lock. The events must
 * happen in order. Finishing the RockMan event unlocks the DragStore event, and finishing that
 * unlocks the father event, which gives item 0 with the book view and sets isEndFatherEvent so the
 * dial can be shown. Each dial tap cycles one digit from 0 to 9, and all three digits are compared
 * with answer after every tap. A match opens the book and sets isMemoryMagic. With that flag and
 * the wizard selected, talking to RockMan runs the healing event, which fades the character art,
 * gives item 1 and clears the stage when the item view closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Stage17 : GameManager
{
    [SerializeField]
    private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();

    [SerializeField]
    private List<tk2dSprite> heroRoomBox = new List<tk2dSprite>();

    /// <summary>
    /// Current digit of each dial, indexed by the number in the touched object's name. For
    /// SequenceEqual to succeed, answer must have the same three-element length.
    /// </summary>
    private int[] tapcount = new int[3];

    /// <summary>
    /// Set when the book opens; together with the wizard selection, it gates the healing event in
    /// RockManSerif.
    /// </summary>
    private bool isMemoryMagic;

    [SerializeField]
    private SpriteRenderer[] magicBook;

    [SerializeField]
    private GameObject bookTenkey;

    [SerializeField]
    private List<tk2dSprite> tenkeyNo = new List<tk2dSprite>();

    [SerializeField]
    private SpriteRenderer[] bgCharacter;

    [SerializeField]
    private SpriteRenderer wallHintMark;

    [SerializeField]
    private SpriteRenderer questItem;

    /// <summary>
    /// Expected dial digits from the inspector, in dial index order, each in the range 0 to 9.
    /// </summary>
    [SerializeField]
    private int[] answer;

    /// <summary>
    /// These flags chain the events: each later event checks that the earlier one has finished.
    /// </summary>
    private bool isEndRockManEvent;

    private bool isEndDragStoreEvent;

    private bool isEndFatherEvent;

    private bool isCureRock;

    protected override void StagePerStart()
    {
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

    private void TestMove()
    {
        StageClear();
    }

    protected override void TouchAction(Transform _hit)
    {
        if (_hit.name == "HeroRoomBox")
        {
            OpenHeroRoomBox();
        }
        else if (_hit.name == "ItemMagicBook")
        {
            TapMagicBookAction();
        }
        else if (_hit.name.Contains("TenkeyNo"))
        {
            OperateBookTenkey(_hit);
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

    private void TapMagicBookAction()
    {
        // Once matched, a tap opens the book directly and skips the dial.
        if (isTenkeyMatch)
        {
            OpenMagicBook();
        }
        else if (!isTenkeyMatch)
        {
            ShowBookTenkey();
        }
    }

    private void ShowBookTenkey()
    {
        // The dial cannot be shown until the father event has finished.
        if(!isEndFatherEvent){return;}
        MyExtention.SetActive(magicBook[0], false);
        bookTenkey.SetActive(true);
        // ResetMagicBook runs when the item view closes and unsubscribes itself, so it runs once
        // for each time the dial is shown.
        BtnManager.afterItemUpCloseAction += ResetMagicBook;
    }

    private void ResetMagicBook()
    {
        // Closing without a match puts back the closed book and hides the dial. After a match,
        // OpenMagicBook sets the visuals instead.
        if (!isTenkeyMatch)
        {
            MyExtention.SetActive(magicBook[0], true);
            bookTenkey.SetActive(false);
        }
        BtnManager.afterItemUpCloseAction -= ResetMagicBook;
    }

    private void OperateBookTenkey(Transform _hit)
    {
        AudioController.Play("入力ボタン_テンキー");
        int hitNo = int.Parse(_hit.name.Replace("TenkeyNo", string.Empty));
        // The digit wraps from 9 back to 0. Example: taps on a dial showing 8 give 9, then 0, then
        // 1.
        tapcount[hitNo] = tapcount[hitNo] < 9 ?
            tapcount[hitNo] + 1 :
            0;
        // The sprite name is the prefix plus the new digit, so a sprite must exist for each of 0
        // to 9.
        string sprite = PublicMethod.StringBuild("Joint＿", tapcount[hitNo]);
        tenkeyNo[hitNo].SetSprite(sprite);
        // Checking after every tap lets the match fire as soon as the last dial becomes correct.
        // Example: answer {3,0,7} matches when the dials show 3, 0 and 7.
        AnswerChecker();
    }

    private void AnswerChecker()
    {
        if (answer.SequenceEqual(tapcount))
        {
            MatchNo();
        }
    }

    private void MatchNo()
    {
        // Input is blocked by EnableDefence. The dial colliders are disabled after 0.12 s, and the
        // book opens after 0.5 s through Invoke by name. OpenMagicBook lifts the block with
        // DisableDefece.
        BtnManager.EnableDefence();
        MatchTenkey();
        St17OpenBook();
        Invoke("TenkeyNoInvail", 0.12f);
        Invoke("OpenMagicBook", 0.5f);
    }
    //テンキーを封じる
    private void TenkeyNoInvail()
    {
        for (int i = 0; i < tenkeyNo.Count; i++)
        {
            MyExtention.InVailCollider(tenkeyNo[i]);
        }
    }

    private void OpenMagicBook()
    {
        MyExtention.SetActive(magicBook[0], false);
        MyExtention.SetActive(magicBook[1], true);
        bookTenkey.SetActive(false);
        BtnManager.DisableDefece();
        isMemoryMagic = true;
        // Assigning null drops every close callback, including ResetMagicBook if it is still
        // subscribed.
        BtnManager.afterItemUpCloseAction = null;
    }

    private void OpenHeroRoomBox()
    {
        heroRoomBox[0].SetSprite("bg_宝箱_1");
        heroRoomBox[1].SetSprite("up_宝箱_2");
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

    protected override void OperationCurtain()
    {
        // The base toggles the curtain first, then the wall hint is shown or hidden to follow
        // isOpenCurtaion.
        base.OperationCurtain();
        if (isOpenCurtaion)
        {
            MyExtention.Show(wallHintMark);
        }
        else if(!isOpenCurtaion)
        {
            MyExtention.Hide(wallHintMark);
        }
    }

    private void ChangeEventMark(int _hideNo, int _showNo)
    {
        MyExtention.Hide(eventMarkPar[_hideNo]);
        MyExtention.Show(eventMarkPar[_showNo]);
        Character.afterHideSerifDelegate = null;
    }

    private void HideEventMark(int _no)
    {
        MyExtention.Hide(eventMarkPar[_no]);
        BtnManager.afterItemUpCloseAction = null;
    }

    private void ChangeMarkOnEndRockMan()
    {
        ChangeEventMark(0, 1);
        Character.afterHideSerifDelegate = null;
    }

    private void ChangeMarkOnEndDragStore()
    {
        ChangeEventMark(1, 2);
        Character.afterHideSerifDelegate = null;
    }

    private void HideMarkOnFather()
    {
        HideEventMark(2);
        BtnManager.afterItemUpCloseAction -= HideMarkOnFather;
    }

    protected override void RockManSerif()
    {
        // This check comes first, so once the book is open and the wizard is selected, the healing
        // event takes priority over the other RockMan branches.
        if (isMemoryMagic && ActionSelect.IsSelectWizard())
        {
            AudioController.Play("魔女_使用");
            SetLoadDataPlace(1, GameTextData.CharaName.石の人);
            converSation = EventConversation;
            conversationCounter = HeelingEvent;
            converSation();
            return;
        }

        if (isEndRockManEvent)
        {
            // loadingNo is reset to 0 before the base RockMan lines run.
            loadingNo = 0;
            base.RockManSerif();
        }
        else if(!isEndRockManEvent)
        {
            SetLoadDataPlace(0, GameTextData.CharaName.石の人);
            converSation = EventConversation;
            conversationCounter = RockManEvent;
            converSation();
        }
    }

    protected override void EliezaBSerif()
    {
        // The DragStore event runs only after the RockMan event and only until it has finished;
        // otherwise the base dialogue runs.
        if (isEndDragStoreEvent || !isEndRockManEvent)
        {
            base.EliezaBSerif();
        }
        else if (!isEndDragStoreEvent)
        {
            SetLoadDataPlace(1, GameTextData.CharaName.薬屋);
            converSation = EventConversation;
            conversationCounter = DragStoreEvent;
            converSation();
        }
    }

    protected override void FatherSerif()
    {
        // The father event is gated the same way, by the DragStore event.
        if (isEndFatherEvent || !isEndDragStoreEvent)
        {
            base.FatherSerif();
        }
        else if (!isEndFatherEvent)
        {
            SetLoadDataPlace(2, GameTextData.CharaName.神父);
            converSation = EventConversation;
            conversationCounter = FatherEvent;
            converSation();
        }
        
    }

    /// <summary>
    /// Counts the opening lines as in the other handlers: setup at count 0, one increment per call,
    /// and at GetSerifLength(loadingNo) gimmick mode is restored and ResetConversation ends it.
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
            ResetConversation();
            return;
        }

        serifCount++;
    }

    private void RockManEvent()
    {
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            Character.EnableUpSerif(string.Empty);
            Character.EnabledAdbanceBtn();
        }
        else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
        {
            setModeForGimmic = OnUpSerif.On;
            isEndRockManEvent = true;
            Character.DisabledAdbanceBtn();
            ResetConversation();
            // The event mark moves only after the last line is hidden; ChangeMarkOnEndRockMan then
            // clears this delegate.
            Character.afterHideSerifDelegate = ChangeMarkOnEndRockMan;
            return;
        }

        serifCount++;
    }

    private void DragStoreEvent()
    {
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            Character.EnableUpSerif(string.Empty);
            Character.EnabledAdbanceBtn();
        }
        else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
        {
            setModeForGimmic = OnUpSerif.On;
            isEndDragStoreEvent = true;
            Character.DisabledAdbanceBtn();
            ResetConversation();
            Character.afterHideSerifDelegate = ChangeMarkOnEndDragStore;
            return;
        }

        serifCount++;
    }

    private void FatherEvent()
    {
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            Character.EnableUpSerif(string.Empty);
            Character.EnabledAdbanceBtn();
            // The item and the book view are given on the first step, before any line is read.
            ItemManager.ItemGet(0, GameTextData.SoundSwitch.ON,  ItemManager.ScreenUp.OFF);
            BtnManager.GimmicItemAction("st17itemBook", GameTextData.SoundSwitch.ON);
        }
        else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
        {
            setModeForGimmic = OnUpSerif.On;
            isEndFatherEvent = true;
            Character.DisabledAdbanceBtn();
            ResetConversation();
            // The father mark is hidden the next time an item view closes, and the handler then
            // removes itself.
            BtnManager.afterItemUpCloseAction += HideMarkOnFather;
            return;
        }

        serifCount++;
    }

    private void HeelingEvent()
    {
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            Character.EnableUpSerif(string.Empty);
            Character.EnabledAdbanceBtn();
            // The fade starts on the first step, while the healing lines are shown.
            CureRock();
        }
        else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
        {
            setModeForGimmic = OnUpSerif.On;
            isCureRock = true;
            ItemManager.ItemGet(1, GameTextData.SoundSwitch.ON,  ItemManager.ScreenUp.OFF);
            BtnManager.GimmicItemAction("st17questitem", GameTextData.SoundSwitch.ON);
            Character.DisabledAdbanceBtn();
            ResetConversation();
            // Assigning StageClear replaces every other close callback, so closing the quest item
            // view ends the stage.
            BtnManager.afterItemUpCloseAction = StageClear;
            return;
        }

        serifCount++;
    }

    private void CureRock()
    {
        // Input is blocked until the second fade's callback runs. bgCharacter[0] fades from 1 to 0
        // and bgCharacter[1] from 1 to 255, as passed, with the two fades running together.
        // commonCorotine ends up holding the second fade.
        BtnManager.EnableDefence();
        commonCorotine = MyEffect.AlphaFade(bgCharacter[0], 1f,
            0f,
            null);
        StartCoroutine(commonCorotine);
        commonCorotine = MyEffect.AlphaFade(bgCharacter[1], 1f, 255f, () => 
        {
            BtnManager.DisableDefece();
        });
        StartCoroutine(commonCorotine);
    }

    protected override void St17CloseBook()
    {
        // After a match, a close request reopens the book so it stays open.
        if (isTenkeyMatch)
        {
            St17OpenBook();
        }
        else
        {
            base.St17CloseBook();
        }
    }
}
