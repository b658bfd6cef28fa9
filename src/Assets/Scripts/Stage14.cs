/*
 * Runs the wooden box stage. Four letter buttons each cycle a plate through nine letters. When the
 * letter indices equal the serialized answer, the buttons lock and the box becomes touchable, and
 * opening it reveals the quest item, which ends the stage once its window closes. The king's event
 * hands over a protected cheese on its second step. If the hero is the selected actor, touching
 * the cheese turns it into a viewable cheese whose back, left and right sides are swapped through
 * item states. Dialogue uses the same serifCount stepping as the other stages, driven by the
 * inherited converSation delegates.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

// =========================================================================
// シーン14　木箱（ステージ17で開く宝箱）
// =========================================================================
public class Stage14 : GameManager
{

	////////////////////////////
	// private
	////////////////////////////
	[SerializeField]private SpriteRenderer questItem;
	/// <summary>
	/// Target letter index for each plate, matched in order against tapcount. It needs four
	/// entries, each from 0 to 8.
	/// </summary>
	[SerializeField] private int[] answer;

	/// <summary>
	/// Set when the king's cheese event ends; from then on the king uses his base dialogue.
	/// </summary>
	private bool isGetCheese;

	// alphabet
	private string[] wordList	= {	"A","B","C","F","I","O","Q","W","X"};

	[SerializeField]private List<SpriteRenderer> eventMarkPar= new List<SpriteRenderer>();
	[SerializeField]private List<tk2dSprite> woodBox = new List<tk2dSprite>();
	[SerializeField]private List<SpriteRenderer> wordBtns = new List<SpriteRenderer>();
	[SerializeField] private List<tk2dSprite> wordPlate 	= new List<tk2dSprite>();


	/// <summary>
	/// Current letter index for each plate. It starts at 0, which is A, and wraps after 8.
	/// </summary>
	int[] tapcount 			= new int[4];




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
		converSation	= StageConversation;
		conversationCounter = StartSerif;
		// Delays the opening dialogue by 0.2 seconds through LateSetSerif.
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
		// Touches are routed by object name. The cheese views, letter buttons, box, quest item
		// zoom and quest item each have their own handler.
		if (_hit.name == "ItemProtectCheese") {
			ReleaseCheese();
		}
		else if (_hit.name == "ShowBackFromLeft") {
			ReturnBackFromLeft();
		}
		else if (_hit.name == "ShowBackFromRight") {
			ReturnBackFromRight();
		}
		else if (_hit.name == "ShowRight") {
			ShowCheeseRight();
		}
		else if (_hit.name == "ShowLeft") {
			ShowCheeseLeft();
		}

		///////////////////////
		else if (_hit.name.Contains("WordBtn")) {
			// Any name containing WordBtn is a letter button, and its trailing digits give the
			// plate index.
			OperateAlphabetTenkey(_hit);
		}
		else if(_hit.name == "WoodBox"){
			OpenWoodBox();
		}
		else if(_hit.name == "st14questitemssitem"){
			ZoomQuestItem();
		}
		else if (_hit.name == "ItemQuestItem")
		{
			GetQuestItem();
		}

	}

	////////////////
	// チーズひっくり返し選択
	/////////////
	void ReleaseCheese()
	{
		// Acts only when the hero is the selected actor; otherwise the touch does nothing.
		if(ActionSelect.IsSelectHero())
		{
			AudioController.Play("勇者_使用");
			Character.ShowAllChar();
			// The protected cheese item is replaced by the back view, which the left and right
			// handlers then swap to and from.
			ItemManager.ChangeItemState("st14itemprotectcheese","st14itemcheese_B");
			BtnManager.GimmicItemAction("st14itemcheese_B",GameTextData.SoundSwitch.ON);
		}
	}

	////////////////
	// 左側にチーズのイラストを出す
	/////////////////
	void ShowCheeseLeft()
	{
		Character.ShowAllChar();
		// Each view change first renames the held item state and then opens the matching view, so
		// the state and the shown picture stay paired.
		ItemManager.ChangeItemState("st14itemcheese_B","st14itemcheese_L");
		BtnManager.GimmicItemAction("st14itemcheese_L",GameTextData.SoundSwitch.ON);

	}

	////////////////
	// 右側にチーズのイラストを出す
	/////////////////
	void ShowCheeseRight()
	{
		Character.ShowAllChar();
		ItemManager.ChangeItemState("st14itemcheese_B","st14itemcheese_R");
		BtnManager.GimmicItemAction("st14itemcheese_R",GameTextData.SoundSwitch.ON);
	}

	//////////////
	//　左側の表から裏返しに戻る
	/////////////////
	void ReturnBackFromLeft()
	{
		Character.ShowAllChar();
		ItemManager.ChangeItemState("st14itemcheese_L","st14itemcheese_B");
		BtnManager.GimmicItemAction("st14itemcheese_B",GameTextData.SoundSwitch.ON);
	}

	//////////////
	//　右側の表から裏返しに戻る
	/////////////////
	void ReturnBackFromRight()
	{
		Character.ShowAllChar();
		ItemManager.ChangeItemState("st14itemcheese_R","st14itemcheese_B");
		BtnManager.GimmicItemAction("st14itemcheese_B",GameTextData.SoundSwitch.ON);
	}

	////////////////
	// 木箱のふたを開ける
	///////////////
	void OpenWoodBox()
	{
		// The box is touchable only after the correct letters are entered, because MatchAlphabet
		// enables its collider.
		woodBox[0].SetSprite("up_木箱_2");
		// Shows the quest item inside the opened box so that it can be touched.
		questItem.SetActive(true);
	}

	///////////////
	// クエストアイテムを拡大で見る
	///////////////
	void ZoomQuestItem()
	{
		BtnManager.GimmicItemAction("st14questitem",GameTextData.SoundSwitch.ON);
	}

	//////////////
	// アルファベットを変更させる
	/////////////////
	void OperateAlphabetTenkey(Transform _hit)
	{
		AudioController.Play("入力ボタン_テンキー");
		// For example, WordBtn3 gives plate index 3. A suffix that is not an integer makes
		// int.Parse throw.
		int no 	= int.Parse(_hit.name.Replace("WordBtn",string.Empty));
		// With nine letters the index cycles from 0 to 8, then goes back to 0.
		tapcount[no] = tapcount[no] < wordList.Length - 1 ? tapcount[no] + 1 : 0;
		// For example, index 3 appends F to the prefix to form the sprite name.
		string str	= "入力アルファベットの" + wordList[tapcount[no]];
		wordPlate[no].SetSprite(str);
		AnswerChecker();
	}

	//////////////////////
	// テンキーの値が正解の配列と同じか処理
	/////////////////////
	void AnswerChecker()
	{
		// Checked after every tap; plate i must equal answer[i].
		if (answer.SequenceEqual(tapcount))
		{
			MatchAlphabet();
		}
	}


	//////////////////
	// テンキーの値が正解と同じ
	/////////////////
	void MatchAlphabet()
	{
		// After the base MatchTenkey, the box collider is enabled and the common dialogue for the
		// opened lock is loaded.
		MatchTenkey();
		woodBox[0].VailCollider();
		LoadSetCommonCharaSerif((int)Stage_13_22_Common.箱の錠前開いた);
		// The letter buttons are disabled shortly afterwards so the solved word stays fixed.
		Invoke("TenkeyInvail",0.12f);
	}

	/////////////////
	// テンキーの球が無効
	/////////////////
	void TenkeyInvail()
	{
		for(int i = 0; i < wordBtns.Count; i++){
			wordBtns[i].InVailCollider();
		}

	}

	/////////////////
	// クエストアイテム獲得
	/////////////////
	void GetQuestItem()
	{
		// debug
		Debug.Log("move now ======== GetQuestItem");

		ItemManager.ItemGet(1,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);
		BtnManager.GimmicItemAction("st14questitem",GameTextData.SoundSwitch.ON);
		ItemManager.EnableItemBoxProtect();
		// The stage clears after the quest item window is closed.
		BtnManager.afterItemUpCloseAction = StageClear;
	}


	//////////////////////////
	// ステージの遊びが終わる独自の台詞
	//////////////////////////
	void SetLastSerif()
	{
		loadingNo 			= 1;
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
		// This hides the first mark, then clears the item-close hook so it runs once.
		eventMarkPar[0].Hide();
		BtnManager.afterItemUpCloseAction = null;
	}

	//////////////////
	// 王様
	/////////////////
	protected override void KingSerif()
	{
		// Before the cheese has been handed over, touching the king runs the cheese event with
		// dialogue set 2.
		if(isGetCheese){
			base.KingSerif();	
		}else if(!isGetCheese){
			SetLoadDataPlace(2,GameTextData.CharaName.王様);
			converSation 		= EventConversation;
			conversationCounter = GetCheeseSerifOnKing;
			converSation();
		}
	}

	//////////////////////////
	// ステージの会話始まり用の台詞
	//////////////////////////
	void StartSerif()
	{
		// Step 0 opens the window, reaching the set length closes it and clears the delegates, and
		// any other step counts up. For example, a length of 2 ends on the third call.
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
 	// 会話終わるイベント王様
	//////////////////////////
	void GetCheeseSerifOnKing()
	{
		if(serifCount == 0 )
		{
			setModeForGimmic = GameManager.OnUpSerif.OFF;
			Character.EnableUpSerif(string.Empty);
			Character.EnabledAdbanceBtn();
		}
		else if(serifCount == 1)
		{
			// Step 1 grants item 0 and opens the protected-cheese view while the dialogue carries
			// on.
			ItemManager.ItemGet(0,GameTextData.SoundSwitch.ON,ItemManager.ScreenUp.OFF);
			BtnManager.GimmicItemAction("st14itemprotectcheese",GameTextData.SoundSwitch.ON);
		}
		else if(serifCount == GetCharaSeirfLength(loadingCharaInfo,loadingNo))
		{
			setModeForGimmic = GameManager.OnUpSerif.On;
			Character.DisabledAdbanceBtn();
			serifCount 			= 0;
			// Marks the cheese as given so that later touches on the king use his base dialogue.
			isGetCheese 		= true;
			converSation 		= null;
			conversationCounter = null;

			// The event mark is removed after the cheese window closes.
			BtnManager.afterItemUpCloseAction = HideEventMark;
			return;
		}
		serifCount++;
	}

	///////////
	// 酒場の掲示板の台詞
	///////////
	protected override void BarNoticeBoardSerif()
	{
		// The notice board uses stage dialogue set 5.
		LoadSetStageCharaSerif(5);
	}

	///////////
	// 酒場の木箱の台詞
	///////////
	protected override void BarWoodBoxSerif()
	{
		// 宝箱が開いたらアクション変更
		if(isTenkeyMatch)
		{
			// isTenkeyMatch comes from the base class. Once it is set, the opened-lock line is
			// used; otherwise the lock-appeared line is used.
			LoadSetCommonCharaSerif((int)Stage_13_22_Common.箱の錠前開いた);
		}else{
			LoadSetCommonCharaSerif((int)Stage_13_22_Common.箱の錠前出現);
		}
	}

}
