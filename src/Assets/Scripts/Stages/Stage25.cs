/*
 * Runs the closing stage. Talking to the king hands over a protected item, and a chain of three
 * releases unwraps it into a memo, each release needing a particular party member to be selected.
 * TouchAction also routes taps on five WordPanel slots, which cycle through nine characters. When
 * all five equal tenkeyAnswer, the stage enables defence, marks the tenkey matched, shows stage
 * serif 5, locks the panels and calls StageClear half a second later. GiveItemForKing steps the
 * king's conversation, and its final step starts the release chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class Stage25 : GameManager {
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
	List<tk2dSprite> wordPanel = new List<tk2dSprite>();
	#endregion
	/// <summary>
	/// Set when the king's hand-over ends. It makes later talks fall back to the base KingSerif.
	/// </summary>
	private bool isEndGiveItemForKing;

	/// <summary>
	/// Five slots here, so tenkeyAnswer must also hold five entries for SequenceEqual to match.
	/// </summary>
	int[] tapcount = new int[5];
	string[] word = new string[]{
		"ホ","ク","ケ","ウ","キ","ハ","点々","ン","ー"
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
		// Panels are tapped directly. The slot number follows WordPanel in the name.
		if(_hit.name.Contains("WordPanel")){
			OperateWordTenkey(_hit);
		}else if(_hit.name == "ItemProtectIce"){
			ReleaseProtectIce();
		}else if(_hit.name == "ItemProtectBox"){
			ReleaseProtectBox();
		}else if(_hit.name == "ItemProtectMemo"){
			ReleaseProtectMemo();
		}
	}
	/// <summary>
	/// Only with the wizard selected: consumes the ice-protected item, grants item 1 and shows the
	/// next layer. Other selections leave the tap with no effect.
	/// </summary>
	void ReleaseProtectIce(){
		if(ActionSelect.IsSelectWizard()){
			AudioController.Play("魔女_使用");
			ItemManager.UseItemViewDisable("st25itemProtectIce");
			ItemManager.ItemGet(1,GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st25itemProtectBox",GameTextData.SoundSwitch.ON);
		}
	}
	/// <summary>
	/// Second link, which needs the warrior: turns the box layer into item 2 and shows the memo's
	/// protected form.
	/// </summary>
	void ReleaseProtectBox(){
		if(ActionSelect.IsSelectWarrior()){
			AudioController.Play("戦士_使用");
			ItemManager.UseItemViewDisable("st25itemProtectBox");
			ItemManager.ItemGet(2,GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st25itemProtectMemo",GameTextData.SoundSwitch.ON);
		}
	}
	/// <summary>
	/// Last link, which needs the hero: grants item 3, shows the memo and records memory item 14.
	/// </summary>
	void ReleaseProtectMemo(){
		if(ActionSelect.IsSelectHero()){
			AudioController.Play("勇者_使用");
			ItemManager.UseItemViewDisable("st25itemProtectMemo");
			ItemManager.ItemGet(3,GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st25itemmemo",GameTextData.SoundSwitch.ON);
			GetMemoryItem(14);
		}
	}
	void OperateWordTenkey(Transform _hit){
		AudioController.Play("入力ボタン_テンキー");
		// E.g. WordPanel4 selects slot 4. A value past 4 falls outside tapcount.
		int no = int.Parse(_hit.name.Replace("WordPanel",string.Empty));
		// Wraps with nine entries: 8 becomes 0, otherwise the value goes up by one.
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
		// Panels lose their colliders at 0.12 s, and StageClear follows at 0.5 s.
		BtnManager.EnableDefence();
		MatchTenkey();
		LoadSetStageCharaSerif(5);
		Invoke("WordBtnInvail",0.12f);
		Invoke("StageClear",0.5f);
	}
	void WordBtnInvail(){
		for(int i=0;i<wordPanel.Count ; i++){
			MyExtention.InVailCollider(wordPanel[i]);
		}
	}
	void GoToEnding(){
		// Fades UiManager.fadeAnime to alpha 255 over 2 s. It loads the Ending scene only in the
		// fade's completion callback.
		commonCorotine = MyEffect.AlphaFade(UiManager.fadeAnime,2f,255,()=>{
			Application.LoadLevel("Ending");
		});
		StartCoroutine(commonCorotine);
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
	private void HideMark1(){
		HideEventMark(1);
		Character.afterHideSerifDelegate -= 	HideMark1;
		BtnManager.afterUpCloseDelegate -= 	HideMark1;
	}
	#endregion
	#region CharacterSerif
	/// <summary>
	/// Before the hand-over, starts the event-5 conversation handled by GiveItemForKing. After it,
	/// defers to the base king talk.
	/// </summary>
	protected override void KingSerif(){
		if(isEndGiveItemForKing){
			base.KingSerif();
		}else if(!isEndGiveItemForKing){
			SetLoadDataPlace(5,GameTextData.CharaName.王様);
			SetConversaion(EventConversation, GiveItemForKing);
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
	void GiveItemForKing(){
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
			// The final step grants item 0, shows the ice-protected item, sets the hand-over flag
			// and hides event mark 0.
			ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st25itemProtectIce",GameTextData.SoundSwitch.ON);
			setModeForGimmic = OnUpSerif.On;
			isEndGiveItemForKing = true;
			Character.DisabledAdbanceBtn();
			ResetConversation();
			MyExtention.Hide(eventMarkPar[0]);
			return;
		}
		serifCount++;
	}
	#endregion
	#region ToolSerif
	/// <summary>
	/// Once the dial is solved, repeats stage serif 5, the line MatchWord shows. Otherwise defers
	/// to the base line.
	/// </summary>
	protected override void St25GameSerif(){
		if(isTenkeyMatch){
			LoadSetStageCharaSerif(5);
		}else{
			base.St25GameSerif();
		}
	}
	#endregion
}
