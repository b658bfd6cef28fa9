/*
 * Runs the phone stage. Three presses on the phone-type buttons are recorded as zero-based indices
 * and compared with the serialized answer. A match loads the opened-box dialogue, makes the lid
 * touchable and disables the buttons; a mismatch runs the base failure coroutine and then clears
 * the input. The numbered phone keys only flash, each through a fixed remapping to a sprite slot.
 * Opening the box reveals the quest item, which grants item 1 and clears the stage at once. The
 * unknown man's event hands over the phone item on step 4.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// =========================================================================
// シーン15　電話機（ステージ17で開く宝箱）（ステージ19で開く宝箱）（ステージ21で開く宝箱）（ステージ22で開く宝箱）
// =========================================================================
public class Stage15 : GameManager
{

	////////////////////////////
	// private
	////////////////////////////
	[SerializeField]private GameObject onBoxTenkey;
    /// <summary>
    /// Hint shown on the box until the box is opened.
    /// </summary>
    [SerializeField]private SpriteRenderer onBoxHint;
	[SerializeField]private SpriteRenderer questItem;

	/// <summary>
	/// Counts presses in the current attempt, up to 2. The press made while it is 2, which is the
	/// third press, triggers the check.
	/// </summary>
	int tapcount;
	/// <summary>
	/// Expected zero-based button indices, in press order.
	/// </summary>
	[SerializeField] private int[] answer;

  	private bool isGetPhone;		// クオリティアイテムを取得したか？
	/// <summary>
	/// Indices pressed in the current attempt, cleared after a failed check.
	/// </summary>
	private List<int> playerAnswer = new List<int>();

	[SerializeField]private List<SpriteRenderer> eventMarkPar			= new List<SpriteRenderer>();
	/// <summary>
	/// When the box opens, index 0 takes a bg sprite and index 1 an up sprite. Index 1's collider
	/// is enabled on a match.
	/// </summary>
	[SerializeField]private List<tk2dSprite> heroRoomBox 				= new List<tk2dSprite>();
	[SerializeField]private List<tk2dSprite> phoneTypeBtn 				= new List<tk2dSprite>();
	/// <summary>
	/// Indexed by ReNumber's result minus 1, so it needs nine entries.
	/// </summary>
	[SerializeField]private List<tk2dSprite> phoneKey 					= new List<tk2dSprite>();

	////////////////////////////
	// メソッド
	////////////////////////////
	// 遊びシーンの初期化処置
	protected override void StagePerStart()
	{
		///////////////////////////////////////////
		// このステージで会話が始まった時のデフォルトの台詞データを設定
		///////////////////////////////////////////
		loadingNo			= 0;
		converSation		= StageConversation;
    	conversationCounter = StartSerif;
		StartCoroutine("LateSetSerif");
	}

	//////////////////////
	// 会話始まり
	//////////////////////
	IEnumerator LateSetSerif()
	{
		yield return new WaitForSeconds(0.2f);
		if(converSation != null)
		{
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

      	// The two button families are matched with Contains, so their trailing digits carry the
      	// index.
      	if (_hit.name.Contains("PhoneTypeBtn")) {
			OperatePhoneTypeTenkey(_hit);
      	}
      	else if (_hit.name.Contains("PhoneKey")) {
			OperatePhoneKey(_hit);
      	}
      	else if (_hit.name == "HeroRoomBox") {
			OpenHeroRoomBox();
      	}
	  	else if(_hit.name == "st15questitemssitem"){
		  	ZoomQuestItem();
	  	}
	  	else if ( _hit.name == "ItemQuestItem" ) {
			GetQuestItem();
      	}

	}

	////////////////
	// 宝箱のふたを開ける
	///////////////
	void OpenHeroRoomBox()
	{
		// Swaps both box sprites, hides the hint and reveals the quest item.
		heroRoomBox[0].SetSprite("bg_宝箱_1");
		heroRoomBox[1].SetSprite("up_宝箱_2");
		onBoxHint.SetActive(false);
		questItem.SetActive(true);
	}

	///////////////
	// クエストアイテムを拡大で見る
	///////////////
	void ZoomQuestItem()
	{
		BtnManager.GimmicItemAction("st15questitem",GameTextData.SoundSwitch.ON);
	}

	//////////////
	// テンキーのボタンがひかる
	/////////////////
	void OperatePhoneKey(Transform _hit)
  	{
		AudioController.Play("入力ボタン_テンキー");
		// For example, PhoneKey5 maps through ReNumber to 1, so phoneKey[0] flashes.
		int num 	= int.Parse(_hit.name.Replace("PhoneKey",string.Empty));
		num = ReNumber(num) - 1;
		// The flash is visual only; phone keys never add to playerAnswer.
		commonCorotine = MyEffect.PushChangeEffect(phoneKey[num],"up_st_15_ボタン_光る","up_st_15_ボタン_通常" ,0.1f);
		StartCoroutine(commonCorotine);
	}

	/////////////
	// テンキーの番号を決められた順番で変更
	////////////
	int ReNumber(int _no)
	{
		// Maps each key number from 1 to 9 to a different slot from 1 to 9. Any other number falls
		// through to 1.
		if(_no == 5)
		{
			return 1;
		}
		else if( _no == 9)
		{
			return 2;
		}
		else if( _no == 7)
		{
			return 3;
		}
		else if( _no == 6)
		{
			return 4;
		}
		else if( _no == 2)
		{
			return 5;	
		}
		else if( _no == 1)
		{
			return 6;
		}
		else if( _no == 8)
		{
			return 7;
		}
		else if( _no == 3)
		{
			return 8;
		}
		else if( _no == 4)
		{
			return 9;
		}

		return 1;
	}

	/////////////////
	// テンキーの電話ボタンが光る
	////////////////
	void OperatePhoneTypeTenkey(Transform _hit)
  {
		AudioController.Play("入力ボタン_テンキー");
		// For example, PhoneTypeBtn3 gives index 2. That index is both the flashed sprite and the
		// recorded answer.
		int num 	= int.Parse(_hit.name.Replace("PhoneTypeBtn",string.Empty)) - 1;
		commonCorotine = MyEffect.PushChangeEffect(phoneTypeBtn[num],"up_st_15_ボタン_光る","up_st_15_ボタン_通常" ,0.1f);
		StartCoroutine(commonCorotine);

		playerAnswer.Add(num);

		// プレイヤーの回数が3回以上で突破？
		if(tapcount == 2)
		{
			AnswerChecker();
		}else
		{
			tapcount++;
		}
	}

	//////////////////////
	// テンキーの値が正解の配列と同じか処理
	/////////////////////
	void AnswerChecker()
	{
		// The answer is compared with a List, so both its length and its order must match.
		if (answer.SequenceEqual(playerAnswer))
		{
			MatchPattern();
		}
		else
		{
			// テンキーの数字を光らせて戻す
			StartCoroutine("UnMatcTenkey") ;
		}
	}


	//////////////////
	// テンキーの値が正解と同じ
	/////////////////
	void MatchPattern()
	{
		MatchTenkey();
		LoadSetCommonCharaSerif((int)Stage_15_Common.宝箱が空いたー);
		// The box lid becomes touchable and onBoxTenkey's collider is turned off, then the type
		// buttons are disabled 0.12 s later.
		heroRoomBox[1].VailCollider();
		onBoxTenkey.InVailCollider();
		Invoke("TenkeyInvail",0.12f);
	}

	protected override IEnumerator UnMatcTenkey()
	{
		// Runs the base failure effect to completion before clearing, so the input resets only
		// after the effect finishes.
		commonCorotine = base.UnMatcTenkey();
		yield return StartCoroutine(commonCorotine);
		playerAnswer.Clear();
		tapcount = 0;
	}

	/////////////////
	// テンキーの球が無効
	/////////////////
	void TenkeyInvail()
	{
		for(int i = 0; i < phoneTypeBtn.Count; i++){
			phoneTypeBtn[i].InVailCollider();
		}

	}

	//////////////////
	// クエストアイテム獲得
	//////////////////
	void GetQuestItem()
	{
		ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);
		// Unlike the quest item handlers of the other stages, this clears the stage at once
		// instead of waiting for an item window.
		StageClear();
	}


	//////////////////////////
	// ステージの遊びが終わる独自の台詞
	//////////////////////////
	void SetLastSerif()
	{
		// loadingNo 1 selects the closing dialogue data.
		loadingNo 		 = 1;
		converSation 		= StageConversation;
    	conversationCounter = LastSerif;
		converSation();
	}

	////////////////
	// イベントマークを付ける
	////////////////
	void ChangeEventMark()
	{
		eventMarkPar[0].Hide();
		eventMarkPar[1].Show();
		Character.afterHideSerifDelegate = null;
	}

	/////////////////
	// イベントマーク削除
	/////////////////
	void HideEventMark()
	{
		eventMarkPar[0].Hide();
		BtnManager.afterItemUpCloseAction = null;
	}

	//////////////////
	// 謎の男
	/////////////////
	protected override void UnknownSerif()
	{
		if(isGetPhone){
			// Once the phone has been given, the base dialogue runs with loadingNo set to 0.
			loadingNo = 0;
			base.UnknownSerif();
		}else if(!isGetPhone){
			// Before the phone is given, the event uses dialogue set 0 for the unknown man.
			SetLoadDataPlace(0,GameTextData.CharaName.謎の男);
			converSation 		= EventConversation;
			conversationCounter = GetPhoneOnUnknown;
			converSation();
		}
	}

	//////////////////////////
	// ステージの会話始まり用の台詞
	//////////////////////////
	void StartSerif()
	{
		// Step 0 opens the window, reaching the set length closes it and clears both delegates,
		// and any other step counts up.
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
			setModeForGimmic =  GameManager.OnUpSerif.OFF;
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
 	// 会話終わるイベントの台詞
	//////////////////////////
	void GetPhoneOnUnknown()
	{
		if(serifCount == 0 )
		{
			setModeForGimmic =  GameManager.OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}
		else if(serifCount == 4)
		{
			// Step 4 grants item 0 and opens the phone view. The event's set must be longer than
			// four lines for its closing step to come after this one.
			ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st15itemPhone",GameTextData.SoundSwitch.ON);
		}
		else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo))
		{
			setModeForGimmic =  GameManager.OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount 			= 0;
			// Once this is set, talks with the unknown man use his base dialogue.
			isGetPhone 			= true;
			converSation 		= null;
			conversationCounter = null;

			// アイテムウィンドウが閉じたらイベントマークを消す
			BtnManager.afterItemUpCloseAction = HideEventMark;
			return;
		}
		serifCount++;
	}

	///////////
	// 勇者の部屋の宝箱の台詞
	///////////
	protected override void St15HeroRoomBoxSerif()
	{
		// 宝箱が開いたらアクション変更
		if(isTenkeyMatch)
		{
			// isTenkeyMatch comes from the base class and selects the opened-box line after a
			// match.
			LoadSetCommonCharaSerif((int)Stage_15_Common.宝箱が空いたー);
		}else{
			LoadSetCommonCharaSerif((int)Stage_15_Common.箱の錠前出現);
		}
	}

}
