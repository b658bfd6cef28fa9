/*
 * Runs one puzzle stage. TouchAction routes taps by object name to item pickups, a three-slot
 * katakana dial lock and a water-on-book hint, while the character-talk overrides start scripted
 * conversations. Conversation handlers such as StartSerif share serifCount with the base class.
 * Step 0 turns gimmick mode off and enables the advance button, each later call increments the
 * count, and the call where serifCount equals the script length wraps up. Solving the dial makes
 * the tool box tappable, and opening it reveals the item inside. Handing the accessory to Elina
 * grants the quest item and hooks StageClear to the close callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class Stage23 : GameManager {
	#region SerializeField
	[SerializeField] 
	List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	[SerializeField] 
	SpriteRenderer InToBoxItem;
	[SerializeField]
	tk2dSprite protectedBox;
	[SerializeField]
	SpriteRenderer hintOnBox;
	[SerializeField]
	List<SpriteRenderer> hitnOnBook = new List<SpriteRenderer>();
	[SerializeField]
	List<SpriteRenderer> wordBtn = new List<SpriteRenderer>();
	[SerializeField]
	List<tk2dSprite> wordPanel = new List<tk2dSprite>();
	#endregion
	/// <summary>
	/// Set once water is poured on the book. ToolStoreBookSerif reads it to choose stage serif 4
	/// over 3.
	/// </summary>
	private bool isAddWater;
	private bool isGetHolyWater;
	private bool isGetAccessory;
	/// <summary>
	/// True after the first accessory-request conversation ends, so later talks with Elina show a
	/// single repeat line instead.
	/// </summary>
	private bool isEndGiveMeAccessory;
	private bool isEndGiveBoxEvent;
	/// <summary>
	/// Current index into word for each of the three dial slots. All start at 0, and AnswerChecker
	/// compares the whole array with tenkeyAnswer.
	/// </summary>
	int[] tapcount = new int[3];
	/// <summary>
	/// Characters a slot cycles through. The sprite name for a slot is a fixed prefix plus the
	/// entry at its tapcount.
	/// </summary>
	string[] word = new string[]{
		"ー","ホ","ト","ウ","キ","ハ","カ","ン","ゴ"
	};
	protected override void StagePerStart(){
		loadingNo = 0;
		StartCoroutine("LateSetSerif");
	}
	/// <summary>
	/// Waits 0.2 s before starting the opening conversation. That conversation reads the loadingNo
	/// that StagePerStart set to 0 just before.
	/// </summary>
	IEnumerator LateSetSerif(){
		yield return new WaitForSeconds(0.2f);
		SetConversaion(StageConversation, StartSerif);
	}
	/// <summary>
	/// Dispatches on the tapped object's name and ignores names that are not listed. WordBtn is
	/// matched by substring because a slot number follows it.
	/// </summary>
	protected override void TouchAction(Transform _hit){
		if(_hit.name == "st21questitemssitem"){
			ZoomQuestItem();
		}else if(_hit.name == "ItemQuestItem"){
			StageClear();
		}else if(_hit.name.Contains("WordBtn")){
			OperateWordTenkey(_hit);
		}else if(_hit.name == "ToolBox"){
			OpenToolBox();
		}else if(_hit.name == "holybottlessitem"){
			ZoomHolyWater();
		}else if(_hit.name == "ItemHolyWather"){
			GetHolyWater();
		}else if(_hit.name == "st23HintWaterMark"){
			AddWaterForBook(_hit);
		}else if(_hit.name == "st23accessoryssitem"){
			ZoomAccessory();
		}else if(_hit.name == "ItemAccessory"){
			GetAccessory();
		}
	}
	/// <summary>
	/// Acts only while the bottle is the item in use. It plays the pour sound, hides the bottle,
	/// swaps the book hints, shows stage serif 4 and turns off the tapped collider so the pour
	/// cannot repeat. It then sets isAddWater for the book's tool serif.
	/// </summary>
	private void AddWaterForBook(Transform _hit){
		if(ItemManager.UseItemCheck("st12bottle1")){
			AudioController.Play("st_12_23_水が流れる");
			ItemManager.UseItemViewDisable("st12bottle1");
			FadeIntHintOnBook();
			LoadSetStageCharaSerif(4);
			MyExtention.InVailCollider(_hit);
			MyExtention.Hide(shin[1]);
			isAddWater = true;
		}
	}
	void FadeIntHintOnBook(){
		// Fades the first hint sprite out (alpha 0) and the second in (alpha 255), both over 0.8
		// s.
		commonCorotine = MyEffect.AlphaFade(hitnOnBook[0],0.8f,0);
		StartCoroutine(commonCorotine);
		commonCorotine = MyEffect.AlphaFade(hitnOnBook[1],0.8f,255);
		StartCoroutine(commonCorotine);
	}
	void ZoomHolyWater(){
		BtnManager.GimmicItemAction("st12bottle1",GameTextData.SoundSwitch.ON);
	}
	void GetHolyWater(){
		// The guard keeps item 0 from being granted twice when the zoomed bottle is tapped again.
		if(isGetHolyWater){return;}
		ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
		isGetHolyWater=true;
		MyExtention.Hide(shin[0]);
	}
	void ZoomAccessory(){
		BtnManager.GimmicItemAction("st23itemAccessory",GameTextData.SoundSwitch.ON);
	}
	void GetAccessory(){
		if(isGetAccessory){return;}
		ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
		MyExtention.Hide(shin[2]);
		isGetAccessory = true;
	}
	void OperateWordTenkey(Transform _hit){
		AudioController.Play("入力ボタン_テンキー");
		// The slot number is the name with WordBtn removed, e.g. WordBtn2 gives 2. A name without
		// a valid number makes int.Parse throw, and a number past 2 falls outside tapcount.
		int no = int.Parse(_hit.name.Replace("WordBtn",string.Empty));
		// Advances the slot and wraps. With nine entries, 7 becomes 8 and 8 becomes 0, and the
		// first tap from the initial 0 shows entry 1.
		tapcount[no] = tapcount[no] < word.Length -1 ? tapcount[no] + 1 : 0;
		string sprite = "入力カタカナの" + word[tapcount[no]];
		wordPanel[no].SetSprite(sprite);
		AnswerChecker();
	}
	void AnswerChecker(){
		// SequenceEqual needs the same length and the same values in order, so tenkeyAnswer must
		// hold one entry per slot.
		if (tapcount.SequenceEqual(tenkeyAnswer)) {
			MatchWord();
		}
	}
	void MatchWord(){
		MatchTenkey();
		// Makes the tool box tappable. OpenToolBox calls InVailCollider on the same object once it
		// opens.
		MyExtention.VailCollider(toolBox[1]);
		LoadSetCommonCharaSerif(CommonCharaSerifPack.Tenkey_Match);
		// The word buttons lose their colliders 0.12 s later, so the solved dial can no longer
		// change.
		Invoke("WordBtnInvail",0.12f);
	}
	void WordBtnInvail(){
		for(int i=0;i<wordBtn.Count ; i++){
			MyExtention.InVailCollider(wordBtn[i]);
		}
	}
	/// <summary>
	/// Runs the base opening, then stops further taps on the box, hides the hint drawn on it and
	/// shows the item placed inside.
	/// </summary>
	protected override void OpenToolBox(){
		base.OpenToolBox();
		MyExtention.InVailCollider(toolBox[1]);
		MyExtention.SetActive(hintOnBox,false);
		MyExtention.SetActive(InToBoxItem,true);
	}
	void ZoomQuestItem(){
		BtnManager.GimmicItemAction("st21questitem",GameTextData.SoundSwitch.ON);
	}
	void GetQuestItem(){
		ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
		BtnManager.GimmicItemAction("st21questitem",GameTextData.SoundSwitch.OFF);
		ItemManager.EnableItemBoxProtect();
		BtnManager.afterItemUpCloseAction = StageClear;
	}
	#region EventMark
	private void ChangeEventMark(int _hideNo, int _showNo){
		MyExtention.Hide(eventMarkPar[_hideNo]);
		MyExtention.Show(eventMarkPar[_showNo]);
	}
	private void HideEventMark(int _no){
		MyExtention.Hide(eventMarkPar[_no]);
	}
	/// <summary>
	/// Removes itself after running, so it acts once per subscription to afterHideSerifDelegate.
	/// </summary>
	private void ChangeMarkFrom0To1(){
		ChangeEventMark(0,1);
		Character.afterHideSerifDelegate -= 	ChangeMarkFrom0To1;
	}
	private void ShowMark1(){
		MyExtention.Show(eventMarkPar[1]);
	}
	/// <summary>
	/// Subscribed to two delegates by GiveBoxEvent. Removing itself from both means whichever fires
	/// first hides mark 1, and the other no longer calls it.
	/// </summary>
	private void HideMark1(){
		HideEventMark(1);
		Character.afterHideSerifDelegate -= 	HideMark1;
		BtnManager.afterUpCloseDelegate -= 	HideMark1;
	}
	#endregion
	#region CharacterSerif
	/// <summary>
	/// Picks one of three paths. If the accessory is in use, it is consumed and the event-3
	/// hand-over conversation starts. Otherwise, once the request talk has ended, a single line
	/// (serif 4) is shown. Otherwise the event-2 request conversation starts.
	/// </summary>
	protected override void ElinaSerif(){
		if(ItemManager.UseItemCheck("st23itemAccessory")){
			ItemManager.UseItemViewDisable("st23itemAccessory");
			BtnManager.GimmicClose (GameTextData.SoundSwitch.ON);
			SetLoadDataPlace(3,GameTextData.CharaName.町娘のエリーナ);
			SetConversaion(EventConversation, GetQuestItemEvent);
		}else if(isEndGiveMeAccessory){
			string serif = LoadCharacterSerif(GameTextData.CharaName.町娘のエリーナ,4);
			Character.EnableUpSerif(serif);
			SendCharacterInfo(GameTextData.CharaName.町娘のエリーナ,GameTextData.CharaFaceType.通常);
		}else if(!isEndGiveMeAccessory){
			SetLoadDataPlace(2,GameTextData.CharaName.町娘のエリーナ);
			SetConversaion(EventConversation, GiveMeAccessory);
		}
	}
	#endregion
	#region SerifEvent
	void StartSerif(){
		// With a script of length 3: the call at 0 sets up and moves to 1, and the calls at 1 and
		// 2 increment. The call at 3 restores gimmick mode, disables advancing and resets without
		// incrementing.
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetSerifLength(loadingNo)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			return;
		}
		serifCount++;
	}
	void GetQuestItemEvent()
	{
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
			ItemManager.ItemGet(2,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st23questitem",GameTextData.SoundSwitch.ON);
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			ItemManager.EnableItemBoxProtect();
			Character.afterHideSerifDelegate += StageClear;
			BtnManager.afterItemUpCloseAction += StageClear;
			return;
		}
		serifCount++;
	}
	void GiveMeAccessory(){
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
			setModeForGimmic = OnUpSerif.On;
			// Recorded before the reset, so ElinaSerif switches to its short repeat line from the
			// next talk.
			isEndGiveMeAccessory = true;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			return;
		}
		serifCount++;
	}
	void GiveBoxEvent(){
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
			// Grants item 3 and shows the box, then hooks HideMark1 to both close callbacks so
			// mark 1 disappears when either closes.
			ItemManager.ItemGet(3,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st22itemBox",GameTextData.SoundSwitch.ON);
			Character.afterHideSerifDelegate += HideMark1;
			BtnManager.afterUpCloseDelegate += HideMark1;
			setModeForGimmic = OnUpSerif.On;
			isEndGiveBoxEvent = true;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			return;
		}
		serifCount++;
	}
	#endregion
	#region ToolSerif
	protected override void St12InToDragBottle(){
		LoadSetStageCharaSerif(0);
	}
	protected override void ToolStoreBoxSerif(){
		// Once the dial is solved, the box line is the same tenkey-match line that MatchWord
		// shows.
		if(isTenkeyMatch){
			LoadSetCommonCharaSerif(CommonCharaSerifPack.Tenkey_Match);
		}else{
			LoadSetCommonCharaSerif(22);
		}
	}
	protected override void ToolStoreBookSerif(){
		if(isAddWater){
			LoadSetStageCharaSerif(4);
		}else{
			LoadSetStageCharaSerif(3);
		}
	}
	#endregion
}
