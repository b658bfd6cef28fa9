/*
 * Runs a six-color, four-button puzzle and a chain of talk events that unlock each other through
 * private bool flags, ending in a magic book that clears the stage when touched. Touches go
 * through TouchAction, and visits to places or characters go through the overridden GameManager
 * hooks. Each hook picks a branch from the flags, then either shows a single line or starts a
 * multi-step conversation. A multi-step conversation is started by storing a method in
 * converSation and calling it once; later calls advance serifCount until the method clears
 * converSation. The flags are set in a fixed order: Robin at the tool shop, the warrior at the
 * bar, the pot fire, the milk, the milk handed over, then the drug store.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Stage6:GameManager {

	#region ColorOperation
	/// <summary>
	/// Parallel palettes: index i of r, g and b together form color i. Their shared length of 6
	/// sets the cycle length of each button.
	/// </summary>
	private int[] r = new int[6] {255,56,113,255,255,45};
	private int[] g = new int[6] {255,173,69,252,62,45};
	private int[] b = new int[6] {255,0,28,131,62,141};
	/// <summary>
	/// Current palette index of each of the four color buttons. All start at 0, and AnswerChecker
	/// compares the whole array to answer.
	/// </summary>
	private int[] tapCount = new int[4];
	[SerializeField]private List<SpriteRenderer> colorBtn = new List<SpriteRenderer>();
	[SerializeField]private SpriteRenderer potFire;
	/// <summary>
	/// Set only after the pot fire fade finishes. It gates the milk branch of MasterSerif.
	/// </summary>
	private bool isOnFire;
	#endregion ColorOperation
	[SerializeField]
	private int[] answer;
	[SerializeField]private SpriteRenderer magicBook;
	private bool isEndCoolEvent;
	/// <summary>
	/// Marker sprites for the next event: 0 and 1 swap during the warrior and milk steps, and 2 is
	/// shown and later hidden for the drug store step.
	/// </summary>
	[SerializeField]private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	[SerializeField]private SpriteRenderer bgWarrior;
	private bool isEndEvent;
	private bool isEndPotFireEvent;
	private bool isGetMilk;
	private bool isTakeMilk;
	private bool isEndDragEvent;
	
	protected override void StagePerStart(){
		converSation = SetStartSerif;
		StartCoroutine("LateSetSerif");
	}
	/// <summary>
	/// The 0.2 s delay lets the scene finish starting before the first line shows. If converSation
	/// was cleared in the meantime, nothing runs.
	/// </summary>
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
		if(_hit.name.Contains("ColorBtn")){
			OperateColorBtn(_hit);
		}else if(_hit.name == "st6Pot"){
			OnFire();
		}else if(_hit.name == "itemBookssitem"){
			ZoomBook();
		}else if(_hit.name == "ItemBook"){
			GetMagicBook();
		}
	}
	
	private void ZoomBook(){
		BtnManager.GimmicItemAction("st6itemBook",GameTextData.SoundSwitch.ON);
	}

	private void GetMagicBook(){
		StageClear();
	}

	/// <summary>
	/// Lights the pot only once and only after PotFireEvent. When the wizard is not selected, the
	/// tap does nothing.
	/// </summary>
	private void OnFire(){
		if(isOnFire){
			return;
		}
		if(!isEndPotFireEvent){
			return;
		}
		if(ActionSelect.IsSelectWizard()){
			AudioController.Play("魔女_使用");
			// isOnFire is set inside the completion callback, so the flag only turns true after
			// the 0.8 s fade ends.
			commonCorotine = MyEffect.AlphaFade(potFire,0.8f,255f, delegate{
					isOnFire = true;
					commonCorotine = null;
					});
				StartCoroutine(commonCorotine);
				SendCharacterInfo(GameTextData.CharaName.魔法使い,GameTextData.CharaFaceType.通常);
				Character.EnableUpSerif("魔法で火を点けたわ。");
		}
	}
	
	/// <summary>
	/// The button index comes from the object name, so "ColorBtn2" gives 2. A name without a
	/// numeric suffix would make int.Parse throw.
	/// </summary>
	void OperateColorBtn(Transform _hit){
		AudioController.Play("入力ボタン_テンキー");
				int _id = int.Parse(_hit.name.Replace("ColorBtn",string.Empty));
		// Advances the button's color and wraps after the last one. For example, index 5 is not
		// below r.Length - 1 (5), so it returns to 0.
		tapCount[_id] = tapCount[_id] < r.Length - 1 ? tapCount[_id] + 1 : 0;
		
		MyExtention.SetColor(colorBtn[_id],r[tapCount[_id]],g[tapCount[_id]],b[tapCount[_id]]);
		AnswerChecker();
	}
	
	/// <summary>
	/// Runs after every tap, so the puzzle solves as soon as all four indices match, with no submit
	/// step.
	/// </summary>
	void AnswerChecker(){
		if(answer.SequenceEqual(tapCount)){
			MatchColor();
		}
	}

	void  MatchColor (){
		MatchTenkey();
		// The colliders are disabled 0.15 s later rather than at once.
		Invoke("ColorBtnInvail",0.15f);
		FadeInBook();
	}
	
	void ColorBtnInvail(){
		for (int i = 0; i < colorBtn.Count; i++) {
			MyExtention.InVailCollider(colorBtn[i]);
		}
	}
	
	void FadeInBook(){
		// The book's collider is enabled only in the fade's completion callback, so it cannot be
		// touched while still fading in.
		commonCorotine = MyEffect.AlphaFade(magicBook,0.8f,255f, delegate{
					MyExtention.VailCollider(magicBook);
					commonCorotine = null;
					});
				StartCoroutine(commonCorotine);
		Character.SetText("薬の本を見つけた！");
	}
	
	/// <summary>
	/// Every call shows the line at serifCount before checking it, so the closing call still shows
	/// the line at index GetSerifLength(0). The first call hides the upper bubble and shows the
	/// advance button. The closing call restores the gimmick mode, resets serifCount and clears
	/// converSation, which ends the conversation.
	/// </summary>
	protected override void SetStartSerif(){
		string _serif = LoadStageConversation(0,serifCount);
		GameTextData.CharaName _name = LoadStageConversationChara(0,serifCount);
		GameTextData.CharaFaceType _face = LoadStageFace(0,serifCount);
		SendCharacterInfo(_name,_face);
		Character.SetText(_serif);
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetSerifLength(0)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount = 0;
			converSation = null;
			return;
		}
		serifCount ++;
	}
	
	/// <summary>
	/// Follows the same stepping as SetStartSerif on conversation 1. Finishing it sets
	/// isEndCoolEvent, which unlocks the bar and changes the tool shop and drug store responses.
	/// </summary>
	void 	CoolRobinEvent(){
		string _serif = LoadStageConversation(1,serifCount);
		GameTextData.CharaName _name = LoadStageConversationChara(1,serifCount);
		GameTextData.CharaFaceType _face = LoadStageFace(1,serifCount);
		SendCharacterInfo(_name,_face);
		Character.SetText(_serif);
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetSerifLength(1)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount = 0;
			isEndCoolEvent = true;
			converSation = null;
			return;
		}
		serifCount ++;
	}
	
	/// <summary>
	/// Finishing the warrior's first conversation sets isEndEvent. It also queues the marker swap
	/// from 0 to 1, which runs once the dialogue is hidden.
	/// </summary>
	void OnBarRobinEvent(){
		string _serif = LoadCharacterConversation(GameTextData.CharaName.戦士,0,serifCount);
		GameTextData.CharaName _name = LoadCharacterConversationChara(GameTextData.CharaName.戦士,0,serifCount);
		GameTextData.CharaFaceType _face = LoadCharacterConversationFace(GameTextData.CharaName.戦士,0,serifCount);
		SendCharacterInfo(_name,_face);
		Character.SetText(_serif);
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(GameTextData.CharaName.戦士,0)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			Character.afterHideSerifDelegate = ChangeEventMark0To1;
			serifCount = 0;
			isEndEvent = true;
			converSation = null;
			return;
		}
		serifCount ++;
	}
	
	/// <summary>
	/// Single-line event with no stepping. It can repeat, and it simply re-sets isEndPotFireEvent
	/// to true each time.
	/// </summary>
	void PotFireEvent(){
		string _serif = LoadCharacterSerif(GameTextData.CharaName.酒場のマスター,3);
		GameTextData.CharaName _name = LoadCharacterSerifChara(GameTextData.CharaName.酒場のマスター,3);
		GameTextData.CharaFaceType _face = LoadCharacterSerifFace(GameTextData.CharaName.酒場のマスター,3);
		SendCharacterInfo(_name,_face);
		Character.EnableUpSerif(_serif);
		isEndPotFireEvent = true;
	}
	
	void GetMilkEvent(){
		string _serif = LoadCharacterSerif(GameTextData.CharaName.酒場のマスター,4);
		GameTextData.CharaName _name = LoadCharacterSerifChara(GameTextData.CharaName.酒場のマスター,4);
		GameTextData.CharaFaceType _face = LoadCharacterSerifFace(GameTextData.CharaName.酒場のマスター,4);
		// Grants item 0 and opens its close-up. The marker swap back from 1 to 0 waits until that
		// close-up is closed.
		ItemManager.ItemGet(0,GameTextData.SoundSwitch.OFF,ItemManager.ScreenUp.OFF);	
		BtnManager.GimmicItemAction("st6itemCup",GameTextData.SoundSwitch.ON);
		SendCharacterInfo(_name,_face);
		Character.SetText(_serif);
		BtnManager.afterItemUpCloseAction = ChangeEventMark1To0;
		isGetMilk = true;
	}
	
	void TakeMilkEvent(){
		string _serif = LoadCharacterConversation(GameTextData.CharaName.戦士,1,serifCount);
		GameTextData.CharaName _name = LoadCharacterConversationChara(GameTextData.CharaName.戦士,1,serifCount);
		GameTextData.CharaFaceType _face = LoadCharacterConversationFace(GameTextData.CharaName.戦士,1,serifCount);
		SendCharacterInfo(_name,_face);
		Character.SetText(_serif);
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(GameTextData.CharaName.戦士,1)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			// Queues the swap from marker 0 to marker 2 and hides bgWarrior once the final line is
			// dismissed.
			Character.afterHideSerifDelegate = ChangeEventMark0To2;
			isTakeMilk = true;
			serifCount = 0;
			converSation = null;
			return;
		}
		serifCount ++;
	}
	
	/// <summary>
	/// Each marker callback clears the delegate that invoked it, so it runs only once.
	/// </summary>
	void ChangeEventMark0To1(){
		MyExtention.Hide(eventMarkPar[0]);
		MyExtention.Show(eventMarkPar[1]);
		Character.afterHideSerifDelegate = null;
	}
	
	void ChangeEventMark1To0(){
		MyExtention.Show(eventMarkPar[0]);
		MyExtention.Hide(eventMarkPar[1]);
		BtnManager.afterItemUpCloseAction = null;
	}
	
	void ChangeEventMark0To2(){
		MyExtention.Hide(eventMarkPar[0]);
		MyExtention.Show(eventMarkPar[2]);
		MyExtention.SetActive(bgWarrior,false);
		Character.afterHideSerifDelegate = null;
	}
	
	void DragStoreEvent(){
		string _serif = LoadCharacterConversation(GameTextData.CharaName.薬屋,0,serifCount);
		GameTextData.CharaName _name = LoadCharacterConversationChara(GameTextData.CharaName.薬屋,0,serifCount);
		GameTextData.CharaFaceType _face = LoadCharacterConversationFace(GameTextData.CharaName.薬屋,0,serifCount);
		SendCharacterInfo(_name,_face);
		Character.SetText(_serif);
		if(serifCount == 0){
			setModeForGimmic = OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}else if(serifCount == GetCharaSeirfLength(GameTextData.CharaName.薬屋,0)){
			setModeForGimmic = OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			Character.afterHideSerifDelegate = HideEventMark;
			serifCount = 0;
			isEndDragEvent = true;
			converSation = null;
			return;
		}
		serifCount ++;
	}
	
	void HideEventMark(){
		MyExtention.Hide(eventMarkPar[2]);
		Character.afterHideSerifDelegate = null;
	}
	
	/// <summary>
	/// The cup branch is checked first, so holding and selecting the cup after the first talk
	/// starts the hand-over conversation instead of the fallback line.
	/// </summary>
	override protected void WarriorSerif(){
		if(isEndEvent && ItemManager.UseItemCheck("st6itemCup",false)){
			ItemManager.UseItemViewDisable("st6itemCup");
			converSation = TakeMilkEvent;
			converSation();
		}else if(isEndEvent){
			string _serif = LoadCharacterSerif(GameTextData.CharaName.戦士,0);
			SendCharacterInfo(GameTextData.CharaName.戦士,GameTextData.CharaFaceType.困り);
			Character.EnableUpSerif(_serif);
		}else if(!isEndEvent){
			converSation = OnBarRobinEvent;
			converSation();
		}
	}
	
	/// <summary>
	/// isGetMilk is only set in GetMilkEvent, which needs isOnFire. Because of that, the unhandled
	/// state of milk without fire cannot arise.
	/// </summary>
	override protected void MasterSerif(){
		if(isOnFire && isGetMilk){
			base.MasterSerif();
		}else if(isOnFire && !isGetMilk){
			GetMilkEvent();
		}else if(!isOnFire && !isGetMilk && isEndEvent){
			PotFireEvent();
		}else if(!isOnFire && !isGetMilk && !isEndEvent){
			base.MasterSerif();
		}
	}
	
	/// <summary>
	/// The two conditions are exact complements, so exactly one branch runs.
	/// </summary>
	override protected void EliezaBSerif(){
		if(!isEndDragEvent && isTakeMilk){
			converSation = DragStoreEvent;
			converSation();
		}else if(!isTakeMilk || isEndDragEvent){
			base.EliezaBSerif();
		}
	}
	
	/// <summary>
	/// The bar stays closed with a prompt line until the Robin event at the tool shop is done.
	/// </summary>
	override protected void GoToBar(){
		if(!isEndCoolEvent){
			SendCharacterInfo(GameTextData.CharaName.勇者,GameTextData.CharaFaceType.通常);
			Character.EnableUpSerif("ロビンの家に行こう。");
		}else if(isEndCoolEvent){
			base.GoToBar();
		}
	}
	
	override protected void GoToToolShop(){
		if(!isEndCoolEvent){
			converSation = CoolRobinEvent;
			converSation();
		}else{
			SendCharacterInfo(GameTextData.CharaName.勇者,GameTextData.CharaFaceType.通常);
			Character.EnableUpSerif("ロビンはいないみたいだよ。");
		}
	}
	
	/// <summary>
	/// Overridden with an empty body, so going there does nothing in this stage.
	/// </summary>
	override protected void GoToCathle(){
	}

	override protected void DragStoreBarrelSerif(){
		LoadSetStageCharaSerif(3);
	}

	/// <summary>
	/// Branches are checked from the latest progress to the earliest, so the first condition that
	/// holds picks the response.
	/// </summary>
	override protected void GoToDrugStore(){
		if(isTakeMilk){
			base.GoToDrugStore();
		}else if(!isTakeMilk && isEndEvent){
			Character.EnableUpSerif(string.Empty);
			LoadSetStageCharaSerif(5);
		}else if(!isEndEvent && isEndCoolEvent){
			Character.EnableUpSerif(string.Empty);
			LoadSetStageCharaSerif(4);
		}else if(!isEndCoolEvent){
			SendCharacterInfo(GameTextData.CharaName.勇者,GameTextData.CharaFaceType.通常);
			Character.EnableUpSerif("ロビンの家に行こう。");
		}
	}

	override protected void GoToHeroRoom(){
		if(!isTakeMilk && isEndEvent){
			Character.EnableUpSerif(string.Empty);
			LoadSetStageCharaSerif(5);
		}else if(!isEndCoolEvent){
			SendCharacterInfo(GameTextData.CharaName.勇者,GameTextData.CharaFaceType.通常);
			Character.EnableUpSerif("ロビンの家に行こう。");
		}else{
			base.GoToHeroRoom();
		}
	}
}
