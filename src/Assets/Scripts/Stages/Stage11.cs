/*
 * Runs the eleventh stage: a three-slot letter lock that opens a chest holding the quest item.
 * Each WordBtn touch moves that slot to the next letter of wordList and swaps its plate sprite.
 * When the slot indices equal answer, the lock is marked matched, the chest's collider turns on
 * and the buttons go dead. Opening the chest shows the quest item, and taking it calls StageClear.
 * The 神父 runs a one-time event first, then his default lines.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class Stage11 :GameManager {
	
	[SerializeField]
	private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	
	[SerializeField]
	private List<tk2dSprite> townBox = new List<tk2dSprite>();
	
	[SerializeField]
	private SpriteRenderer questItem;
	
	[SerializeField]
	private int[] answer;
	
	[SerializeField]
	private List<GameObject> hitMarks = new List<GameObject>();
	
	[SerializeField]
	private List<SpriteRenderer> wordBtns = new List<SpriteRenderer>();
	
	/// <summary>
	/// Letters the plates cycle through. tapcount holds one index into this list per slot, so
	/// answer must be three such indices.
	/// </summary>
	private string[] wordList = { "A", "B", "C", "F", "I", "O", "Q", "W", "X" };
	
	[SerializeField]
	private List<tk2dSprite> wordPlate = new List<tk2dSprite>();
	
	private int[] tapcount = new int[3];
	
	private bool isEndFatherEvent;
	
	protected override void StagePerStart () {
		loadingNo = 0;
		// Sets the conversation and its counter directly instead of through SetConversaion.
		// LateSetSerif calls it after 0.2 s only if it is still set.
		converSation = StageConversation;
		conversationCounter = StartSerif;
		StartCoroutine( "LateSetSerif" );
	}
	
	IEnumerator LateSetSerif() {
		yield return new WaitForSeconds(0.2f);
		if ( converSation != null )
			converSation();
	}
	
	void TestMove () {
		StageClear();
	}
	
	protected override void TouchAction ( Transform _hit ) {
		if ( _hit.name.Contains("WordBtn") ) {
			OperateAlphabetTenkey(_hit);
			
		} else if ( _hit.name == "TownBox" ) {
			OpenBox();
			
		} else if ( _hit.name == "st11questitemssitem" ) {
			ZoomQuestItem();
			
		} else if ( _hit.name == "ItemQuestItem" ) {
			GetQuestItem();	
		}
	}
	
	void OpenBox () {
		townBox[0].SetSprite("bg_宝箱_2");
		townBox[1].SetSprite("up_宝箱_2");
		
		questItem.SetActive(true);
	}
	
	void ZoomQuestItem () {
		BtnManager.GimmicItemAction("st11questitem", GameTextData.SoundSwitch.ON );
	}
	
	void GetQuestItem () {
		ItemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF );
		StageClear();
	}
	
	protected override void OperationCurtain () {
		base.OperationCurtain();
		
		// After the base class toggles the curtain, exactly one of the two hit marks is left
		// active, chosen by the new curtain state.
		if ( isOpenCurtaion ) {
			hitMarks[0].SetActive(false);
			hitMarks[1].SetActive(true);
		} else {
			hitMarks[0].SetActive(true);
			hitMarks[1].SetActive(false);
		}
	}
	
	void OperateAlphabetTenkey ( Transform _hit ) {
		AudioController.Play("入力ボタン_テンキー");
		int _no = int.Parse( _hit.name.Replace("WordBtn",string.Empty) );
		// Cycles from 0 to 8 and back: at 7 the slot becomes 8 (X), and at 8 it wraps to 0 (A).
		tapcount[_no] = tapcount[_no] < wordList.Length - 1 ? ++ tapcount[_no] : 0;
		// The sprite name is the fixed prefix plus the letter; for example, index 1 gives the B
		// plate.
		string _sprite = "入力アルファベットの" + wordList[ tapcount[_no] ];		
		wordPlate[_no].SetSprite(_sprite);
		AnswerChecker();
	}
	
	void AnswerChecker () {
		// SequenceEqual compares element by element, so order matters and the lengths must match.
		if (answer.SequenceEqual (tapcount)) {
			MatchAlphabet();
		}
	}
	
	void MatchAlphabet () {
		MatchTenkey();
		// Turns on the collider of the chest's up sprite so it can take touches.
		townBox[1].VailCollider();
		LoadSetCommonCharaSerif (CommonCharaSerifPack.Tenkey_Match);
		// The buttons are disabled 0.12 s later, through Invoke by method name.
		Invoke("TenkeyInvail", 0.12f);
	}
	
	void TenkeyInvail () {
		for (int i = 0; i < wordBtns.Count; i++) {
			wordBtns[i].InVailCollider ();
		}
	}
	
	/// <summary>
	/// Until FatherEvent finishes, the 神父 runs it from data place 4. Afterwards the base class
	/// lines are used.
	/// </summary>
	protected override void FatherSerif () {
		if ( isEndFatherEvent ) {
			base.FatherSerif ();
			
		} else if ( !isEndFatherEvent ) {
			SetLoadDataPlace (4, GameTextData.CharaName.神父);
			SetConversaion(EventConversation, FatherEvent);
		}
	}
	
	void StartSerif () {
		if ( serifCount == 0 ) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif (string.Empty);
			Character.EnabledAdbanceBtn ();
		
		} else if ( serifCount == GetSerifLength(loadingNo) ) {			
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn ();
			ItemManager.EnableItemBoxProtect();
			ResetConversation();

			return;
		}
		serifCount ++;
	}
	
	void LastSerif () {
		if ( serifCount == 0 ) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif (string.Empty);
			Character.EnabledAdbanceBtn ();
			// The first line gives item 3 and zooms st8itemLeaf.
			ItemManager.ItemGet(3, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF );
			BtnManager.GimmicItemAction("st8itemLeaf", GameTextData.SoundSwitch.ON );
			
		} else if ( serifCount == GetSerifLength(loadingNo) ) {			
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn ();
			ItemManager.EnableItemBoxProtect();
			ResetConversation();
		
			// StageClear replaces, with =, any handler on both delegates, so hiding the serif or
			// closing the item zoom ends the stage.
			Character.afterHideSerifDelegate = StageClear;
			BtnManager.afterItemUpCloseAction = StageClear;

			return;
		}
		serifCount ++;
	}
	
	void FatherEvent () {
		if ( serifCount == 0 ) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif (string.Empty);
			Character.EnabledAdbanceBtn ();
			
		} else if ( serifCount == GetCharaSeirfLength (loadingCharaInfo, loadingNo) ) {			
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn ();
			ResetConversation();
			isEndFatherEvent = true;
			eventMarkPar[0].Hide();
			return;
		}
		serifCount ++;
	}
	
	protected override void St11TownBoxSerif () {
		// Once the lock matches, examining the chest shows the matched line.
		if ( isTenkeyMatch ) {
			LoadSetCommonCharaSerif (CommonCharaSerifPack.Tenkey_Match);
		} else {
			base.St11TownBoxSerif ();
		}
	}
}
