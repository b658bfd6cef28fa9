/*
 * Runs stage 4: an opening conversation, a villager who hands over a cloth, a dirty desk the cloth
 * cleans, a five-press pattern pad that unlocks a drawer, a father event, and a pegasus item whose
 * pickup clears the stage. TouchAction routes touches by object name, and the talk overrides
 * choose their lines from flags that are set as each step finishes. The conversation callbacks
 * share the inherited serifCount and are called once per advance: zero locks the controls,
 * reaching the length restores them and ends the talk, and any other value steps forward.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Stage4 : GameManager {
	[SerializeField]
	private SpriteRenderer getMaterial;		//入手素材

	[SerializeField]
	private SpriteRenderer[] patternBtn;	//正解テンキー

	[SerializeField]
	private System.Collections.Generic.List<SpriteRenderer> eventMarkPar  = new System.Collections.Generic.List<SpriteRenderer>();

	[SerializeField]
	private System.Collections.Generic.List<SpriteRenderer> darty = new System.Collections.Generic.List<SpriteRenderer>();

	[SerializeField]
	private System.Collections.Generic.List<int> playerAnsewr = new System.Collections.Generic.List<int>();	//回答入力した回数

	/// <summary>
	/// Counts presses before the check: presses 1 to 4 raise it from 0 to 4, and the fifth press
	/// sees 4 and runs AnswerChecker with five entries recorded.
	/// </summary>
	private int inputCount;		//パターン入力回数

	[SerializeField]
	private int[] answerPattern;		//回答パターン

	private bool isMatchPattern;	//パターンが合ってるか
	private bool isClearnDesk;		//机を拭いたか
	private bool isGetCloth;		//布巾を取得したか
	private bool isEndFatherEvent;	//父と話せるようになったか

	/// <summary>
	/// 各メソッドの初期設定
	/// </summary>
	protected override void StagePerStart()
	{
		StartCoroutine("LateSetSerif");
	}

	private IEnumerator LateSetSerif()
	{
		yield return new WaitForSeconds (0.2f);
		SetConversaion (StageConversation, SetStartSerif);
	}

	/// <summary>
	/// テストステージ移動用
	/// </summary>
	private void TestMove()
	{
		StageClear ();
	}

	/// <summary>
	/// オブジェクトタッチ時の処理
	/// </summary>
	protected override void TouchAction( Transform _hit ) 
	{
		if (_hit.name == ("Darty"))
		{
			ClearnDesk ();
		}
		else if (_hit.name.Contains ("PatternBtn"))
		{
			OperatPatternBtn (_hit);
		}
		else if (_hit.name == ("ZoomPegasusssitem"))
		{
			ZoomPegasus();
		}
		else if (_hit.name == ("ItemPegasus"))
		{
			GetPegasus();
		}
	}

	private void OperatPatternBtn(Transform _hit)
	{
		AudioController.Play ("入力ボタン_テンキー");
		// A name such as PatternBtn3 yields 3, the index into patternBtn; a non-numeric suffix
		// makes int.Parse throw.
		int btnNo = int.Parse (_hit.name.Replace ("PatternBtn", string.Empty));			//送られたテンキーの番号をパース
		commonCorotine = MyEffect.PushEffect (patternBtn [btnNo], 0.1f);		//テンキー演出

		StartCoroutine (commonCorotine);

		playerAnsewr.Add (btnNo);	//お前はどの番号を押したんだ？

		//入力回数が4回(0からスタートだから4になる）
		if (inputCount == 4)
		{
			AnswerChecker ();
		}
		else
		{
			inputCount += 1;
		}
	}

	private void AnswerChecker()
	{
		// SequenceEqual also compares length, so answerPattern must hold exactly the five pressed
		// indices in order.
		if (answerPattern.SequenceEqual(playerAnsewr))
		{
			Invoke ("MatchPattern", 0.15f);
		}
		else
		{
			StartCoroutine ("UnMatcTenkey");
		}
	}

	private void MatchPattern()
	{
		AudioController.Play ("正解音");
		for (int i = 0; i < patternBtn.Length; i++)
		{
			patternBtn [i].InVailCollider ();
		}
		LoadSetStageCharaSerif (5);
		closeHeroDrawer [0].VailCollider ();
		isMatchPattern = true;
	}

	protected override IEnumerator UnMatcTenkey()
	{
		commonCorotine = base.UnMatcTenkey();
		// The base failure routine runs to completion before the press count and recorded inputs
		// are cleared for a fresh attempt.
		yield return StartCoroutine (commonCorotine);

		inputCount = 0;
		playerAnsewr.Clear ();
	}

	//机を磨く
	private void ClearnDesk()
	{
		if (ItemManager.UseItemCheck ("st4item_Cloth"))
		{
			ItemManager.UseItemViewDisable ("st4item_Cloth");

			StartCoroutine ("FadeOutDarty");
			//アイテムを持っているなら演出とフラグ管理

			LoadSetStageCharaSerif (3);
			AudioController.Play ("st_4_布巾で拭く");
			isClearnDesk = true;
		}
	}

	private IEnumerator FadeOutDarty()
	{
		// All the fades start together, and the 0.8 second wait outlasts the 0.6 second fades
		// before DisableDefece undoes EnableDefence.
		BtnManager.EnableDefence ();

		for (int i = 0; i < darty.Count; i++)
		{
			commonCorotine = MyEffect.AlphaFade (darty [i],0.6f, 0);
			StartCoroutine(commonCorotine);
		}

		yield return new WaitForSeconds (0.8f);

		BtnManager.DisableDefece ();
	}

	//ペガサスを拡大
	private void ZoomPegasus()
	{
		BtnManager.GimmicItemAction ("st4itemPegasus", GameTextData.SoundSwitch.ON);
	}

	//ペガサスを取得
	private void GetPegasus()
	{
		ItemManager.ItemGet (1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
		StageClear ();
	}

	//旅立つ前の父親の話しかけはじめ
	private void HideMark1()
	{
		// The handler removes itself after running, so the mark is hidden only once.
		eventMarkPar [1].Hide ();
		Character.afterHideSerifDelegate -= HideMark1;
	}

	protected override void FatherSerif()
	{
		if (!isEndFatherEvent)
		{
			// Until the father event ends, talking to him plays event conversation 0 through
			// FatherEvent; after that the base line is used.
			SetLoadDataPlace (0, GameTextData.CharaName.神父);
			SetConversaion (EventConversation, FatherEvent);
		}
		else
		{
			base.FatherSerif ();
		}
	}

	/// <summary>
	/// ステージの会話を設定
	/// </summary>
	protected override void SetStartSerif()
	{
		// Unlike the stage 3 version, this loads no text itself; it only toggles the controls and
		// advances the count or ends through ResetConversation.
		if (serifCount == 0)
		{
			setModeForGimmic = OnUpSerif.OFF;	//他テキスト描写を制御
			Character.EnableUpSerif (string.Empty);			//アップ描写を非表示
			Character.EnabledAdbanceBtn ();					//ブランチが来るまで描写中ボタンを解除
		}
		else if (serifCount == GetSerifLength (0))
		{
			setModeForGimmic = OnUpSerif.On;	//他テキスト描写を許可
			Character.DisabledAdbanceBtn ();					//描写中ボタンを有効化
			ResetConversation ();
			return;
		}
		serifCount += 1;
	}

	//布巾を拾う時の会話
	private void GetClothConversation()
	{
		string serif = LoadCharacterConversation (GameTextData.CharaName.村人B, 0 , serifCount);
		GameTextData.CharaName loadCharaName = LoadCharacterConversationChara (GameTextData.CharaName.村人B, 0, serifCount);
		GameTextData.CharaFaceType loadFace = LoadCharacterConversationFace (GameTextData.CharaName.村人B, 0, serifCount);

		SendCharacterInfo (loadCharaName, loadFace);		//立ち絵
		Character.SetText (serif);							//テキスト

		//初回
		if (serifCount == 0)
		{
			setModeForGimmic = OnUpSerif.OFF;	//他テキスト描写を制御
			Character.EnableUpSerif (string.Empty);			//アップ描写を非表示
			Character.EnabledAdbanceBtn ();					//ブランチが来るまで描写中ボタンを解除
		}
		//布巾を取得する所
		else if (serifCount == 1)
		{
			// The cloth is given on the second line of the villager's talk, with no sound and
			// ScreenUp.On.
			ItemManager.ItemGet (0, GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.On);
		}
			//終了
		else if (serifCount == GetCharaSeirfLength (GameTextData.CharaName.村人B, 0))
		{
			setModeForGimmic = OnUpSerif.On;	//他テキスト描写を許可
			Character.DisabledAdbanceBtn ();					//描写中ボタンを有効化
			// When the talk ends, the villager's event mark is removed, and isGetCloth switches
			// VillagerBSerif to the base line.
			eventMarkPar [0].SetActive (false);				//イベント発見骨を削除
			serifCount = 0;										//カウントをリセット
			isGetCloth = true;									//布巾を取得済み
			converSation = null;
			return;
		}

		serifCount += 1;
	}

	private void FatherEvent()
	{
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
			Character.DisabledAdbanceBtn ();					//描写中ボタンを有効化
			ResetConversation ();
			isEndFatherEvent = true;

			// The mark is hidden through the after-hide callback rather than here, so it
			// disappears only once the serif has been hidden.
			Character.afterHideSerifDelegate += HideMark1;
			return;
		}
		serifCount += 1;
	}

	protected override void VillagerBSerif() 
	{
		if (!isGetCloth)
		{
			// The callback is stored before it is called, so later advances keep reaching
			// GetClothConversation.
			converSation = GetClothConversation;
			converSation ();
		}
		else
		{
			base.VillagerBSerif ();
		}
	}

	protected override void HeroRoomTableSerif()
	{
		if (isClearnDesk)
		{
			LoadSetStageCharaSerif (3);
		}
		else
		{
			LoadSetStageCharaSerif (2);
		}
	}

	protected override void HeroRoomDrawerSerif()
	{
		if (isMatchPattern)
		{
			LoadSetStageCharaSerif (5);
		}
		else
		{
			LoadSetStageCharaSerif (4);
		}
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
