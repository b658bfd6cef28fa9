/*
 * Runs the clock puzzle stage. Three buttons each turn one clock hand in 30-degree steps. When the
 * tap counts for the hands equal the serialized answer, the buttons are disabled and the quest
 * item is granted, and the stage clears once its item window closes. Dialogue runs through the
 * inherited converSation and conversationCounter delegates, and each step handler moves forward
 * one step per call, using serifCount as its position. The side event has a fixed order: the
 * king's event sets isCacktailOn and swaps the event mark, and only after that does the master
 * hand over item 0 and hide the mark.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// =========================================================================
// シーン13　クロック
// =========================================================================
public class Stage13 : GameManager
{

	////////////////////////////
	// private
	////////////////////////////

	// クエストアイテム
	[SerializeField]private SpriteRenderer questItem;
	/// <summary>
	/// Target tap count for each hand, matched in order against tapcount. It needs exactly three
	/// entries, each from 0 to 11, for the puzzle to be solvable.
	/// </summary>
	[SerializeField] private int[] answer;

	private bool isCacktailOn;		// カクテルがON状態か？
	private bool isGetCocktail;		// クオリティアイテムを取得したか？

	[SerializeField]private List<SpriteRenderer> eventMarkPar = new List<SpriteRenderer>();
	[SerializeField]private List<tk2dSprite> toolbox = new List<tk2dSprite>();

	[SerializeField]private List<SpriteRenderer> clockPinBtn = new List<SpriteRenderer>();
	/// <summary>
	/// Starting z angle of each hand, captured in StagePerStart. Every rotation is computed from
	/// this value rather than from the current angle, so steps never add up drift.
	/// </summary>
	float[] originPinAngle = new float[3];
	/// <summary>
	/// Steps taken by each hand, cycling from 0 to 11. It is both the rotation state and the value
	/// checked against answer.
	/// </summary>
	int[] tapcount = new int[3];



	////////////////////////////
	// メソッド
	////////////////////////////
	// 遊びシーンの初期化処置
	protected override void StagePerStart()
	{
		///////////////////////////////////////////
		// このステージで会話が始まった時のデフォルトの台詞データを設定
		///////////////////////////////////////////
		loadingNo		= 0;
		// The opening dialogue uses loadingNo 0 with StartSerif as its step handler. Setting both
		// delegates back to null is what ends a conversation.
		converSation	= StageConversation;
		conversationCounter = StartSerif;
		// Started by name so that the 0.2 second delay in LateSetSerif passes before the first
		// line is shown.
		StartCoroutine("LateSetSerif");
		for(int i = 0; i < originPinAngle.Length; i++){
			// clockPin comes from the base class and must hold at least three hands, one for each
			// originPinAngle slot.
			originPinAngle[i] = clockPin[i].transform.eulerAngles.z;
		}
	}

	////////////////////////
	// 会話始まり
	//////////////////////
	IEnumerator LateSetSerif()
	{
		yield return new WaitForSeconds(0.2f);
		// Skips the call if the delegate was cleared during the wait.
		if(converSation != null){
			converSation();
		}
	}


	//////////////////////
	// テストコード
	//////////////////////
	void TestMove()
	{
		StageClear();
	}


	//////////////////////
	// タッチ時の処理
	//////////////////////
	protected override void TouchAction(Transform _hit)
	{
		// Touches are routed by the hit object's name. The two zoom objects each open one half of
		// the glass, and the two item objects both return to the whole glass.
		if (_hit.name == "GloassTopUp") {
			ZoomGlassTop();
		}

		else if (_hit.name == "GlassBottomUp") {
			ZoomGlassBottom();
		}
		else if (_hit.name == "ItemGlassTop") {
			ReturnVisualGlass();
		}
		else if (_hit.name == "ItemGlassBottom") {
			ReturnVisualGlass();
		}

		else if (_hit.name.Contains("ClockPinBtn")) {
			OperateClockPin(_hit);
		}
		else if (_hit.name == "ItemQuestItem")
		{
			// Touching the shown quest item ends the stage directly.
			StageClear();
		}

	}

	/////////////////////
	// グラスの拡大動画から戻る
	/////////////////////
	void ReturnVisualGlass()
	{
		// Closes the zoomed half without sound, then reopens the whole-glass view with sound, so
		// the return plays a single sound.
		BtnManager.GimmicItemClose(GameTextData.SoundSwitch.OFF);
		BtnManager.GimmicItemAction("st13itemGlass",GameTextData.SoundSwitch.ON);
	}

	//////////////
	// 時計の針を動かす
	/////////////////
	void OperateClockPin(Transform _hit)
	{
		AudioController.Play("入力ボタン_テンキー");
		// For example, ClockPinBtn2 gives index 2. A suffix that is not an integer makes int.Parse
		// throw.
		int num 	= int.Parse(_hit.name.Replace("ClockPinBtn",string.Empty));
		// The count wraps from 11 back to 0, so twelve taps bring a hand back to its start.
		tapcount[num] = tapcount[num] < 11 ? tapcount[num] + 1 : 0;
		// For example, three taps give the origin minus 90 degrees, and 12 steps of 30 cover the
		// full 360.
		float toAngle = -30 * tapcount[num] + originPinAngle[num];
		// The press effect is stored in the shared commonCorotine field, replacing whatever it
		// held before.
		commonCorotine = MyEffect.PushEffect(clockPinBtn[num],0.1f);
		StartCoroutine(commonCorotine);
		clockPin[num].SetEulerAngle_Z(toAngle);
		AnswerChecker();
	}

	//////////////////////
	// 針の値が正解の配列と同じか処理
	/////////////////////
	void AnswerChecker()
	{
		// The check runs after every tap and is order-sensitive: answer[i] is matched to hand i.
		if (answer.SequenceEqual(tapcount))
		{
			MatchAngle();
		}
	}

	//////////////////
	// 針の位置が正解
	/////////////////
	void MatchAngle()
	{
		AudioController.Play("正解音");
		// The buttons are disabled at 0.12 s and the item is granted at 0.3 s, so the pattern is
		// locked before the item window opens.
		Invoke("BtnInvail",0.12f);
		Invoke("GetQuestItem",0.3f);
	}

	/////////////////
	// クエストアイテム獲得
	/////////////////
	void GetQuestItem()
	{
		// debug
		Debug.Log("move now ======== GetQuestItem");

		ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);
		BtnManager.GimmicItemAction("st13questitem",GameTextData.SoundSwitch.ON);
		ItemManager.EnableItemBoxProtect();
		// The stage clears only after the player closes the quest item window.
		BtnManager.afterItemUpCloseAction = StageClear;
	}

	//////////////////////////
	// ステージの遊びが終わる独自の台詞
	//////////////////////////
	void SetLastSerif()
	{
		// loadingNo 1 selects the closing dialogue data instead of the opening set.
		loadingNo 			= 1;
		converSation 		= StageConversation;
		conversationCounter = LastSerif;
		converSation();
	}

	/////////////////
	// テンキーの球が無効
	/////////////////
	void BtnInvail()
	{

		for(int i = 0; i < clockPinBtn.Count; i++){
			// Turns off the collider of every hand button so the solved pattern cannot change.
			clockPinBtn[i].InVailCollider();
		}

	}

	/////////////////
	// 拡大したグラスの上半分拡大表示
	/////////////////
	void ZoomGlassTop()
	{
		// Unlike ReturnVisualGlass, the close here plays a sound.
		BtnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
		BtnManager.GimmicItemAction("st13itemGlassTop",GameTextData.SoundSwitch.ON);
	}

	/////////////////
	// 拡大したグラスの下半分拡大表示
	/////////////////
	void ZoomGlassBottom()
	{
		BtnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
		BtnManager.GimmicItemAction("st13itemGlassBottom",GameTextData.SoundSwitch.ON);
	}

	////////////////
	// イベントマークを付ける
	////////////////
	void ChangeEventMark()
	{
		// Swaps the first event mark for the second, then clears the hook so it runs only once
		// after the king's dialogue.
		eventMarkPar[0].Hide();
		eventMarkPar[1].Show();
		Character.afterHideSerifDelegate = null;
	}

	/////////////////
	// イベントマーク削除
	/////////////////
	void HideEventMark()
	{
		// Clears the item-close hook so that later item windows don't run this again.
		eventMarkPar[1].Hide();
		BtnManager.afterItemUpCloseAction = null;
	}

	//////////////////
	// 王様
	/////////////////
	protected override void KingSerif()
	{
		// Until the king's event has run, touching him starts that event; after it has run, his
		// base dialogue is used.
		if(isCacktailOn){
			base.KingSerif();	
		}else if(!isCacktailOn){
			// Loads dialogue set 1 for the king before starting the event conversation.
			SetLoadDataPlace(1,GameTextData.CharaName.王様);
			converSation 		= EventConversation;
			conversationCounter = GetCocktailSerifOnKing;
			converSation();
		}

	}

	//////////////////
	// マスター台詞
	//////////////////
	protected override void MasterSerif()
	{
		// if cocktail is on, and not get item
		if(!isGetCocktail && isCacktailOn)
		{
			// Uses dialogue set 1 for the master. This branch is reachable only after the king's
			// event sets isCacktailOn, and only until its own end sets isGetCocktail.
			SetLoadDataPlace(1,GameTextData.CharaName.酒場のマスター);
      		converSation 		= EventConversation;
        	conversationCounter = GetCocktailSerifOnMaster;
			converSation();
		}else{
			base.MasterSerif();
   		}
	}

	//////////////////////////
	// ステージの会話始まり用の台詞
	//////////////////////////
	void StartSerif()
	{
		// Each call moves one step. Step 0 opens the dialogue window and enables the advance
		// button, middle steps only count up, and reaching the set's length closes the window and
		// clears both delegates. For example, a length of 3 takes four calls: 0, 1, 2, then 3 ends
		// it.
		if(serifCount == 0 )
		{
			setModeForGimmic = GameManager.OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}
		else if(serifCount == GetSerifLength(loadingNo))
		{	
			setModeForGimmic = GameManager.OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			// Resetting serifCount to 0 prepares it for the next conversation, since every handler
			// here begins at step 0.
			serifCount 			= 0;
			converSation 		= null;
			conversationCounter = null;
			return;
		}
		serifCount++;
	}

	//////////////////////////
	// ステージの遊びが終わる独自の台詞
	//////////////////////////
	void LastSerif()
	{
		if(serifCount == 0 )
		{
			setModeForGimmic = GameManager.OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();

			// 話し終わったから報酬ゲット
			ItemManager.ItemGet(3,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st8itemLeaf",GameTextData.SoundSwitch.ON);
		}
		else if(serifCount == GetSerifLength(loadingNo))
		{	
			setModeForGimmic = GameManager.OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			ItemManager.EnableItemBoxProtect(); // アイテムボックスの発動無効
			serifCount 			= 0;
			converSation 		= null;
			conversationCounter = null;

			// アイテムを画面上？展開したあとキャラが閉じてから時計マップへ
			Character.afterHideSerifDelegate = StageClear;
			BtnManager.afterItemUpCloseAction = StageClear;
			return;
		}
		serifCount++;
	}

	//////////////////////////
 	// 会話終わって王様
	//////////////////////////
	void GetCocktailSerifOnKing()
	{
		if(serifCount == 0 )
		{
			setModeForGimmic = GameManager.OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}
		else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo))
		{
			setModeForGimmic = GameManager.OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount 			= 0;
			// Setting isCacktailOn unlocks the master's event and switches the king to his base
			// dialogue.
			isCacktailOn 		= true;
			converSation 		= null;
			conversationCounter = null;

			// イベントマークを変える
			Character.afterHideSerifDelegate = ChangeEventMark;
			return;
		}
		serifCount++;
	}

	//////////////////////////
 	// 会話終わって酒場のマスター
	//////////////////////////
	void GetCocktailSerifOnMaster()
	{
		if(serifCount == 0 )
		{
			setModeForGimmic = GameManager.OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}
		// アイテムゲット
		else if(serifCount == 1)
		{
			// Item 0 is granted on the second step, with ScreenUp.On, while the dialogue carries
			// on.
			ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.On);	
		}
		else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo))
		{
			setModeForGimmic = GameManager.OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount 			= 0;
			isGetCocktail 		= true;
			converSation 		= null;
			conversationCounter = null;

			// イベントマークを閉じる
			BtnManager.afterItemUpCloseAction = HideEventMark;
			return;
		}
		serifCount++;
	}


	///////////
	// 勇者の部屋の時計の台詞
	///////////
	protected override void HeroRoomClockSerif()
	{
		// The hero-room clock uses stage dialogue set 2.
		LoadSetStageCharaSerif(2);
	}

}
