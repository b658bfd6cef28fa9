/*
 * Runs one stage whose puzzle is a three-digit lock: each WordBtn tap cycles its slot from 0 to 9,
 * and the slots are compared with answer. Solving it turns on the collider of the second tool box,
 * which opens only once, hiding the hint and showing the item inside. The armor, once picked up,
 * can be used on villager A. The first talk starts WantArmorEvent, later talks give a hint, and
 * using the armor runs PassArmorEvent, which hands over item 1 and clears the stage after that
 * item view closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace BradelinApp{
	public class Stage20 : GameManager {
		[SerializeField] private SpriteRenderer hintWordOnBox;
		[SerializeField] private SpriteRenderer InToBoxItem;

		private bool isGetArmor = false;

		[SerializeField] private int[] answer;

		[SerializeField] private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
		[SerializeField] private List<SpriteRenderer> wordBtn = new List<SpriteRenderer>();
		[SerializeField] private List<tk2dSprite> wordPanel = new List<tk2dSprite>();

		/// <summary>
		/// Digit currently shown on each panel. All start at 0 and are compared with answer, which
		/// therefore needs exactly three entries.
		/// </summary>
		private int[] tapCount = new int[3];

		private bool isEndWantArmorEvent = false;

		private bool isOpenBox = false;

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
			}else if(_hit.name == "ToolBox"){
				OpenToolBox();
			}else if(_hit.name == "st20armorssitem"){
				ZoomArmor();
			}else if(_hit.name == "ItemArmor"){
				GetArmor();
			}
		}

		void ZoomArmor(){
			this.BtnManager.GimmicItemAction("st20itemarmor",GameTextData.SoundSwitch.ON);
		}

		/// <summary>
		/// Guarded so the item is added only once; taking it also hides shin[0] and shows event
		/// mark 0.
		/// </summary>
		void GetArmor(){
			Debug.Log(" move get armor function ================ 11111 ");
			if(isGetArmor){
				return;
			}
			Debug.Log(" move get armor function ================ 22222 ");
			this.ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON);
			shin[0].Hide();
			eventMarkPar[0].Show();
			isGetArmor = true;
		}

		/// <summary>
		/// Each slot has ten values: 9 wraps to 0 and any lower digit goes up by one, so 4 becomes
		/// 5. The digit is appended to the sprite-name prefix, and the slot comes from the number
		/// after WordBtn in the hit's name.
		/// </summary>
		void OperateWordTenkey(Transform _hit){
			AudioController.Play("入力ボタン_テンキー");
			int num = int.Parse(_hit.name.Replace("WordBtn",string.Empty));
			this.tapCount[num] = tapCount[num] < 9 ? tapCount[num] + 1 : 0;

			string sprite = PublicMethod.StringBuild("Joint＿",tapCount[num]);
			wordPanel[num].SetSprite(sprite);

			AnswerChecker();
		}

		void AnswerChecker(){
			if(answer.SequenceEqual(this.tapCount)){
				MatchWord();
			}
		}

		/// <summary>
		/// Turns on the collider of toolBox[1] as the lock opens, then disables every word button
		/// 0.12 s later so the digits stay fixed.
		/// </summary>
		void MatchWord(){
			MatchTenkey();
			LoadSetCommonCharaSerif(CommonCharaSerifPack.Stage20_Match);

			toolBox[1].VailCollider();
			Invoke(methodName:"WordTenkeyInvail",time:0.12f);
		}
		void WordTenkeyInvail(){
			for(int i = 0 ; i < wordBtn.Count ; i++){
				wordBtn[i].InVailCollider();
			}
		}

		/// <summary>
		/// Opens only once: after the base opening, the hint on the box is hidden and the item
		/// inside is shown.
		/// </summary>
		protected override void OpenToolBox(){
			if(isOpenBox){
				return;
			}
			base.OpenToolBox();
			hintWordOnBox.SetActive(false);
			InToBoxItem.SetActive(true);
			isOpenBox = true;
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
			this.Character.afterHideSerifDelegate -= ShowMark0;
		}
		void HideMark0(){ 
			HideEventMark(0);
			this.Character.afterHideSerifDelegate -= HideMark0;
		}

		/// <summary>
		/// The armor check comes first, so it takes effect even before the first talk. The armor's
		/// item view is disabled before PassArmorEvent starts from data place 2.
		/// </summary>
		protected override void	VillagerASerif(){
			if(ItemManager.UseItemCheck("st20itemarmor",false)){
				ItemManager.UseItemViewDisable("st20itemarmor");
				SetLoadDataPlace(2,GameTextData.CharaName.村人A);
				SetConversaion(EventConversation,PassArmorEvent);
			}else if(isEndWantArmorEvent){
				string serif = LoadCharacterSerif(GameTextData.CharaName.村人A,VillagerACharaSerifPack.Stage20_Armor);
				Character.EnableUpSerif(serif);
				SendCharacterInfo(GameTextData.CharaName.村人A,GameTextData.CharaFaceType.通常);
			}else if(isEndWantArmorEvent == false){
				SetLoadDataPlace(1,GameTextData.CharaName.村人A);
				SetConversaion(EventConversation,WantArmorEvent);
			}
		}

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
		/// Finishing sets isEndWantArmorEvent and queues HideMark0, which unsubscribes itself after
		/// one speech hide.
		/// </summary>
		void WantArmorEvent(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
				setModeForGimmic = OnUpSerif.On;
				this.isEndWantArmorEvent = true;
				this.Character.DisabledAdbanceBtn();
				ResetConversation();
				this.Character.afterHideSerifDelegate += HideMark0;
				return;
			}
			serifCount++;
		}

		/// <summary>
		/// On the last step, before ending, gives item 1, shows its zoom, enables item box
		/// protection and adds StageClear to run when that zoom closes.
		/// </summary>
		void PassArmorEvent(){
			if(serifCount == 0){
				setModeForGimmic = OnUpSerif.OFF;
				this.Character.EnableUpSerif(string.Empty);
				this.Character.EnabledAdbanceBtn();
			}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
				this.ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON);
				this.BtnManager.GimmicItemAction("st20questitem",GameTextData.SoundSwitch.ON);
				setModeForGimmic = OnUpSerif.On;
				this.Character.DisabledAdbanceBtn();
				this.ItemManager.EnableItemBoxProtect();
				ResetConversation();
				this.BtnManager.afterItemUpCloseAction += StageClear;
				return;
			}
			serifCount++;
		}

		protected override void ToolStoreBookSerif(){
			LoadSetStageCharaSerif(StageCharaSerifPack.ToolStoreBook);
		}

		/// <summary>
		/// Once the lock is solved, the box repeats the match line; before that it shows the
		/// tap-box line.
		/// </summary>
		protected override void ToolStoreBoxSerif(){
			if(isTenkeyMatch){
				LoadSetCommonCharaSerif(CommonCharaSerifPack.Stage20_Match);
			}else{
				LoadSetCommonCharaSerif(CommonCharaSerifPack.ToolStore_TapBox);
			}
		}
	}
}
