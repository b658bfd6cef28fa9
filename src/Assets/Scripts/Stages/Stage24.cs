/*
 * Runs a stage where a bow and an arrow are picked up separately and combined into one item, which
 * villager A trades for the quest item. TouchAction routes taps by object name. The first tap on a
 * zoomed weapon grants it, and later taps try to combine it with the item in use. A three-slot
 * dial lock cycles each slot on a WordBtn tap, and a full match with tenkeyAnswer makes the tool
 * box tappable. Villager A's talk picks one of three conversations by inventory and a flag. Each
 * conversation handler steps serifCount up to the script length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class Stage24 : GameManager {
	#region SerializeField
	[SerializeField] 
	List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	[SerializeField] 
	SpriteRenderer bgItemArrow;
	[SerializeField] 
	SpriteRenderer InToBoxItem;
	[SerializeField]
	tk2dSprite protectedBox;
	[SerializeField]
	SpriteRenderer hintOnBox;
	[SerializeField]
	List<SpriteRenderer> wordBtn = new List<SpriteRenderer>();
	[SerializeField]
	List<tk2dSprite> wordPanel = new List<tk2dSprite>();
	#endregion
	/// <summary>
	/// Arrow pickup state. It decides whether a tap on the zoomed arrow grants it or tries
	/// combining.
	/// </summary>
	private bool isGetItemArrow;
	private bool isGetItemBow;
	/// <summary>
	/// Set after the bow and arrow merge, so repeat taps do nothing.
	/// </summary>
	private bool isCombination;
	private bool isEndGiveMeAnyWeapon;
	/// <summary>
	/// One cycling index per dial slot, compared as a whole with tenkeyAnswer after every tap.
	/// </summary>
	int[] tapcount = new int[3];
	string[] word = new string[]{
		"ー","ク","ト","ウ","キ","ハ","カ","ン","シ"
	};
	protected override void StagePerStart(){
		loadingNo = 0;
		StartCoroutine("LateSetSerif");
	}
	IEnumerator LateSetSerif(){
		yield return new WaitForSeconds(0.2f);
		SetConversaion(StageConversation, StartSerif);
	}
	protected override void TouchAction(Transform _hit){
		if(_hit.name == "st21questitemssitem"){
			ZoomQuestItem();
		}else if(_hit.name == "ItemQuestItem"){
		}else if(_hit.name.Contains("WordBtn")){
			OperateWordTenkey(_hit);
		}else if(_hit.name == "ToolBox"){
			OpenToolBox();
		}else if(_hit.name == "st24itemArrowssitem"){
			ZoomItemArrow();
		}else if(_hit.name == "ItemArrow"){
			TapItemArrowAction();
		}else if(_hit.name == "st24itemBowssitem"){
			ZoomItemBow();
		}else if(_hit.name == "ItemBow"){
			TapItemBowAction();
		}
	}
	void ZoomItemArrow(){
		BtnManager.GimmicItemAction("st24itemArrow",GameTextData.SoundSwitch.ON);
	}
	/// <summary>
	/// The first tap grants item 0 and hides the arrow drawn in the background. Any later tap
	/// attempts the combination.
	/// </summary>
	void TapItemArrowAction(){
		if(isGetItemArrow){ CombinationBowAndArrow();}
		else if(!isGetItemArrow){
			ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
			MyExtention.SetActive(bgItemArrow,false);
			isGetItemArrow = true;
		}
	}
	void ZoomItemBow(){
		BtnManager.GimmicItemAction("st24itemBow",GameTextData.SoundSwitch.ON);
	}
	/// <summary>
	/// The first tap grants item 1, and later taps attempt the combination.
	/// </summary>
	void TapItemBowAction(){
		if(isGetItemBow){CombinationBowAndArrow();}
		else if(!isGetItemBow){
			ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
			isGetItemBow = true;
		}
	}
	void CombinationBowAndArrow(){
		if(isCombination){return;}
		
		// & evaluates both sides. Arrow-on-bow means the arrow is the item in use while the bow is
		// the zoomed gimmick item, and isBowOnArrow covers the reverse.
		bool isArrowOnBow = ItemManager.UseItemCheck("st24itemArrow") & BtnManager.GimmicItemUpName == "st24itemBow";
		bool isBowOnArrow =ItemManager.UseItemCheck("st24itemBow") & BtnManager.GimmicItemUpName == "st24itemArrow";
		
		if(isArrowOnBow || isBowOnArrow){
			ItemManager.UseItemViewDisable("st24itemArrow");
			ItemManager.UseItemViewDisable("st24itemBow");
			// Both parts are hidden and item 2 is granted with ScreenUp.On. isCombination then
			// blocks repeats.
			ItemManager.ItemGet(2,GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.On);
			isCombination = true;
		}
	}
	void OperateWordTenkey(Transform _hit){
		AudioController.Play("入力ボタン_テンキー");
		int no = int.Parse(_hit.name.Replace("WordBtn",string.Empty));
		// Wraps after the ninth entry: 8 becomes 0, and any other value goes up by one.
		tapcount[no] = tapcount[no] < word.Length -1 ? tapcount[no] + 1 : 0;
		string sprite = "入力カタカナの" + word[tapcount[no]];
		wordPanel[no].SetSprite(sprite);
		AnswerChecker();
	}
	void AnswerChecker(){
		if (tapcount.SequenceEqual(tenkeyAnswer)) {
			MatchWord();
		}
	}
	void MatchWord(){
		MatchTenkey();
		MyExtention.VailCollider(toolBox[1]);
		// Shows common serif 20, the same line ToolStoreBoxSerif uses once isTenkeyMatch is set.
		LoadSetCommonCharaSerif(20);
		Invoke("WordBtnInvail",0.12f);
	}
	void WordBtnInvail(){
		for(int i=0;i<wordBtn.Count ; i++){
			MyExtention.InVailCollider(wordBtn[i]);
		}
	}
	/// <summary>
	/// After the base opening, disables taps on the box, hides its hint and shows the item inside.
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
	private void ChangeMarkFrom0To1(){
		ChangeEventMark(0,1);
		Character.afterHideSerifDelegate -= 	ChangeMarkFrom0To1;
	}
	private void ShowMark1(){
		MyExtention.Show(eventMarkPar[1]);
	}
	private void HideMark1(){
		HideEventMark(1);
		Character.afterHideSerifDelegate -= 	HideMark1;
		BtnManager.afterUpCloseDelegate -= 	HideMark1;
	}
	#endregion
	#region CharacterSerif
	/// <summary>
	/// If the combined weapon is in use, it is consumed and the event-4 conversation starts. If the
	/// request talk has already ended, serif 10 is shown alone. Otherwise the event-3 request
	/// conversation starts.
	/// </summary>
	protected override void VillagerASerif(){
		if(ItemManager.UseItemCheck("st24itemBowAndArrow")){
			ItemManager.UseItemViewDisable("st24itemBowAndArrow");
			BtnManager.GimmicClose (GameTextData.SoundSwitch.ON);
			SetLoadDataPlace(4,GameTextData.CharaName.村人A);
			SetConversaion(EventConversation, GetQuestItemEvent);
		}else if(isEndGiveMeAnyWeapon){
			string serif = LoadCharacterSerif(GameTextData.CharaName.村人A,10);
			Character.EnableUpSerif(serif);
			SendCharacterInfo(GameTextData.CharaName.村人A,GameTextData.CharaFaceType.通常);
		}else if(!isEndGiveMeAnyWeapon){
			SetLoadDataPlace(3,GameTextData.CharaName.村人A);
			SetConversaion(EventConversation, GiveMeAnyWeapon);
		}
	}
	#endregion
	#region SerifEvent
	void StartSerif(){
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
		}else if(serifCount == 9){
			ItemManager.ItemGet(3,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st24questitem",GameTextData.SoundSwitch.ON);
		}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ItemManager.EnableItemBoxProtect();
			ResetConversation();
			Character.afterHideSerifDelegate += StageClear;
			BtnManager.afterItemUpCloseAction += StageClear;
			return;
		}
		serifCount++;
	}
	void GiveMeAnyWeapon(){
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
			setModeForGimmic = OnUpSerif.On;
			// Set before the reset, so the next talk shows the repeat line instead.
			isEndGiveMeAnyWeapon = true;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			return;
		}
		serifCount++;
	}
	#endregion
	#region ToolSerif
	/// <summary>
	/// Solved dial gives serif 20; otherwise the generic tap-box line.
	/// </summary>
	protected override void ToolStoreBoxSerif(){
		if(isTenkeyMatch){
			LoadSetCommonCharaSerif(20);
		}else{
			LoadSetCommonCharaSerif(CommonCharaSerifPack.ToolStore_TapBox);
		}
	}
	protected override void ToolStoreBookSerif(){
		LoadSetStageCharaSerif(4);
	}
	#endregion
}
