/*
 * Runs a six-tap pattern puzzle that opens the tool box and reveals a cloth. The cloth is then
 * given to the bar master, which grants a leaf and clears the stage. Pattern taps are stored in
 * order in playerAnswer and checked on the sixth tap; a wrong sequence resets both the counter and
 * the list after the base failure effect. Conversations use converSation set to StageConversation,
 * with a counter method in conversationCounter that steps serifCount and clears both delegates at
 * the end.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class Stage7:GameManager {
	[SerializeField]private SpriteRenderer bgCloth;
	[SerializeField]private List<SpriteRenderer> patternBtn = new List<SpriteRenderer>();
	private bool isGetCloth;
	/// <summary>
	/// Counts taps from 0 and reaches 5 on the sixth tap, which triggers the check instead of
	/// another increment.
	/// </summary>
	private int tapcount;
	/// <summary>
	/// The expected order of button indices. A match needs exactly six entries, since playerAnswer
	/// holds six items when it is checked.
	/// </summary>
	[SerializeField]private int[] answer;
	[SerializeField]private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	[SerializeField]private List<SpriteRenderer> hintArrow = new List<SpriteRenderer>();
	private bool isMatchPattern;
	private bool isPassCloth;
	private List<int> playerAnswer = new List<int>();

	protected override void StagePerStart(){
		loadingNo = 0;
		converSation = StageConversation;
		conversationCounter = StartSerif;
		StartCoroutine("LateSetSerif");
	}
	private IEnumerator LateSetSerif(){
		yield return new WaitForSeconds(0.2f);
		if(converSation != null){
			converSation();
		}
	}
	
	private void TestMove(){
		StageClear();
	}

	protected override void TouchAction(Transform _hit){
		if(_hit.name.Contains("PatternBtn")){
			OpratePatternBtn(_hit);
		}else if(_hit.name == "st4item_Clothssitem"){
			ZoomCloth();
		}else if(_hit.name == "ItemCloth"){
			GetCloth();
		}
	}
	
	private void ZoomCloth(){
		BtnManager.GimmicItemAction("st4item_Cloth",GameTextData.SoundSwitch.ON);
	}

	private void GetCloth(){
		if(isGetCloth){
			return;
		}
		ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);	
		isGetCloth = true;
	}
	
	void  OpratePatternBtn (Transform _hit){
		AudioController.Play("入力ボタン_テンキー");
				// The index is parsed from the name suffix, so "PatternBtn3" adds 3 to
				// playerAnswer.
				int _id = int.Parse(_hit.name.Replace("PatternBtn",string.Empty));
		commonCorotine = MyEffect.PushEffect(patternBtn[_id],0.1f);
		StartCoroutine(commonCorotine);
		playerAnswer.Add(_id);
		if(tapcount == 5){
			AnswerCheck();
		}else{
			tapcount ++;
		}
	}
	
	void AnswerCheck(){
		if(answer.SequenceEqual(playerAnswer)){
			MatchPattern();
		}else{
			StartCoroutine("UnMatcTenkey");
		}
	}

	void  MatchPattern (){
		AudioController.Play("正解音");
		LoadSetStageCharaSerif(3);
		MatchTenkey();
		Invoke("PatternBtnInvail",0.15f);
		// Delays are staggered: the buttons are disabled at 0.15 s and the box opens at 0.5 s.
		Invoke("OpenToolBox",0.5f);
		isMatchPattern = true;
	}
	
	/// <summary>
	/// Adds showing the cloth background and hiding every hint arrow to the base box opening.
	/// </summary>
	override protected void OpenToolBox(){
		base.OpenToolBox();
		MyExtention.SetActive(bgCloth,true);
		for (int i = 0; i < hintArrow.Count; i++) {
			MyExtention.SetActive(hintArrow[i],false);
		}
	}
	
	void PatternBtnInvail(){
		for (int i = 0; i < patternBtn.Count; i++) {
			MyExtention.InVailCollider(patternBtn[i]);
		}
	}
	
	/// <summary>
	/// Waits for the base failure routine to finish before clearing, so the next attempt starts
	/// from an empty list.
	/// </summary>
	override protected IEnumerator UnMatcTenkey(){
		commonCorotine = base.UnMatcTenkey();
		yield return StartCoroutine(commonCorotine);
		tapcount =  0;
		playerAnswer.Clear();
	}
	

	
	void ZoomBook(){
		BtnManager.GimmicItemAction("st6itemBook",GameTextData.SoundSwitch.ON);
	}
	
	void GetMagicBook(){
		StageClear();
	}
	
	
	void StartSerif(){
			print("move StartSerif now !!!!!!!!!!!!!!!!!!!!");
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetSerifLength(loadingNo)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount = 0;
			converSation = null;
			conversationCounter = null;
			return;
		}
		serifCount ++;
	}

	/// <summary>
	/// The pass-cloth event needs the cloth to have been picked up and currently selected for use.
	/// Anything else gets the single-line request.
	/// </summary>
	override protected void MasterSerif(){
		if(isGetCloth && ItemManager.UseItemCheck("st4item_Cloth",false)){
			ItemManager.UseItemViewDisable("st4item_Cloth");
			SetPassClothEvent();
		}else{
			WantToNewClothEvent();
		}
	}
	
	void SetPassClothEvent(){
		SetLoadDataPlace(0,GameTextData.CharaName.酒場のマスター);
		SetConversaion(EventConversation,PassClothEventCounter);
	}
	/// <summary>
	/// Step 1 grants item 1 and opens the leaf close-up. At the end, StageClear is bound both to
	/// hiding the dialogue and to closing the item close-up.
	/// </summary>
	void PassClothEventCounter(){	
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == 1){
			setModeForGimmic = OnUpSerif.OFF;
			ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st7itemLeaf",GameTextData.SoundSwitch.ON);
		}else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount = 0;
			isPassCloth = true;
			converSation = null;
			conversationCounter = null;
			Character.afterHideSerifDelegate = StageClear;
			BtnManager.afterItemUpCloseAction = StageClear;
			return;
		}
		serifCount ++;
	}
	
	void WantToNewClothEvent(){
		string _serif = LoadCharacterSerif(GameTextData.CharaName.酒場のマスター,5);
		SendCharacterInfo(GameTextData.CharaName.酒場のマスター,GameTextData.CharaFaceType.通常);
		Character.EnableUpSerif(_serif);
	}

	override protected void GoToCathle(){
	}

	override protected void St4Cloth(){
		LoadSetStageCharaSerif(0);
	}

	/// <summary>
	/// The tool box line switches from 2 to 3 once the pattern is solved.
	/// </summary>
	override protected void ToolStoreBoxSerif(){
		if(isMatchPattern){
			LoadSetStageCharaSerif(3);
		}else{
			LoadSetStageCharaSerif(2);
		}
	}

}
