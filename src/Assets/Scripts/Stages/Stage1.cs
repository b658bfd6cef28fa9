/*
 * Runs the first stage. StagePerStart hooks this stage's arrow handlers into the button and
 * character-select delegates, then starts the opening conversation after a short delay. Three UI
 * hint arrows are shown or hidden from those callbacks, and the movement arrow stays off until the
 * opening lines have ended. Touching the ivy with the 勇者 chosen fades it away and sets isCutIvy.
 * From then on, the drug store door calls StageClear instead of zooming the door gimmick.
 */
using UnityEngine;
using System.Collections;

public class Stage1 :GameManager {

	[SerializeField]
	private SpriteRenderer[] ivy;
	
	[SerializeField]
	private SpriteRenderer announsArrow;
	
	[SerializeField]
	private GameObject door;
	
	/// <summary>
	/// Set as soon as the cut starts, not when the fade ends. It blocks a second cut and switches
	/// GoToDrugStore and St1UpDragStoreDoor to their after-ivy branches.
	/// </summary>
	private bool isCutIvy;
	
	/// <summary>
	/// Stays false until SetStartSerif reaches the end of the opening lines, and ShowUIArrow does
	/// nothing before that.
	/// </summary>
	private bool isEndStart;

	protected override void StagePerStart () {
		loadingNo = 0;
		StartCoroutine( "LateSetSerif" );
		BtnManager.afterMoveDelegate = ShowUIArrow;
		BtnManager.afterUpDelegate = ShowActionBtnAnnounsArrow;
		BtnManager.afterUpCloseDelegate = HideActionBtnAnnounsArrow;
		
		// These two use += so both handlers run when the select opens. The other delegates are
		// assigned with =, which replaces any handler set before.
		ActionSelect.afterOpenSelectDelegate += ShowSelectCharcterArrow;
		ActionSelect.afterOpenSelectDelegate += HideActionBtnAnnounsArrow;
		
		ActionSelect.afterCloseSelectDelegate = ShowActionBtnAnnounsArrow;
		
		ActionSelect.afterSelectCharacterDelegate = HideSelectCharcterArrow;
		ActionSelect.afterSelectOffDelegate = ShowSelectCharcterArrow;
	}
	
	IEnumerator LateSetSerif() {
		// Waits 0.2 s of scaled game time, then hands SetStartSerif to SetConversaion as the
		// counter for StageConversation.
		yield return new WaitForSeconds(0.2f);
		SetConversaion(StageConversation, SetStartSerif);
	}

	void TestMove () {
		StageClear();
	}
	
	protected override void TouchAction ( Transform _hit ) {
		
		if ( _hit.name == "ivy0") {
			CutIvys();
		} else if ( _hit.name == "DrugStoreDoor" ) {			
			GoToDrugStore();
		} else if ( _hit.name.Contains("GoTo") ) {
			ShowUIArrow();
		}
	}	
	
	void ShowSelectCharcterArrow () {
		if (ActionSelect.IsNowChosing)
			return;
		
		if ( !UiManager.uiAnnounsArrow[2].ActiveSelf() )
		UiManager.uiAnnounsArrow[2].SetActive(true);
		if ( !UiManager.uiAnnounsArrow[2].animation.isPlaying )
		UiManager.uiAnnounsArrow[2].animation.Play();
	}

	void HideSelectCharcterArrow () {
		
		if ( UiManager.uiAnnounsArrow[2].ActiveSelf() )
		UiManager.uiAnnounsArrow[2].SetActive(false);
	}
	
	void ShowActionBtnAnnounsArrow () {
		if (ActionSelect.IsNowChosing)
			return;
		
		// The action-button arrow is shown only while the zoomed gimmick is the drug store door.
		// In that case btn[2] is made invalid and the in-scene announsArrow is hidden.
		bool _isCheck = BtnManager.GimmicUpName == "UpDrugStoreDoor";
		if (_isCheck) {
			if ( !UiManager.uiAnnounsArrow[1].ActiveSelf() )
				UiManager.uiAnnounsArrow[1].SetActive(true);
			if ( !UiManager.uiAnnounsArrow[1].animation.isPlaying )
				UiManager.uiAnnounsArrow[1].animation.Play();
			
			BtnManager.btn[2].Invaild();
			announsArrow.Hide();
		} else {
			UiManager.uiAnnounsArrow[1].SetActive(false);			
		}
	}

