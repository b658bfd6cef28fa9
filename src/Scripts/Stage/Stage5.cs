/*
 * Runs stage 5: an opening conversation, a chain of villager and father events, a word pad whose
 * keys each cycle through nine characters toward a preset answer, and a jewel whose pickup
 * releases another character and clears this stage. Flags keep the story in order: villager A's
 * event sets isEndGetInfoEvent, then the father runs FailGetMateria, villager B runs RetryAgain,
 * and the father sets the question, and only then does the pad appear. Each event callback shares
 * the inherited serifCount and ends when the count reaches the loaded conversation length.
 */
using UnityEngine;
using System.Collections;

using System.Linq;

/// <summary>
/// ステージ5の管轄
/// </summary>
public class Stage5 : GameManager {
	[SerializeField]
	private SpriteRenderer getMaterial;		//入手素材

	[SerializeField]
	private SpriteRenderer[] patternBtn;	//正解テンキー

	[SerializeField]
	private System.Collections.Generic.List<SpriteRenderer> eventMarkPar  = new System.Collections.Generic.List<SpriteRenderer>();

	[SerializeField]
	private System.Collections.Generic.List<SpriteRenderer> darty = new System.Collections.Generic.List<SpriteRenderer>();

	//言葉のテンキー用データ
	private string[] wordData = new string[]{ "ト", "ウ", "キ", "シ", "カ", "ホ", "ケ", "ク" ,"ユ" };

	[SerializeField]
	private int[] answer;		//回答パターン

	private bool isMatchWordTenkey;	//文字のテンキーが合ってたか
	private bool isEndGetInfoEvent;	//父親から素材の情報を貰うイベントを終えたか
	private bool isEndFailGetMateria;	//父親から素材を入手できない情報を得たか
	private bool isEndRetryAgain;		//父親からリトライを教わったか

	private bool isEndGiveQuestionEvent;	//父親から問題を出されたか

	protected override void StagePerStart()
	{
		converSation = SetStartSerif;
		StartCoroutine ("LateSetSerif");
	}

	private IEnumerator LateSetSerif()
	{
		yield return new WaitForSeconds (0.2f);

		if (converSation != null)
		{
			converSation ();
		}
	}
	/// <summary>
	/// テストステージ移動用
	/// </summary>
	private void TestMove()
	{
		StageClear();
	}

	/// <summary>
	/// オブジェクトタッチ時の処理
	/// </summary>
	protected override void TouchAction( Transform _hit ) 
	{
		if (_hit.name.Contains ("WordBtn"))
		{
			OperateWordsTenkey (_hit);
		}
		else if (_hit.name == ("ItemJewel"))
		{
			GetJewel ();
		}
	}

	private void OperateWordsTenkey(Transform _hit)
	{
		AudioController.Play ("入力ボタン_テンキー");
		// A name such as WordBtn2 gives key 2, and that same index selects the key's push effect,
		// counter and top sprite.
		int btnNo = int.Parse(_hit.name.Replace("WordBtn",string.Empty));			//送られたテンキーの番号をパース
		commonCorotine = MyEffect.PushEffect (tenkeyUpBtn[btnNo], 0.1f);		//テンキー演出

		StartCoroutine (commonCorotine);
		// Each press steps the key's index and wraps after the last character: with 9 entries, 7
		// becomes 8 and 8 becomes 0.
		tapTenkeyCount[btnNo] = tapTenkeyCount[btnNo] < wordData.Length-1 ? tapTenkeyCount[btnNo]+1 : 0 ;	//文字

		//テンキーの上部分をヴぇ変える処理
		string spriteName = PublicMethod.StringBuild("入力カタカナの", wordData[tapTenkeyCount[btnNo]]);
		tenkeyNumber [btnNo].SetSprite (spriteName) ;	//スプライトを貼り替える

		// The answer is checked after every press, so the pad matches as soon as every key shows
		// its target character.
		AnswerChecker();
	}

	private void AnswerChecker()
	{
		if (answer.SequenceEqual(tapTenkeyCount))
		{
			MatchWord();
		}
	}

	private void MatchWord()
	{
		AudioController.Play ("正解音");
		Character.SetText ("おみごとです。");

		isMatchWordTenkey = true;
		// The pad is disabled after 0.12 seconds, and the flag makes FatherSerif show the jewel
		// from then on.
		Invoke("TenkeyInVail", 0.12f);		//テンキーを使えなくする
	}

