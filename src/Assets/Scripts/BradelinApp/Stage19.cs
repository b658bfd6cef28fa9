/*
 * Runs one stage's puzzle and dialogue: TouchAction routes taps by object name, a three-slot
 * character lock compares tapCount with answer, and conversation callbacks advance one line per
 * call through serifCount. Progress flags gate each other in order. The knight's first talk sets
 * isEndWantDragEvent, which lets EliezaB's event run and set isEndDragPlaceEvent, which unlocks
 * the stone box and bag zooms. Once isTenkeyMatch holds, the bag yields the drag item, and using
 * that on the knight hands over item 1 and queues StageClear for when the item view closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace BradelinApp{
	public class Stage19 : GameManager {

		[SerializeField] private SpriteRenderer questItem;
		private bool isGetDragItem = false;

		/// <summary>
		/// Compared element by element with tapCount, so it must hold exactly three indices into
		/// word for the lock ever to open.
		/// </summary>
		[SerializeField] private int[] answer;

		[SerializeField] private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
		[SerializeField] private List<SpriteRenderer> wordBtn = new List<SpriteRenderer>();
		[SerializeField] private List<tk2dSprite> wordPanel = new List<tk2dSprite>();

		private int[] tapCount = new int[3];

		private bool isEndWantDragEvent = false;
		private bool isEndDragPlaceEvent = false;

		/// <summary>
		/// Nine-entry cycle that each panel steps through; here the entries are used only to build
		/// sprite names.
		/// </summary>
		private string[] word = new string[]{"ハ","サ","ホ","ト","ゴ","キ","ン","ウ","ー"};

		protected override void StagePerStart(){ 
			loadingNo = 0;
			converSation = StageConversation;
			this.conversationCounter = StartSerif;
			StartCoroutine("LateSetSerif");
		}
		IEnumerator LateSetSerif(){
			yield return new WaitForSeconds(0.2f);
			if(this.converSation != null){
				this.converSation();
			}
		}

		protected override void TouchAction(Transform _hit){
			
			if(_hit.name == "st16questitemssitem"){
				ZoomQuestItem();
			}else if(_hit.name == "ItemQuestItem"){
				StageClear();
			}else if(_hit.name.Contains("WordBtn")){
				OperateWordTenkey(_hit);
			}else if(_hit.name == "BgUpStoneBox"){
				ZoomHeavyBox();
			}else if(_hit.name == "StoneBox"){
				ZoomProtectedBag();
			}else if(_hit.name == "ProtectedBag"){
				TapProtectedBagAction();
			}else if(_hit.name == "ItemDrag"){
				GetDragItem();
			}
		}

		/// <summary>
		/// There are three outcomes. Before the lock is solved, the bag's lock view opens. After it
		/// is solved, the drag item zooms only until it has been taken. Once it is solved and
		/// taken, nothing happens.
		/// </summary>
		void TapProtectedBagAction(){
			if(isTenkeyMatch && !isGetDragItem){
				ZoomDragItem();
			}else if(!isTenkeyMatch){
				this.BtnManager.GimmicAction("UpBagTenkey",GameTextData.SoundSwitch.ON);
			}
		}

		void ZoomHeavyBox(){
			if(!isEndDragPlaceEvent){
				return;
			}
			this.BtnManager.GimmicAction("UpStoneBox",GameTextData.SoundSwitch.ON);
		}

		/// <summary>
		/// Needs the drag-place hint to be finished and ActionSelect.IsSelectWarrior() to return
		/// true; otherwise the tap is ignored.
		/// </summary>
		void ZoomProtectedBag(){
			if(!isEndDragPlaceEvent){
				return;
			}
			if(!ActionSelect.IsSelectWarrior()){
				return;
			}
			this.BtnManager.GimmicAction("UpProtectedBag",GameTextData.SoundSwitch.ON);
		}

		void ZoomDragItem(){
			this.BtnManager.GimmicItemAction("st19itemDragStone",GameTextData.SoundSwitch.ON);
		}

		void GetDragItem(){
			if(isGetDragItem){
				return;
			}
			this.ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON);
			eventMarkPar[0].Show();
			isGetDragItem = true;
		}

		/// <summary>
		/// Each tap advances its slot one step and wraps after the last word entry, so a slot at 3
		/// becomes 4 and a slot at 8 returns to 0. A hit named WordBtn2 parses to slot 2.
		/// </summary>
		void OperateWordTenkey(Transform _hit){
			AudioController.Play("入力ボタン_テンキー");
			int num = int.Parse(_hit.name.Replace("WordBtn",string.Empty));
			this.tapCount[num] = tapCount[num] < word.Length -1 ? tapCount[num] + 1 : 0;

			string sprite = PublicMethod.StringBuild("入力カタカナの",word[this.tapCount[num]]);
			wordPanel[num].SetSprite(sprite);

			AnswerChecker();
		}

		/// <summary>
		/// Runs after every tap, so the match fires as soon as the last slot reaches its value. For
		/// example, answer {1,0,3} matches after one tap on slot 0 and three on slot 2.
		/// </summary>
		void AnswerChecker(){
			if(answer.SequenceEqual(this.tapCount)){
				MatchWord();
			}
		}

		void MatchWord(){
			MatchTenkey();
			LoadSetCommonCharaSerif(CommonCharaSerifPack.Tenkey_Match);

			Invoke(methodName:"WordTenkeyInvail",time:0.12f);
		}

		void WordTenkeyInvail(){
			for(int i = 0 ; i < wordBtn.Count ; i++){
				wordBtn[i].InVailCollider();
			}
		}

		void ZoomQuestItem(){
			this.BtnManager.GimmicItemAction("st16questitem",GameTextData.SoundSwitch.ON);
		}
		void GetQuestItem(){
			this.ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON);
			this.BtnManager.GimmicItemAction("st19questitem",GameTextData.SoundSwitch.OFF);
			this.ItemManager.EnableItemBoxProtect();
			this.BtnManager.afterItemUpCloseAction = StageClear;
		}
		void ChangeEventMark(int _hideNo,int _showNo){ // 0 1
			eventMarkPar[_hideNo].Hide();
			eventMarkPar[_showNo].Show();
		}
		void HideEventMark(int _no){ // 0 1
			eventMarkPar[_no].Hide();
		}
		void ChangeMarkFrom0To1(){ 
			ChangeEventMark(0,1);
			this.Character.afterHideSerifDelegate -= ChangeMarkFrom0To1;
		}

		void ShowMark0(){ 
			eventMarkPar[0].Show();
			this.Character.afterHideSerifDelegate -= ChangeMarkFrom0To1;
		}
		void HideMark0(){ 
			HideEventMark(0);
			this.BtnManager.afterItemUpCloseAction -= HideMark0;
		}
		void HideMark1(){ 
			HideEventMark(1);
			this.Character.afterHideSerifDelegate -= HideMark1;
		}

		/// <summary>
		/// Using the drag stone starts PassDragEvent from data place 1. Otherwise a finished first
		/// talk gets a one-line hint, and an unfinished one starts WantDragEvent from place 0.
		/// </summary>
		protected override void	KightSerif(){
			if(ItemManager.UseItemCheck("st19itemDragStone",false)){ // それっぽい人から受け取ったアイテムを使用の場合
				SetLoadDataPlace(1,GameTextData.CharaName.王家の騎士);
				converSation = EventConversation;
				conversationCounter = PassDragEvent;
				this.converSation();
			}else{
				if(isEndWantDragEvent == true){
					string Kightserif = LoadCharacterSerif(GameTextData.CharaName.王家の騎士,KightCharaSerifPack.Stage19_Hint);
					Character.EnableUpSerif(Kightserif);
					SendCharacterInfo(GameTextData.CharaName.王家の騎士,GameTextData.CharaFaceType.通常);
				}else if(isEndWantDragEvent == false){
					SetLoadDataPlace(0,GameTextData.CharaName.王家の騎士);
					converSation = EventConversation;
					conversationCounter = WantDragEvent;
					this.converSation();
				}
			}
		}

		/// <summary>
		/// EliezaB's event runs only after the knight's first talk and before this hint has
		/// finished; outside that window the base dialogue is used.
		/// </summary>
		protected override void	EliezaBSerif(){
			if(isEndDragPlaceEvent == false && isEndWantDragEvent == true){
				SetLoadDataPlace(2,GameTextData.CharaName.薬屋);
				converSation = EventConversation;
				conversationCounter = HintDragPlaceEvent;
				this.converSation();
			}else{
				base.EliezaBSerif();
			}
		}
		/// <summary>
		/// The call with serifCount 0 clears the bubble and enables the advance button. Each later
		/// call adds one until the count equals the line count, and that call restores gimmick mode
		/// and ends the conversation without incrementing.
		/// </summary>
		void StartSerif(){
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
		/// Steps like StartSerif but uses the loaded character's line count. Finishing sets
		/// isEndWantDragEvent and queues a one-shot swap from marker 0 to 1 for the next speech
		/// hide.
		/// </summary>
		void WantDragEvent(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
				setModeForGimmic = OnUpSerif.On;
				this.isEndWantDragEvent = true;
				this.Character.DisabledAdbanceBtn();
				ResetConversation();
				this.Character.afterHideSerifDelegate += ChangeMarkFrom0To1;
				return;
			}
			serifCount++;
		}

		/// <summary>
		/// Finishing sets isEndDragPlaceEvent, which the stone box and bag zooms require, shows
		/// shin[1] and queues the self-removing HideMark1.
		/// </summary>
		void HintDragPlaceEvent(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
				setModeForGimmic = OnUpSerif.On;
				this.isEndDragPlaceEvent = true;
				shin[1].Show();
				this.Character.DisabledAdbanceBtn();
				ResetConversation();
				this.Character.afterHideSerifDelegate += HideMark1;
				return;
			}
			serifCount++;
		}

		/// <summary>
		/// Gives item 1 and shows its zoom on the second call, then keeps stepping. At the end
		/// StageClear is added to afterItemUpCloseAction, so clearing waits for that view to close.
		/// </summary>
		void PassDragEvent(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == 1){
				this.ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON);
				this.BtnManager.GimmicItemAction("st19questitem",GameTextData.SoundSwitch.ON);
			}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
				setModeForGimmic = OnUpSerif.On;
				this.Character.DisabledAdbanceBtn();
				ResetConversation();
				this.BtnManager.afterItemUpCloseAction += StageClear;
				return;
			}
			serifCount++;
		}

		protected override void BarNoticeBoardSerif(){
			LoadSetStageCharaSerif(StageCharaSerifPack.BarBook);
		}

		protected override void St19BagSerif(){
			if(isTenkeyMatch){
				LoadSetCommonCharaSerif(CommonCharaSerifPack.Tenkey_Match);
			}else{
				base.St19BagSerif();
			}
		}
	}
}
