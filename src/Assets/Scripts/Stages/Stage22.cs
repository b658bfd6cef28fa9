/*
 * Runs one stage where the player places and retrieves floor items, opens a key-protected box, and
 * enters a tenkey code. The first talk with the king grants the key, shows mark 1, and enables
 * villager B's box event. After that, the king's touch opens the tenkey instead. The key placed in
 * the keyhole enables the protected box. Entering the code correctly starts a final king
 * conversation, which grants the quest item and queues StageClear.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class Stage22 : GameManager {

		[SerializeField]
		private SpriteRenderer InToBoxItem;

		[SerializeField]
		private tk2dSprite protectedBox;

		[SerializeField]
		private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();		
		[SerializeField]
		private List<SpriteRenderer> onFloorItem = new List<SpriteRenderer>();
		

		/// <summary>
		/// These flags track whether the key or the bone currently sits on the floor. They are
		/// toggled by GetSetKeyAction and GetSetBoneAction.
		/// </summary>
		private bool isSetKeyOnFloor;
		private bool isSetBoneOnFloor;
		private bool isGetBone;
		private bool isReleaseProtect;

		/// <summary>
		/// Set when AnswerMeEvent ends. It gates villager B's event and switches the king's touch
		/// to the tenkey view.
		/// </summary>
		private bool isAnswerMeEvent;
		private bool isEndGiveBoxEvent;

		//--------------
		//StagePerStart
		//--------------
		protected override void  StagePerStart (){
				loadingNo = 0;
				StartCoroutine ("LateSetSerif");
		}
		
		private IEnumerator LateSetSerif(){
				yield return new WaitForSeconds (0.2f);
				SetConversaion (StageConversation , StartSerif);
		}

		
		//--------------------
		//各入力処理
		//--------------------
		protected override void TouchAction(Transform _hit){
				
				// Names are compared exactly, and the first match decides the handler.
				if(_hit.name == "st21questitemssitem")
						ZoomQuestItem();
				else if(_hit.name == "ItemQuestItem")
						StageClear();
				else if(_hit.name == "KeyHole")	
						ReleaseProtect(_hit);
				else if(_hit.name == "st22itemBox")
						OpenItemBox();
				else if(_hit.name == "st22Bonessitem")
						ZoomItemBone();
				else if(_hit.name == "ItemBone")
						GetBone();
				else if(_hit.name == "SetKey")
						GetSetKeyAction();
				else if(_hit.name == "SetBone")
						GetSetBoneAction();
		}
		
		//--------------------
		//テンキー用オーバーライド
		//--------------------
		protected override void UpTenkeyNumber(int _no){
				// The answer is checked after every digit.
				base.UpTenkeyNumber(_no);
				AnswerCheckForTenkey();
		}
		
		
		protected override void AnswerCheckForTenkey(){
				// Matches only when the entered sequence has the same length and the same elements
				// in order, so an answer of {1,2,3,4} fails on {1,2,3} or {1,2,4,3}.
				if(tenkeyAnswer.SequenceEqual(tapTenkeyCount)){
						MatchTenkey();
				}
		}
		
		protected override void MatchTenkey(){
				base.MatchTenkey();
				ItemManager.EnableItemBoxProtect();
				Invoke("TenkeyInVail", 0.12f);
				LoadSetStageCharaSerif(5);
				Invoke("SetLastConversation", 0.5f);
		}
		private void SetLastConversation(){
				BtnManager.GimmicClose(GameTextData.SoundSwitch.ON);
				SetLoadDataPlace(4, GameTextData.CharaName.王様);
				SetConversaion (EventConversation , GetQuestItemEvent);
		}
		
		//--------------------
		//カギ取得
		//--------------------
		void GetSetKeyAction(){
				// Each tap toggles: a key already on the floor is picked back up as item 0;
				// otherwise the selected key item is placed. onFloorItem[1] is the key sprite and
				// onFloorItem[0] the bone.
				if(isSetKeyOnFloor){
						ItemManager.ItemGet (0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
						onFloorItem[1].Hide();
						isSetKeyOnFloor = false;
				}else if(!isSetKeyOnFloor){
						ShowOnFloorKey();
				}
		}
		
		//--------------------
		//骨取得
		//--------------------
		void GetSetBoneAction(){
				// Same toggle as the key, using item 1 and onFloorItem[0].
				if(isSetBoneOnFloor){
						ItemManager.ItemGet (1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
						onFloorItem[0].Hide();
						isSetBoneOnFloor = false;
				}else if(!isSetBoneOnFloor){
						ShowOnFloorBone();
				}
		}
		//--------------------
		//カギ設置
		//--------------------
		void ShowOnFloorKey(){
				if(ItemManager.UseItemCheck("st22itemKey", false)){
						ItemManager.UseItemViewDisable("st22itemKey");
						onFloorItem[1].Show();
						isSetKeyOnFloor = true;
				}
		}
		//--------------------
		//骨設置
		//--------------------
		void ShowOnFloorBone(){
				if(ItemManager.UseItemCheck("st22itemBone", false)){
						ItemManager.UseItemViewDisable("st22itemBone");
						onFloorItem[0].Show();
						isSetBoneOnFloor = true;
				}
		}
		//--------------------
		//画像拡大
		//--------------------
		void ZoomItemBone(){
				BtnManager.GimmicItemAction ( "st22itemBone", GameTextData.SoundSwitch.ON);
		}
		
		//--------------------
		//骨取得
		//--------------------
		void GetBone(){
				// Guards against granting the bone twice.
				if(isGetBone){
						return;
				}		
				ItemManager.UseItemViewDisable("st22itemBox");
				ItemManager.ItemGet (1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
				isGetBone = true;
		}
		
		//--------------------
		//保護解除
		//--------------------
		void ReleaseProtect(Transform _hit){
				// Enables the protected box's collider and disables the keyhole's collider, so the
				// box can be opened only after this succeeds.
				if(ItemManager.UseItemCheck("st22itemKey", false)){
						protectedBox.VailCollider();
						_hit.InVailCollider();
						
						LoadSetCommonCharaSerif(19);
						isReleaseProtect = true;
				}
		}
		//--------------------
		//アイテム箱の保護解除
		//--------------------
		void OpenItemBox(){
				// The box's own collider is disabled after opening, so it cannot be opened again.
				protectedBox.SetSprite ("up_宝箱_2");
				InToBoxItem.SetActive (true);
				protectedBox.InVailCollider();
		}
		
		//--------------------
		//ボス撃破後(↑との違いを探せ)
		//--------------------
		void ZoomQuestItem(){
				BtnManager.GimmicItemAction ( "st21questitem", GameTextData.SoundSwitch.ON);
		}
		
		void GetQuestItem(){
				ItemManager.ItemGet (1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
				BtnManager.GimmicItemAction ( "st21questitem", GameTextData.SoundSwitch.OFF);
				ItemManager.EnableItemBoxProtect();
				BtnManager.afterItemUpCloseAction = StageClear;
		}
		
		//--------------------
		//イベントマーク制御
		//--------------------
		void ChangeEventMark(int _hideNo, int _showNo){
				eventMarkPar [_hideNo].Hide ();
				eventMarkPar [_showNo].Show ();
		}
		
		void HideEventMark(int _no){
				eventMarkPar [_no].Hide ();
		}
		
		void ChangeMarkFrom0To1(){
				ChangeEventMark (0, 1);
				Character.afterHideSerifDelegate -= ChangeMarkFrom0To1;
		}
		
		/// <summary>
		/// Called directly from AnswerMeEvent, so unlike the delegate handlers it does not
		/// unsubscribe.
		/// </summary>
		void ShowMark1(){
				eventMarkPar [1].Show ();
		}
		
		void HideMark1(){
				HideEventMark (1);
				Character.afterHideSerifDelegate -= HideMark1;
				BtnManager.afterUpCloseDelegate -= HideMark1;
		}
		
		//--------------------
		//console 上の会話
		//--------------------
		protected override void KingSerif(){
				
				// Before the answer event, the king plays conversation slot 3. Afterwards,
				// touching the king opens the tenkey view.
				if(isAnswerMeEvent){
						BtnManager.GimmicAction ( "UpWordTenkey", GameTextData.SoundSwitch.ON);
				}else if(!isAnswerMeEvent){
						SetLoadDataPlace(3, GameTextData.CharaName.王様);
						SetConversaion (EventConversation, AnswerMeEvent);
				}
		} 
		
		
		protected override void VillagerBSerif(){
				// The give-box event plays only between the answer event and its own end; at any
				// other time the default villager lines play.
				if(!isEndGiveBoxEvent && isAnswerMeEvent){
						SetLoadDataPlace(2, GameTextData.CharaName.村人B);
						SetConversaion (EventConversation, GiveBoxEvent);
				}else if(!isAnswerMeEvent || isEndGiveBoxEvent){
						base.VillagerBSerif();
				}
		}    
		
		
		void StartSerif(){
				if (serifCount == 0) {
						setModeForGimmic = OnUpSerif.OFF;
						Character.EnableUpSerif (string.Empty);
						
						Character.EnabledAdbanceBtn ();
				}else if(serifCount == GetSerifLength(loadingNo)){
						setModeForGimmic = OnUpSerif.On;
						Character.DisabledAdbanceBtn ();
						ResetConversation();
						return;
				}
				serifCount = serifCount + 1  ;
		}
		
		/// <summary>
		/// On the last step it grants item 2, shows the quest item zoom, and subscribes StageClear
		/// to both the dialogue-hidden and item-view-closed delegates.
		/// </summary>
		void GetQuestItemEvent(){
				
				if (serifCount == 0) {
						setModeForGimmic = OnUpSerif.OFF;
						Character.EnableUpSerif (string.Empty);
						
						Character.EnabledAdbanceBtn ();		
				}else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo)) {
						ItemManager.ItemGet (2, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
						BtnManager.GimmicItemAction ( "st22questitem", GameTextData.SoundSwitch.ON);
						setModeForGimmic = OnUpSerif.On;
						Character.DisabledAdbanceBtn ();
						ResetConversation();
						ItemManager.EnableItemBoxProtect();
						Character.afterHideSerifDelegate += StageClear;
						BtnManager.afterItemUpCloseAction += StageClear;
						return;
				}
				serifCount = serifCount + 1  ;
		}      
		
		void AnswerMeEvent(){
				
				if (serifCount == 0) {
						setModeForGimmic = OnUpSerif.OFF;
						Character.EnableUpSerif (string.Empty);						
						Character.EnabledAdbanceBtn ();		
						
				}else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo)) {
						ItemManager.ItemGet (0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
						BtnManager.GimmicItemAction ( "st22itemKey", GameTextData.SoundSwitch.ON);
						ShowMark1();
						setModeForGimmic = OnUpSerif.On;
						isAnswerMeEvent = true;	
						Character.DisabledAdbanceBtn ();
						ResetConversation();
						return;
				}
				serifCount = serifCount + 1  ;
		} 
		/// <summary>
		/// On the last step it grants item 3, shows the box zoom, and hides mark 1 after whichever
		/// of the two delegates fires first.
		/// </summary>
		void GiveBoxEvent(){
				
				if (serifCount == 0) {
						setModeForGimmic = OnUpSerif.OFF;
						Character.EnableUpSerif (string.Empty);
						Character.EnabledAdbanceBtn ();
						
				}else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo)) {
						ItemManager.ItemGet (3, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
						BtnManager.GimmicItemAction ( "st22itemBox", GameTextData.SoundSwitch.ON);
						Character.afterHideSerifDelegate += HideMark1;
						BtnManager.afterUpCloseDelegate += HideMark1;
						setModeForGimmic = OnUpSerif.On;
						isEndGiveBoxEvent = true;
						Character.DisabledAdbanceBtn ();
						ResetConversation();
						return;
				}
				serifCount = serifCount + 1  ;
		} 
		
		//--------------------
		//カーペット切れ用定型セリフ
		//--------------------
		protected override void CastleCarpetSerif(){
				LoadSetStageCharaSerif(3);
		}
		
		//------------------------------
		//鍵無しで四桁数字入力の予想用セリフ
		//------------------------------
		protected override void St22ItemBox(){
				if(isReleaseProtect){
						LoadSetCommonCharaSerif(19);
				}else{
						base.St22ItemBox();
				}
		}
		
		protected override void St22TenkeySerif(){
				if(isTenkeyMatch){
						LoadSetStageCharaSerif(5);
				}else{
						base.St22TenkeySerif();
				}
		}
		
		
		
}