	private void GetJewel()
	{	
		// Releases 魔法使い through SetMemoryRelease before giving item 0 and clearing the stage.
		ActionSelect.SetMemoryRelease (ActionSelect.CharacterName.魔法使い);			//ステージをプレイ可能に
		ItemManager.ItemGet (0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
		StageClear ();
	}

	protected override void FatherSerif()
	{
		// The branches are checked from the furthest step back: the jewel after the match, the pad
		// after the question, the question after the retry talk, a fixed line while waiting on
		// villager B, the failure event after villager A's info, and otherwise the base line.
		if (isMatchWordTenkey)
		{
			BtnManager.GimmicItemAction("st5itemjewel", GameTextData.SoundSwitch.ON);
			return;
		}
		else if (isEndGiveQuestionEvent && !isMatchWordTenkey)
		{
			BtnManager.GimmicAction("UpWordTenkey", GameTextData.SoundSwitch.ON);
			WordTenkeySerif ();
			return;
		}
		else if (isEndRetryAgain && !isEndGiveQuestionEvent)
		{
			// Event talks first choose their data with SetLoadDataPlace, then pass the text source
			// and the callback to SetConversaion.
			SetLoadDataPlace (3, GameTextData.CharaName.神父);
			SetConversaion (EventConversation, EventQuestionfromFather);
		}
		else if (isEndFailGetMateria && !isEndRetryAgain)
		{
			SendCharacterInfo (GameTextData.CharaName.神父, GameTextData.CharaFaceType.通常);
			Character.EnableUpSerif (string.Empty);
			// While villager B's retry talk is still pending, the father repeats serif 6 without
			// starting an event.
			Character.SetText (LoadCharacterSerif(GameTextData.CharaName.神父, 6));
		}
		//終盤差し掛かるタイミング
		else if (!isEndFailGetMateria && isEndGetInfoEvent)
		{
			SetLoadDataPlace (1, GameTextData.CharaName.神父);
			SetConversaion (EventConversation, FailGetMateria);
		}
		//1つ目の父親会話イベント
		else if (!isEndGetInfoEvent)
		{
			base.FatherSerif();
		}
		return;
	}

	protected override void VillagerASerif()
	{
		// Villager A starts the chain with event 5 and falls back to the base line once it has
		// been heard.
		if (isEndGetInfoEvent)
		{
			base.VillagerASerif ();
		}
		else
		{
			SetLoadDataPlace (5, GameTextData.CharaName.村人A);
			SetConversaion (EventConversation, GetInfoEvent);
		}
	}

	protected override void VillagerBSerif()
	{
		// Villager B offers the retry event only between the father's failure event and the end of
		// the retry talk.
		if (!isEndRetryAgain && isEndFailGetMateria )
		{
			SetLoadDataPlace (3, GameTextData.CharaName.村人B);
			SetConversaion (EventConversation, RetryAgain);
		}
		else
		{
			base.VillagerBSerif ();
		}
	}

	/// <summary>
	/// ステージの会話を設定
	/// </summary>
	protected override void SetStartSerif()
	{
		// Each call shows the current line before the end check and then advances; the call where
		// serifCount equals the length resets the count and clears the delegate.
		string serif = LoadStageConversation (0, serifCount);
		GameTextData.CharaName loadCharaName = LoadStageConversationChara (0, serifCount);
		GameTextData.CharaFaceType loadFace = LoadStageFace (0, serifCount);

		SendCharacterInfo (loadCharaName, loadFace);		//立ち絵
		Character.SetText (serif);							//テキスト

		//初回時
		if (serifCount == 0)
		{
			setModeForGimmic = OnUpSerif.OFF;	//他テキスト描写を制御
			Character.EnableUpSerif (string.Empty);			//アップ描写を非表示
			Character.EnabledAdbanceBtn ();					//ブランチが来るまで描写中ボタンを解除
		}
		//終了
		else if (serifCount == GetSerifLength (0))
		{
			setModeForGimmic = OnUpSerif.On;	//他テキスト描写を許可
			Character.DisabledAdbanceBtn ();					//描写中ボタンを有効化
			serifCount = 0;										//カウントをリセット
			converSation = null;
			return;
		}

		serifCount += 1;
	}

	private void GetInfoEvent()
	{
		//初回
		if (serifCount == 0)
		{
			setModeForGimmic = OnUpSerif.OFF;	//他テキスト描写を制御
			Character.EnableUpSerif (string.Empty);			//アップ描写を非表示
			Character.EnabledAdbanceBtn ();					//ブランチが来るまで描写中ボタンを解除
		}
		//終了
		else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
		{
			setModeForGimmic = OnUpSerif.On;	//他テキスト描写を許可
			Character.DisabledAdbanceBtn ();				//描写中ボタンを有効化
			ResetConversation ();
			isEndGetInfoEvent = true;
			// Finishing the info event moves the event mark from the first marker to the father's.
			eventMarkPar [0].Hide ();		//イベント発見骨を隠す
			eventMarkPar [1].Show();		//父親のマークを表示
			return;
		}

		serifCount += 1;

	}

	private void FailGetMateria()
	{
		//初回
		if (serifCount == 0)
		{
			setModeForGimmic = OnUpSerif.OFF;	//他テキスト描写を制御
			Character.EnableUpSerif (string.Empty);			//アップ描写を非表示
			Character.EnabledAdbanceBtn ();					//ブランチが来るまで描写中ボタンを解除
		}
		//終了
		else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
		{
			setModeForGimmic = OnUpSerif.On;	//他テキスト描写を許可
			Character.DisabledAdbanceBtn ();				//描写中ボタンを有効化
			ResetConversation();
			isEndFailGetMateria = true;
			// The mark moves from the father to the woman, and RetryAgain later moves it back to
			// the father for the question.
			eventMarkPar [1].Hide();		//父親のマークを隠す
			eventMarkPar [2].Show();		//女性のマークを表示
			return;
		}

		serifCount += 1;
	}

	private void RetryAgain()
	{
		//初回
		if (serifCount == 0)
		{
			setModeForGimmic = OnUpSerif.OFF;	//他テキスト描写を制御
			Character.EnableUpSerif (string.Empty);			//アップ描写を非表示
			Character.EnabledAdbanceBtn ();					//ブランチが来るまで描写中ボタンを解除
		}
		//終了
		else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
		{
			setModeForGimmic = OnUpSerif.On;	//他テキスト描写を許可
			Character.DisabledAdbanceBtn ();				//描写中ボタンを有効化
			ResetConversation();
			isEndRetryAgain = true;
			eventMarkPar [2].Hide ();		//女性のマークを隠し
			eventMarkPar [1].Show ();		//父親のマークを表示
			return;
		}
		serifCount += 1;
	}

	private void EventQuestionfromFather()
	{
		if (serifCount == 0)
		{
			setModeForGimmic = OnUpSerif.OFF;	//他テキスト描写を制御
			Character.EnableUpSerif (string.Empty);			//アップ描写を非表示
			Character.EnabledAdbanceBtn ();					//ブランチが来るまで描写中ボタンを解除
		}
		else if (serifCount == GetCharaSeirfLength(loadingCharaInfo, loadingNo))
		{
			setModeForGimmic = OnUpSerif.On;	//他テキスト描写を許可
			Character.DisabledAdbanceBtn ();				//描写中ボタンを有効化
			ResetConversation();
			// The pad opens as soon as the question ends, and later touches on the father reopen
			// it through FatherSerif until it matches.
			BtnManager.GimmicAction("UpWordTenkey", GameTextData.SoundSwitch.ON);
			isEndGiveQuestionEvent = true;
			return;
		}

		serifCount += 1;

	}

	protected override void WordTenkeySerif()
	{
		SendCharacterInfo (GameTextData.CharaName.神父, GameTextData.CharaFaceType.通常);
		string serif = LoadCharacterSerif (GameTextData.CharaName.神父, 5);
		Character.SetText (serif);
	}

	protected override void St5JewelSerif()
	{
		SendCharacterInfo (GameTextData.CharaName.神父, GameTextData.CharaFaceType.通常);
		string serif = LoadCharacterSerif (GameTextData.CharaName.神父, 4);
		Character.SetText (serif);
	}

	protected override void GoToBar()
	{
		Character.EnableUpSerif (string.Empty);
		LoadSetCommonCharaSerif(CommonCharaSerifPack.GoTo_NoBusiness) ;
	}
	protected override void GoToCathle()
	{
		GoToBar ();
	}
	protected override void GoToToolShop()
	{
		GoToBar ();
	}

}
