/*
 * Drives one stage's dialogue. After a 0.2 s delay the start conversation runs. Talking to the
 * wizard starts its event, and only after that does EliezaB's event become available. Each event's
 * final step sets its flag and queues a one-shot event-marker change for the next speech hide.
 * Tapping the drawer cloth hides it once, tapping ItemBranch clears the stage, and every GoTo
 * override gives the same line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BradelinApp{
	public class Stage2 : GameManager {

		[SerializeField] private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();

		private bool isRemoveCloth = false;
		private bool isEndWizardEvent = false;
		private bool isEndElizaEventSerif = false;


		protected override void StagePerStart(){ 
			loadingNo = 0;
			StartCoroutine("LateSetSerif");
		}
		IEnumerator LateSetSerif(){
			yield return new WaitForSeconds(0.2f);
			SetConversaion(StageConversation,SetStartSerif);
		}

		void TestMove(){
			StageClear();
		}


		protected override void TouchAction(Transform _hit){
			if(_hit.name == "InDrawerCloth"){
				RemoveCloth(_hit);
			}else if(_hit.name == "ItemBranch"){
				StageClear();
			}
		}


		/// <summary>
		/// One-shot: the flag makes any later call return before touching the object again.
		/// </summary>
		void RemoveCloth(Transform _hit){
			if(isRemoveCloth){
				return;
			}
			_hit.SetActive(false);
			isRemoveCloth = true;
		}

		/// <summary>
		/// Unsubscribes itself, so marker 0 is swapped for marker 1 only once, after the bubble
		/// ending the wizard event hides.
		/// </summary>
		void ChangeEventMark0To1(){ 
			eventMarkPar[0].Hide();
			eventMarkPar[1].Show();
			this.Character.afterHideSerifDelegate -= ChangeEventMark0To1;
		}
		void HideEventMark1(){ 
			eventMarkPar[1].Hide();
			this.Character.afterHideSerifDelegate -= HideEventMark1;
		}

		/// <summary>
		/// Once the event is done, the wizard repeats a fixed inline line with a troubled face
		/// instead of loading data.
		/// </summary>
		protected override void WizardSerif(){
			if(isEndWizardEvent){
				SendCharacterInfo(GameTextData.CharaName.魔法使い,GameTextData.CharaFaceType.困り);
				Character.EnableUpSerif("足手まといには\nなりたくないわ。");
			}else if(isEndWizardEvent == false){
				SetLoadDataPlace(0,GameTextData.CharaName.魔法使い);
				SetConversaion(EventConversation,WizardEventSerif);
			}
		}

		/// <summary>
		/// Runs from data place 3 only after the wizard event and only until it has finished once;
		/// otherwise the base dialogue is used.
		/// </summary>
		protected override void EliezaBSerif(){
			if(isEndElizaEventSerif == false && isEndWizardEvent == true){
				SetLoadDataPlace(3,GameTextData.CharaName.薬屋);
				SetConversaion(EventConversation,ElizaEventSerif);
			}else{
				base.EliezaBSerif();
			}
		}

		protected override void SetStartSerif(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == GetSerifLength(loadingNo)){
				setModeForGimmic = OnUpSerif.On;
				this.Character.DisabledAdbanceBtn();
				ResetConversation();
				return;
			}
			serifCount++;
		}

		/// <summary>
		/// Steps one line per call like SetStartSerif. On reaching the wizard's line count it ends
		/// the conversation, sets isEndWizardEvent and queues the marker swap.
		/// </summary>
		void WizardEventSerif(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
				setModeForGimmic = OnUpSerif.On;
				this.Character.DisabledAdbanceBtn();
				ResetConversation();
				isEndWizardEvent = true;
				this.Character.afterHideSerifDelegate += ChangeEventMark0To1;
				return;
			}
			serifCount++;
		}

		void ElizaEventSerif(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
				setModeForGimmic = OnUpSerif.On;
				this.Character.DisabledAdbanceBtn();
				ResetConversation();
				isEndElizaEventSerif = true;
				this.Character.afterHideSerifDelegate += HideEventMark1;
				return;
			}
			serifCount++;
		}

		/// <summary>
		/// The other three destinations call this, so all four clear the bubble and show the same
		/// no-business line.
		/// </summary>
		protected override void GoToBar(){
			this.Character.EnableUpSerif(string.Empty);
			LoadSetCommonCharaSerif(CommonCharaSerifPack.GoTo_NoBusiness);
		}
		protected override void GoToCathle(){
			GoToBar();
		}
		protected override void GoToToolShop(){
			GoToBar();
		}
		protected override void GoToChurch(){
			GoToBar();
		}
	}
}
