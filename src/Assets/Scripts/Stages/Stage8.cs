/*
 * Runs a three-hand clock puzzle whose solution is read from a mark on a cloth, using a hand lens,
 * key and drawer along the way. Each hand button steps its hand by 30 degrees and checks all three
 * counts against answer. A match plays a final conversation that grants a leaf and clears the
 * stage. The opening conversation ends on its first call, because StartSerif clears the delegates
 * right away.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class Stage8:GameManager {
	[SerializeField]private SpriteRenderer bgCloth;
	[SerializeField]private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	[SerializeField]private List<SpriteRenderer> clockPinBtn = new List<SpriteRenderer>();
	[SerializeField]private List<tk2dSprite> shine = new List<tk2dSprite>();
	[SerializeField]private int[] answer;
	/// <summary>
	/// Step counts of the three clock hands, each from 0 to 11, compared as a whole to answer.
	/// </summary>
	private int[] tapcount = new int[3];
	private bool isGetKey;
	private bool isGetCloth;
	private bool isGetHandlens;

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
		if(_hit.name == "st8itemKeyssitem"){
			ZoomKey();
		}else if(_hit.name == "ItemKey"){
			GetKey();
		}else if(_hit.name == "KeyHole"){
			UseKey(_hit);
		}else if(_hit.name == "st8itemClothssitem"){
			ZoomCloth();
		}else if(_hit.name == "ItemCloth"){
			TapClothAction();
		}else if(_hit.name == "HandLensssitem"){
			ZoomHandLens();
		}else if(_hit.name == "ItemHandLens"){
			GetHandLens();
		}else if(_hit.name.Contains("ClockPinBtn")){
			OperateClockPin(_hit);
		}
	}
	
	void  OperateClockPin (Transform _hit){
		int _id = int.Parse(_hit.name.Replace("ClockPinBtn",string.Empty));
		AudioController.Play("入力ボタン_テンキー");
		// Wraps after 11, so the twelfth tap returns a hand to 0 and twelve steps cover the full
		// circle.
		tapcount[_id] = tapcount[_id] < 11 ? tapcount[_id] + 1 : 0;
		// Each step turns the hand 30 degrees clockwise. A count of 3 gives -90 degrees.
		float _eulerAngle = -30 * tapcount[_id];
		commonCorotine = MyEffect.PushEffect(clockPinBtn[_id],0.1f);
		StartCoroutine(commonCorotine);
		MyExtention.SetEulerAngle_Z(clockPin[_id],_eulerAngle);
		AnswerChecker();
	}
	
	void AnswerChecker(){
		if(answer.SequenceEqual(tapcount)){
			MatchAngle();
		}
	}
	
	void MatchAngle(){
		AudioController.Play("正解音");
		Invoke("BtnInvail",0.12f);
		// Buttons lock at 0.12 s, and conversation 1 starts at 0.3 s through LastSerif.
		Invoke("SetLastSerif",0.3f);
	}
	
	void SetLastSerif(){
		loadingNo = 1;
		converSation = StageConversation;
		conversationCounter = LastSerif;
		converSation();
	}

	void BtnInvail(){
		for (int i = 0; i < clockPinBtn.Count; i++) {
			MyExtention.InVailCollider(clockPinBtn[i]);
		}
	}
	
	void ZoomKey(){
		BtnManager.GimmicItemAction("st8itemKey",GameTextData.SoundSwitch.ON);
	}

	void GetKey(){
		if(isGetKey){
			return;
		}
		ItemManager.ItemGet(2,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);	
		MyExtention.SetActive(shine[0],false);
		isGetKey = true;
	}
	
	/// <summary>
	/// Only works when the key is selected. The keyhole's collider is then turned off and drawer
	/// 0's collider turned on, so the drawer becomes tappable.
	/// </summary>
	void UseKey(Transform _hit){
		if(ItemManager.UseItemCheck("st8itemKey",false)){
			ItemManager.UseItemViewDisable("st8itemKey");
			MyExtention.InVailCollider(_hit);
			MyExtention.VailCollider(closeHeroDrawer[0]);
		}
	}
	
	void ZoomCloth(){
		BtnManager.GimmicItemAction("st8itemCloth",GameTextData.SoundSwitch.ON);
	}
	
	/// <summary>
	/// A cloth that is already held shows the clock mark only while the hand lens is selected;
	/// otherwise the tap does nothing.
	/// </summary>
	void TapClothAction(){
		if(isGetCloth && ItemManager.UseItemCheck("st8itemHnadLens",false)){
			ZoomClockMark();
		}else if(!isGetCloth){
			GetCloth();
		}
	}

	void GetCloth(){
		if(isGetCloth){
			return;
		}
		ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);	
		MyExtention.SetActive(bgCloth,false);
		isGetCloth = true;
	}
	
	void ZoomClockMark(){
		BtnManager.GimmicItemAction("st8clothClock",GameTextData.SoundSwitch.ON);
	}
	
	void ZoomHandLens(){
		BtnManager.GimmicItemAction("st8itemHnadLens",GameTextData.SoundSwitch.ON);
	}
	
	void GetHandLens(){
		if(isGetHandlens){
			return;
		}
		ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);	
		isGetHandlens = true;
	}
	
		
	/// <summary>
	/// Ends the opening conversation on its first call by clearing the text, counter and both
	/// delegates.
	/// </summary>
	void StartSerif(){
		Character.EnableUpSerif(string.Empty);
		serifCount = 0;
		converSation = null;
		conversationCounter = null;
	}
	
	/// <summary>
	/// Step 0 grants item 3 and opens the leaf close-up. The last step protects the item box and
	/// binds StageClear to both hiding the dialogue and closing the close-up.
	/// </summary>
	void 	LastSerif(){
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
			ItemManager.ItemGet(3,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);	
			BtnManager.GimmicItemAction("st8itemLeaf",GameTextData.SoundSwitch.ON);
		}else if(serifCount == GetSerifLength(loadingNo)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ItemManager.EnableItemBoxProtect();
			serifCount = 0;
			converSation = null;
			conversationCounter = null;
			Character.afterHideSerifDelegate = StageClear;
			BtnManager.afterItemUpCloseAction = StageClear;
			return;
		}
		serifCount ++;
	}
	
	override protected void GoToCathle(){
	}

	override protected void BarNoticeBoardSerif(){
		if(isGetKey){
			base.BarNoticeBoardSerif();
		}else{
			LoadSetStageCharaSerif(5);
		}
	}
	
	override protected void HeroRoomClockSerif(){
		LoadSetStageCharaSerif(6);
	}

}
