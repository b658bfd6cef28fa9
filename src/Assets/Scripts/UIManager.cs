/*
 * Runs the in-stage UI. Awake forces every inActivs object active and parses the stage number from
 * the scene name. For scenes whose name starts with "st", Start schedules LoadDefaultStage, which
 * caches the singleton managers and pulls the menu, collider and hint objects out of inActivs. It
 * then sets the stage number sprites and fades the cover sprite out. Scene changes share the
 * Screenchenge flag, so only the first request in a scene loads a level. Showing a hint toggles a
 * WebView, a rectangle banner and the bottom menu buttons together.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;

/// <summary>
/// ゲーム中シーンのUIの処理
/// </summary>
public class UIManager : Singleton<UIManager> {
	/// <summary>
	/// Each member's position is the index used into inActivs, so the inspector array has to list
	/// its objects in this order.
	/// </summary>
	public enum InActive{
		toolBar,
		joint,
		menu,
		menuCollider,
		wordsCollider,
		fadeAnime,
		defenceCollider,
		itemMemory,
    hint,
	}

	[SerializeField]
	private GameObject[] inActivs;

	public GameObject[] InActivs {
		get { return inActivs; }
	}

	[NonSerialized]
	public GameObject menu;
	[NonSerialized]
	public GameObject menuCollider;
	[NonSerialized]
	public GameObject wordsCollider;

	[SerializeField]
	private AdWebViewMenu hintObj; // WebView

	private GameObject hint; // コライダー1枚

	[SerializeField]
	private UISprite[] jointStageNo;
	[SerializeField]
	private UISprite[] menuStageNo;

	public UISprite fadeAnime;
	
	// 1：おうちへ　2：すてーじせれくと
	[SerializeField]
	private UI2DSprite[] clearBtns;
	public UI2DSprite[] ClearBtns{
		get { return clearBtns; }
	}

	private GameObject closeBigBannerBtn; // 広告消すボタン

	[SerializeField]
	private UISprite locationName;

	[SerializeField]
	private GameObject uiInput;
	[SerializeField]
	private UIInput playerInput;
	public UIInput PlayerInput {
		get { return playerInput; }
	}

	// 上とラック下には使えない
	[SerializeField]
	private UI2DSprite[] menuBottomBtns; // 取説、大辞林、不具合報告、読了つめこむやつ

	[SerializeField]
	public UI2DSprite[] uiAnnounsArrow; // アイテムを使って下とか教えるやつ 使ってない

	[SerializeField]
	private UIAnchor bottomUi;

	private string SceneName { get; set; }

	//　MyAction.GetSceneName()で現在のシーンの名前取れる
	// ステージ数の取得 MyAction.GetSceneName().Substring(2)
	public int NowStage { get; private set; }
	/// <summary>
	/// Set by the first scene change; Next_Secene, Retry_Secene and SelectSecene return early once
	/// it is true, so repeated taps don't start another load.
	/// </summary>
	private bool Screenchenge {get; set;} // どこかのシーンに飛んでる
	//** GM **
	private GameManager GameManager { get; set; } // ゲーム全体のマネージャー取得
	private BtnManager BtnManager { get; set; }
	private Character Character { get; set; }
	private StageManager StageManager { get; set; }
	private ItemMemoryManager ItemMemoryManager { get; set; }

	private void Awake(){

    SceneName = MyAction.GetSceneName();

		try{
			// For example, "st07" gives 7; a short or non-numeric name throws, is logged, and
			// leaves NowStage at 0 until LoadDefaultStage copies it from GameManager.
			NowStage = int.Parse(SceneName.Substring(2));
		}catch(Exception){
			Debug.Log("ステージ数の取得に失敗。通常ステージ外?");
		}

    // Everything in inActivs starts active; menu and hint are switched off again later by
    // SetStageNo and HintOff.
    Avtivation();
    SetBottomUIPos();
	}
  
  private void Avtivation () {
    for (int i = 0; i < inActivs.Length; i++) {
      if(inActivs[i] != null) if(!inActivs[i].activeSelf) inActivs[i].SetActive(true);
   }
  }
  
	void Start () {
		string sceneName = MyAction.GetSceneName();
		if(sceneName.Substring(0,2) == "st"){ //ステージ画面だったら
			// LoadDefaultStage dereferences GameManager, so that singleton must exist when this
			// delayed call fires 0.1 s later.
			Invoke("LoadDefaultStage", 0.1f); 
		}
	}
	
	#region PrivateMethod
	
	private void SetBottomUIPos(){
    try{
			// ゲーム開始直後だと間に合わない。低い場所からに移動する
			int pos = PlayerPrefs.GetInt("toolpos", 10);
			// The offset is the stored "toolpos" value plus 100, so with the default of 10 the
			// bottom UI sits at y 110.
			bottomUi.pixelOffset.y = pos + 100;
		}catch(Exception){
			Debug.Log(string.Empty);
		}
	}
	
	protected virtual void PerUIStart(){
	}

	private void HintOff () { // ヒントコライダー使う
		hint.SetActive(false);
	}

	//デフォルトのロード項目
	private void LoadDefaultStage () {
		this.Character = Singleton<Character>.Instance;
		this.BtnManager = Singleton<BtnManager>.Instance;
		this.StageManager = Singleton<StageManager>.Instance;
		this.GameManager = Singleton<GameManager>.Instance;
		this.ItemMemoryManager = Singleton<ItemMemoryManager>.Instance;

		// Replaces the value parsed in Awake with GameManager's stage number.
		NowStage = GameManager.NowStage;

		menu = inActivs[EscapeGameData.EscapeGame.GetIntEnum(InActive.menu)];
		menuCollider = inActivs[EscapeGameData.EscapeGame.GetIntEnum(InActive.menuCollider)];
		wordsCollider = inActivs[EscapeGameData.EscapeGame.GetIntEnum(InActive.wordsCollider)];
		hint = inActivs[EscapeGameData.EscapeGame.GetIntEnum(InActive.hint)];
		HintOff();
		
		SetStageNo();
		StartCoroutine("DisableJoint");
	}

	private string CreateName(int _no, int _order){
		return "StNo"+_no+"_"+_order;
	}

	private IEnumerator DisableJoint () { //DefenceColliderは有効でタッチできないようにしてあるので、お帰りが無効のタイミングでジョイント画面をoffに
		// Waits 0.2 s, then fades fadeAnime to 0 over 1.5 s; defence is lifted and the cover's
		// collider disabled only when the fade ends, so input stays blocked until then.
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MyEffect.AlphaFade(fadeAnime, 1.5f, 0, () => { // ディフェンス終わらせる
			BtnManager.DisableDefece();  //ゲーム画面に戻る
			MyExtention.InVailCollider(fadeAnime);
		}));
	}
	#endregion

	#region PublicMethod
	//次のエリアへ行く
	public void StartFadeEffect(UISprite _sprite, float _time = 1f){
		if(!_sprite.gameObject.activeSelf) _sprite.gameObject.SetActive(true);
		// After fading to 0 the colliders are switched off so the invisible sprite stops catching
		// touches; EndFadeEffect does the reverse, enabling the colliders before fading up.
		StartCoroutine(MyEffect.AlphaFade(_sprite, _time, 0, () => {
			if(_sprite.collider != null) _sprite.collider.enabled = false;
			if(_sprite.collider2D != null) _sprite.collider2D.enabled = false;
		}));
	}

	public void EndFadeEffect(UISprite _sprite, float _time = 1f){
		if(!_sprite.gameObject.activeSelf) _sprite.gameObject.SetActive(true);
		if(_sprite.collider != null) _sprite.collider.enabled = true;
		if(_sprite.collider2D != null) _sprite.collider2D.enabled = true;
		StartCoroutine(MyEffect.AlphaFade(_sprite, _time, 255, null));
	}


	//クリアボタンの無効化
	public void DisableClearBtn(){
		for(int i = 0; i < clearBtns.Length; i++){
			MyExtention.SetActive(clearBtns[i], false);
		}
		// StageManager is assigned in LoadDefaultStage, so this must only be called after that has
		// run.
		StageManager.Save(); //ステージのセーブ
	}

	private void SetStageNo(){
		// A single digit uses slot 0 only. With two digits, for example 12, strNo "12" gives
		// firstDigit 2 into slot 0 and secondDigit 1 into slot 1.
		if(NowStage < 10){ //1桁
			menuStageNo[0].spriteName = PublicMethod.StringBuild("Joint＿"+NowStage);
			jointStageNo[0].spriteName = PublicMethod.StringBuild("Joint＿"+NowStage);
		}else if(NowStage >= 10){//2桁
			int firstDigit = 0; // 取得文字の0,1桁目がスプライト配列の何番目か
			int secondDigit = 0;
			string strNo = NowStage.ToString();
			int.TryParse(strNo.Substring(1), out firstDigit); // 0,1番目に入る文字を数値に
			int.TryParse(strNo.Substring(0, 1), out secondDigit); // 1,2番目に入る文字を数値に
			menuStageNo[1].spriteName = PublicMethod.StringBuild("Joint＿"+secondDigit);
			menuStageNo[0].spriteName = PublicMethod.StringBuild("Joint＿"+firstDigit);
			jointStageNo[1].spriteName = PublicMethod.StringBuild("Joint＿"+secondDigit);
			jointStageNo[0].spriteName = PublicMethod.StringBuild("Joint＿"+firstDigit);
		}
		// The menu was forced active in Awake and is closed here once its numbers are set.
		menu.SetActive(false); // !menu_view_flgではメニューが閉じる guiアクティブ！＝メニュー閉じる
	}

	public bool isShowMemo { get; private set;}

	public void EnableUIInput(){  // ステージ14 使ってない
		if(!uiInput.activeSelf) uiInput.SetActive(true);
	}

	public void DisableInput(){
		if(uiInput.activeSelf) uiInput.SetActive(false);
	}

	public void SetLimitCharacter(int _limitNo){
		playerInput.characterLimit = _limitNo;
	}

  public void UIAction(Transform _hit){
    String _hitName = _hit.name;
  }
  
  public void UIAction2D(Transform _hit2D){
    String _hitName2D = _hit2D.name;
    // Home buttons load Title. On StageSelect a name containing "St" is turned into a scene name,
    // so "St05" becomes "st05". Otherwise a name starting with "st" is loaded as is.
    if (_hitName2D == "BtnHome" || _hitName2D == "btn_home") {
      SelectSecene("Title");
    }else if(_hit2D.name.Contains("St") && MyAction.GetSceneName() == "StageSelect") {
		SelectSecene(_hit2D.name.Replace("St", "st"));
	}else if (_hitName2D.Substring(0,2) == "st"){
      SelectSecene(_hitName2D);
      return;
    }
  }

	// ステージ画面では非アクティブ ハウス画面ではアクティブ　bottomUiが関係 bottomUiのtoだったら　上にスライドする
	private void EnableMenuBtns () {
		for(int i = 0; i < menuBottomBtns.Length; i++)  MyExtention.SetActive(menuBottomBtns[i], true);
	}

	private void DisableMenuBtns () {
		for(int i = 0; i < menuBottomBtns.Length; i++)  MyExtention.SetActive(menuBottomBtns[i], false);
	}

	// ステージ15 他の
	public void SetLocationName(){
		int no = BtnManager.RoomNo; 
		locationName.spriteName = "ui_location_0"+(no+1); // noが00のときと11のとき
	}

	// ステージ画面のジョイント画面に戻る
	public void ShowJoint () { // ステージのメニューの戻るボタン押したとき
		// Indexed by casting the enum directly, so inActivs must line up with InActive.
		GameObject joint = inActivs[(int)InActive.joint]; // 上・joint = UIManager.InActive.jointでも
		joint.SetActive(true);	
	}

	// 次の部屋
	public void Next_Secene () {
		GameObject joint = inActivs[(int)InActive.joint]; // 上・joint = UIManager.InActive.jointでも
		// The cover is made opaque black before the Screenchenge check, so it is shown even on a
		// repeated tap.
		MyExtention.SetActive(fadeAnime, true);
		fadeAnime.color = new Color(0.0f,0.0f,0.0f,1.0f);
		
		if(Screenchenge) return;
		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン"); // 次の部屋へ行くボタン
		Screenchenge = true;
		if(joint.activeSelf){
			joint.SetActive(false);
			// Loads the level after the current one in build order, and only while the joint
			// screen is active.
			Application.LoadLevel(Application.loadedLevel +1);
		}
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.RectangleHide("");
			GameManager.HideGameAd();
		}
	}

	// ステージのやり直し
	public void Retry_Secene () {
		GameObject joint = inActivs[(int)InActive.joint]; // 上・joint = UIManager.InActive.jointでも
		MyExtention.SetActive(fadeAnime, true);
		fadeAnime.color = new Color(0.0f,0.0f,0.0f,1.0f);
		
		if(Screenchenge) return;
		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン"); // リトライボタン
		if(joint != null) if(joint.activeSelf) joint.SetActive(false);
		Screenchenge = true;
		// Reloads the current level index, which restarts the stage.
		Application.LoadLevel(Application.loadedLevel);
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.RectangleHide("");
			GameManager.HideGameAd();
		}
	}
  
	//ユーティリティ－スまとめて　// タイトル画面へ戻る
	public void GoToHome () { //おうちへを押したとき
		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
		SelectSecene("Title");
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.RectangleHide("");
			GameManager.HideGameAd();
		}
	}

	
	//ステージセレクトに戻る
	public void GoToSelect () { // ステージ選択を押したとき
		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
		SelectSecene("StageSelect");
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.RectangleHide("");
			GameManager.HideGameAd();
		}
	}
	
	//シーン移動
	public void SelectSecene(string SeceneName){
		if(Screenchenge) return;
		Screenchenge = true;
		if(fadeAnime != null){		
			// With a fade sprite the load waits for a 0.8 s fade up; without one the scene loads
			// at once.
			StartCoroutine(MyEffect.AlphaFade(fadeAnime, 0.8f, 255f, () => {
				Application.LoadLevel(SeceneName);
			}));
		}else if(fadeAnime == null){
			Application.LoadLevel(SeceneName);
		}
	}

  public bool isViewHint { get; private set; }
  public void ShowHint(){ // ヒント
    HintView(true);
  }
  public void HideHint(){ // ヒント
    HintView(false);
  }
  
  private void HintView (bool IconView) {
    if(IconView) {
      if(hint.activeSelf == false){ hint.SetActive(true); }
      // This path needs AdManager's instance to exist; showing a hint also hides the bottom menu
      // buttons, and hiding it brings them back.
      Singleton<AdManager>.Instance.BannerShow("レクタングル");
      hintObj.SetVisibilityOn();
      DisableMenuBtns(); //  ステージ画面ではこれだった
      isViewHint = IconView;
    }else{
      Singleton<AdManager>.Instance.BannerHide("レクタングル");
      hintObj.SetVisibilityOff();
      EnableMenuBtns(); //  ステージ画面ではこれだった
      isViewHint = IconView;
      if(hint.activeSelf){
        hint.SetActive(false); 
      }
    }
  }
  
	//不具合報告
	public void OnReport () {		
		//メールに記述するタイトル
		AudioController.Play("UIボタン系");
		string mailaddress = "support@mail.example";
		string title = PublicMethod.StringBuild("脱出RPG", "：不具合報告");
		// Same mailto construction as on the ending screen: the subject is escaped and a suffix is
		// appended.
		title = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(title), "ver", "101");
		string url = PublicMethod.StringBuild("mailto:", mailaddress, "?subject=", title);
		Application.OpenURL(url);
	}
  
	public void OnReview () {
		AudioController.Play("UIボタン系"); // レビュー
		// Marks the review as done under "ReviewFin" before opening the stored link.
		PlayerPrefs.SetString("ReviewFin", "Fin");
		string url = PlayerPrefs.GetString("reviewurl");
		Application.OpenURL(url);
	}
	#endregion
}
