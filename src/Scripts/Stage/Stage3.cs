/*
 * Runs stage 3: an opening conversation, a rosary and a letter that can be zoomed and taken, and a
 * treasure box that opens only after the inherited ten-key puzzle matches. TouchAction routes
 * touches by exact object name, while the base class handles digits and sets the isTenkeyMatch
 * flag that OpenItemBox checks. Taking the letter or touching the object named GetMaterial calls
 * StageClear.
 */
using UnityEngine;
using System.Collections;

public class Stage3 : GameManager {
	[SerializeField]
	private SpriteRenderer eventMark;   //クリア地点の骨

	[SerializeField]
	private tk2dSprite[] bgItembox;		//BGの宝箱

	[SerializeField]
	private tk2dSprite itemBox;			//拡大する宝箱

	[SerializeField]
	private SpriteRenderer rosaryMarkOnBox;	//宝箱の印

	[SerializeField]
	private SpriteRenderer getMaterial;		//クリア地点の赤素材

	[SerializeField]
	private GameObject shine;

	private GameObject shineAnime;

	private bool isGetRosary;
	private bool isGEtPaper;
	private bool isOpenBox;

	/// <summary>
	/// ステージ毎の初期設定
	/// </summary>
	protected override void StagePerStart ()
	{
		converSation = SetStartSerif;
		StartCoroutine("LateSetSerif");

		// The shine effect is parented under the serialized shine object and moved to its origin;
		// GetRosary hides it once the rosary is taken.
		shineAnime = Instantiate(Resources.Load ("ShineAnime")) as GameObject;
		shineAnime.transform.parent = shine.transform;
		shineAnime.PosZero ();
	}

	private IEnumerator LateSetSerif()
	{
		// The first line is deferred by 0.2 seconds, and the null check skips it if the
		// conversation was cleared in the meantime.
		yield return new WaitForSeconds (0.2f);

		if (converSation != null) 
		{
			converSation ();
		}
	}

	private void TestMove()
	{
		StageClear ();
	}

	/// <summary>
	/// オブジェクトタッチ時の処理
	/// </summary>
	protected override void TouchAction (Transform _hit) 
	{
		if (_hit.name == ("ZoomRosaryssitem")) 
		{
			ZoomRosary ();
		} 
		else if (_hit.name == ("ItemRosary")) 
		{
			GetRosary ();
		}
		else if (_hit.name == ("ItemBox"))
		{
			OpenItemBox ();	
		}
		else if (_hit.name == ("st3itemLeterssitem"))
		{
			ZoomPaper();
		}
		else if (_hit.name == ("ItemLeter"))
		{
			GetPaper();
		}
		else if (_hit.name == ("GetMaterial"))
		{
			StageClear();
		}
	}

	/// <summary>
	/// テンキーの入力処理
	/// </summary>
	protected override void UpTenkeyNumber (int _no) 
	{
		base.UpTenkeyNumber(_no);

		//正解だったら宝箱が開く
		base.AnswerCheckForTenkey ();
	}

	protected override void MatchTenkey()
	{
		base.MatchTenkey();
		LoadSetCommonCharaSerif(CommonCharaSerifPack.Tenkey_Match);
	}

	//ロザリオを拡大
	private void ZoomRosary()
	{
		BtnManager.GimmicItemAction ("st3item_rosary", GameTextData.SoundSwitch.ON);
	}

	//ロザリオを取得
	private void GetRosary()
	{
		// Each pickup and the box opening happen only once: the flag is set after the action, so
		// repeat touches return early.
		if (isGetRosary)
		{
			return;
		}
		ItemManager.ItemGet (0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
		shineAnime.Hide();
		isGetRosary = true;
	}

	//紙を拡大
	private void ZoomPaper()
	{
		BtnManager.GimmicItemAction ("st3itemLeter", GameTextData.SoundSwitch.ON);
	}

	//紙を取得
	private void GetPaper()
	{
		if (isGEtPaper)
		{
			return;
		}
		ItemManager.ItemGet (1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
		StageClear();
		isGEtPaper = true;
	}

	//宝箱を開ける
	private void OpenItemBox()
	{
		//テンキーがマッチしてなければ動かさない
		if (!isTenkeyMatch){ return; }
		//開けてあったらスルー
		if (isOpenBox){ return; }

		// The zoomed box and every background box switch to their open sprite together so both
		// views agree, and only now is getMaterial activated.
		rosaryMarkOnBox.SetActive(false);		//装飾を消す
		itemBox.SetSprite("up_宝箱_2");		//拡大した宝箱を開く
		getMaterial.SetActive(true);				//素材を表示

		for (int i = 0; i < bgItembox.Length; i++)
		{
			bgItembox[i].SetSprite("bg_宝箱_2");
		}

		isOpenBox = true;
	}

	protected override void SetStartSerif()
	{
		// Text for the current serifCount is shown before the end check, so each call displays one
		// line and then advances. With a length of 3, the calls at 0, 1 and 2 advance, and the
		// call at 3 restores the controls, resets the counter and clears the delegate.
		string serif = LoadStageConversation (0, serifCount);
		GameTextData.CharaName loadCharaName = LoadStageConversationChara (0, serifCount);
		GameTextData.CharaFaceType loadFace = LoadStageFace (0, serifCount);

		SendCharacterInfo (loadCharaName, loadFace);		//立ち絵
		Character.SetText (serif);							//テキスト
		Character.EnableUpSerif (serif);					//アップ描写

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


	protected override void St3HeroRoomBoxSerif()
	{
		// Once the code has matched, inspecting the box repeats the match line instead of the base
		// text.
		if (isTenkeyMatch)
		{
			LoadSetCommonCharaSerif(CommonCharaSerifPack.Tenkey_Match);
		}
		else
		{
			base.St3HeroRoomBoxSerif ();
		}
	}

	protected override void GoToBar()
	{
		// The bar, church and tool shop all share this refusal line, with the close-up image
		// cleared first.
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