	void HideActionBtnAnnounsArrow () {
		UiManager.uiAnnounsArrow[1].SetActive(false);
	}

	void AnnounsDragStore () {
		if (BtnManager.RoomNo != (int)EscapeGameData.RoomName.大通り ) return;
		if ( !announsArrow.animation.isPlaying ) 
			announsArrow.animation.Play(); 
	}
	
	void ShowUIArrow () {
		bool _isCheck = BtnManager.RoomNo == (int)EscapeGameData.RoomName.自分の部屋;
		if ( !isEndStart ) return;
		
		if ( _isCheck ) {
			if ( !UiManager.uiAnnounsArrow[0].ActiveSelf() )
				UiManager.uiAnnounsArrow[0].SetActive(true);			
			if (!UiManager.uiAnnounsArrow[0].animation.IsPlaying("UIAnnounsArrowMotion"))
				UiManager.uiAnnounsArrow[0].animation.Play();
	
		} else if ( UiManager.uiAnnounsArrow[0].ActiveSelf() ){	
			UiManager.uiAnnounsArrow[0].SetActive(false);
		}
	}
	
	void CutIvys () {
		if ( isCutIvy ) return;
		
		// Only the 勇者 can cut. With another character chosen the touch does nothing and isCutIvy
		// stays false, so it can be tried again.
		if ( ActionSelect.ChosingCharacter == ActionSelect.CharacterName.勇者 ) {
			AudioController.Play("勇者_使用");
			StartCoroutine("FadeOutIvy");
			isCutIvy = true;
		}
	}
	
	IEnumerator FadeOutIvy () {
		// 0 下
		commonCorotine = MyEffect.AlphaFade( ivy[0], 0.8f, 0, null );		
		StartCoroutine( commonCorotine );
		
		// 1 上
		commonCorotine = MyEffect.AlphaFade( ivy[1], 0.8f, 0, null );
		// Only the second fade is awaited. Both last 0.8 s, so waiting for it also covers the
		// first fade running alongside.
		yield return StartCoroutine( commonCorotine );
				
		for(int i = 0; i < ivy.Length; i++) {
			ivy[i].SetActive(false);
		}
		
		door.VailCollider();
		Character.SetText(LoadStageSerif(2));
		StopCoroutine(commonCorotine);
		commonCorotine = null;
	}
	
	protected override void GoToDrugStore () {
		if ( isCutIvy )
			StageClear ();
		else BtnManager.GimmicAction("UpDrugStoreDoor", GameTextData.SoundSwitch.ON);
	}
	
	protected override void SetStartSerif () {
		
		// Called once per line advance. At count 0 it opens an empty serif box with the advance
		// button, and each later call only increments. For example, with 3 lines the call at count
		// 3 ends the conversation, resets the count and sets isEndStart.
		if ( serifCount == 0 ) {
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif (string.Empty);
			Character.EnabledAdbanceBtn ();
			
		} else if ( serifCount == GetSerifLength(0) ) {
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn ();
			serifCount = 0;
			isEndStart = true;
			converSation = null;
			
			return;
		}
		serifCount ++;
	}
	
	protected override void GoToBar () {
		SendCharacterInfo(GameTextData.CharaName.勇者,GameTextData.CharaFaceType.通常);
		string _text = LoadStageSerif (0);
		Character.EnableUpSerif( _text );
	}
	
	protected override void GoToCathle () {
		GoToBar();
	}
	
	protected override void GoToToolShop () {
		GoToBar();
	}
	
	protected override void GoToChurch () {
		GoToBar();
	}
	
	protected override void GoToHeroRoom () {
		GoToBar();
	}
	
	protected override void St1UpDragStoreDoor () {
		if ( isCutIvy ) {
			LoadSetStageCharaSerif (0);
		} else {
			base.St1UpDragStoreDoor ();
		}
	}
}
