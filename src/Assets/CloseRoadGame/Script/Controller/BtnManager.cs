/*
 * Drives the on-screen controls of a room-based stage: the arrow, return, close and menu buttons,
 * moves between eight background rooms, and raising gimmick and item objects to a close-up spot.
 * Start waits for FindGimmic, which caches the room backgrounds and the children of the Gimmic and
 * GimmicItem roots along with their starting positions. All later calls rely on those arrays. A
 * room change writes the number to Session, swaps background positions and refreshes the buttons
 * through BtnSetter. Raising an object sets GimmicUpFlg or GimmicItemUpFlg, hides the other
 * buttons and briefly turns on the defence colliders. Closing puts the object back and, for
 * gimmicks, can raise an earlier one again from a small name stack.
 */
using UnityEngine;
using System.Collections;

public class BtnManager : Singleton<BtnManager> {

  #region vars , privates
  private Character        character;
  private UIManager        uiManager;
  private ItemManager      itemManager;
  private GameManager      gameManager;

  /*********************btn----0=left, 1=right, 2=close, 3=close2, 4=return, 5=menu*/
  public UI2DSprite[]     btn;
  [SerializeField]
  private UI2DSprite      btnMenu;
  [SerializeField]
  private UI2DSprite      memoryBtn;

  /********************ギミック*/
  private GameObject       gimmic;
  //gimmicの子オブジェクトを格納
  private GameObject[]     gimmicChild;
  //ギミック上げ時点のgimmicの子オブジェクト "gimmicChild" を格納する
  private GameObject       gimmicNowChoice;
  //ギミック上げ時点座標を格納
  private Vector3[]        gimmicChildPos;

	/********************アイテムアップ**/
  private GameObject       gimmicItem;
  private GameObject[]     gimmicItemChild;
  private GameObject       gimmicItemNowChoice;
  private Vector3[]        gimmicItemChildPos;
	
	/********************部屋*/
	private int preRoomNo;      // 前に何処の部屋にいたか格納
	/// <summary>
	/// Stage number taken from the loaded scene name in Start. It decides whether arrows are
	/// allowed (stage 1 has none) and whether the memory button is disabled (stage 10 or lower).
	/// </summary>
	private int nowStage = 0;

	/********************Btn制御用ギミック*/
  public UI2DSprite        wordsClose;
  public UI2DSprite        wordsAdbance;
  //防御壁用にあえてtk2d
  public tk2dSprite        defenceCollier;
  public UISprite          uIDefenceCollider;
	/// <summary>
	/// Never read or written in the code shown here.
	/// </summary>
	private bool             failGetStageNo = false;

  //移動後(左右)に行う処理
  public System.Action afterMoveDelegate;
  /// <summary>
  /// True while a gimmick from the Gimmic root sits at the close-up spot. Only the raise and close
  /// methods below change it, and BtnSetter brings the arrows back only when this flag and
  /// GimmicItemUpFlg are both false.
  /// </summary>
  public bool GimmicUpFlg { get; private set; }
  public string GimmicUpName { get; private set; }
  /// <summary>
  /// Depth of the gimmick stack. RegisterGimmicUp increments it and GimmicClose decrements it. It
  /// is capped at 4, and registerGimmicUpName[gimmicUpCount] is the name to raise again or to
  /// replay the serif for.
  /// </summary>
  public int gimmicUpCount = 0; // ギミックの数え上げ用
  public System.Action afterUpDelegate;
  public System.Action afterUpCloseDelegate;
  public bool GimmicItemUpFlg { get; private set; }
  public string GimmicItemUpName { get; private set; }
  public System.Action afterItemUpDelegate;
  /// <summary>
  /// Counts calls to MemoryItemUpName. After n calls it is n while itemUpName holds n-1 names,
  /// because the first call stores nothing. ReItemUpAciton depends on this pairing.
  /// </summary>
  private int itemUpCount = 0; // アイテムの数え上げ用
  public System.Action afterItemUpCloseAction;
  //表裏表示アイテム名の所持リスト
  private string[] registerGimmicUpName = new string[5];
  //多枚アップアイテムの所持リスト
  private System.Collections.Generic.List<string> 
                   itemUpName = new System.Collections.Generic.List<string>();

  //マップオブジェクト
  public GameObject[]      RoomObject { get; private set; }
  /// <summary>
  /// Local positions of BG0..BG7 taken once in FindGimmic. Every raise uses RoomPos[0] plus (3.2,
  /// 4.8) as the close-up world x and y, so a later move of BG0 does not shift that spot.
  /// </summary>
  public Vector3[]         RoomPos { get; private set; }
  /// <summary>
  /// Index into RoomObject and RoomPos, so it must stay in 0..7. ArrowMove and OptionalRroomToMove
  /// also mirror it into the Session key that ArrowMove reads back.
  /// </summary>
  public int               RoomNo { get; private set; }
  
  //最初の場所から行けるとこ  0:路地裏　1:大通り　2:自分の部屋　3:酒場　4:道具屋
  private int[] enabelLeftArrowRoom = new int[]{0, 1};
  /// <summary>
  /// The arrows wrap between rooms 0 and 1 only (see ControlStateNo). In any other room
  /// IsRoomEnableLeftArrow and IsRoomEnableRightArrow hide them.
  /// </summary>
  private int[] enabelRightArrowRoom = new int[]{0, 1};
  //戻るボタンを使用可能にする
  private int[] enabelReturnBtnRoom = new int[]{2, 3, 4, 5, 6, 7};
 
  /// <summary>
  /// Percent chance, 0..100, that closing the menu shows an interstitial ad. 0 disables it.
  /// </summary>
  private int adShowRate = 0;
  #endregion


  #region method
  //---------------------------------------------------------------------
  #region unity callback

  private void Awake()
  {
    // Read once per scene load with a default of 0, so ads stay off unless the preference was set
    // elsewhere.
    adShowRate = PlayerPrefs.GetInt ("inter_rate_menu", 0);
  }

  private IEnumerator Start () {
    
    // Drops the first two characters of the scene name and parses the rest. A scene named "st12"
    // gives 12, and a non-numeric remainder makes int.Parse throw and ends Start here.
    nowStage = int.Parse(Application.loadedLevelName.Substring(2));//下２桁だけ取り。

		character    = Singleton<Character>.Instance;
		itemManager  = Singleton<ItemManager>.Instance;
		uiManager    = Singleton<UIManager>.Instance;
		gameManager  = Singleton<GameManager>.Instance;

    //ギミック「上がってる状態判別フラグ」の判定とりおこない
    yield return StartCoroutine("FindGimmic");
    
    //矢印系btnで使うやつはfalse
    for(int i = 0; i < btn.Length; i++) {
      // Indexes 0 and 1 are the arrows, so they keep the active state they had in the scene.
      if(i == 0 || i == 1) {continue;}

      MyExtention.SetActive(btn[i], false);
    }
    //非表示
    MyExtention.SetActive(wordsClose, false);
	  MyExtention.SetActive(wordsAdbance, false);
		
    // Runs last, after the gimmick caches exist and the buttons are hidden.
    MemoryBtnEnableControl();
  }
  #endregion
  //-------------------------------------------

  /// <summary>
  /// ギミック全検出と変数格納
  /// </summary>
  private IEnumerator FindGimmic()
  {
    // Waits one frame before the Find calls, so the lookups happen after the first frame of the
    // scene.
    yield return null;

    // 装飾物の検出
    gimmic     = GameObject.Find("Gimmic");
    gimmicItem = GameObject.Find("GimmicItem");
    // Exactly eight rooms are expected. If any of BG0..BG7 is missing, Find returns null and the
    // next line throws.
    RoomObject = new GameObject[8];
    RoomPos    = new Vector3[8];
    RoomNo     = 0;
    // Every scene starts in room 0. ArrowMove reads this key back, so it has to be in step with
    // RoomNo.
    Session.SetInt("部屋番号", RoomNo);
    
    for(int i = 0; i < RoomObject.Length; i++)
    {
      RoomObject[i] = GameObject.Find("BG"+i);
      RoomPos[i]    = RoomObject[i].transform.localPosition;
    }
    
    // Empty, not null, means "nothing raised". GimmicAction and GimmicAction2 compare against
    // string.Empty to decide whether to close first.
    GimmicUpName = string.Empty;

    int gimmicChildNum = gimmic.transform.childCount;
    
    gimmicChild           = new GameObject[gimmicChildNum];
    gimmicChildPos        = new Vector3[gimmicChildNum];

		for(int i = 0; i < gimmicChildNum; i++) {
			gimmicChild[i]    = gimmic.transform.GetChild(i).gameObject;
			// World positions are saved so that GimmicClose and GimmicClose2 can put a raised
			// child back exactly where it started.
			gimmicChildPos[i] = gimmicChild[i].transform.position;
    }

    //アイテムUp判定=============================
    
    GimmicItemUpName = string.Empty;

    int gimmicItemChildNum      = gimmicItem.transform.childCount;
    gimmicItemChild             = new GameObject[gimmicItemChildNum];
    gimmicItemChildPos          = new Vector3[gimmicItemChildNum];


		for(int i = 0; i < gimmicItemChildNum; i++) {
			gimmicItemChild[i]    = gimmicItem.transform.GetChild(i).gameObject;
			gimmicItemChildPos[i] = gimmicItemChild[i].transform.position;
    }
    
    // Start resumes after this delay, so the buttons are hidden about 0.1 s after the caches are
    // filled.
    yield return new WaitForSeconds(0.1f);
  }

  /// <summary>
  /// メモリーブックボタンの使用可能状態制御
  /// </summary>
  private void MemoryBtnEnableControl()
  {
    if(nowStage <= 10)
    {
      // Stages 1 to 10 get the memory button disabled, and nothing here enables it again.
      memoryBtn.Invaild();
    }
  }

  /// <summary>
  /// ギミックを検出しアップ。
  /// </summary>
  public void BtnAction(Transform _hit)
  {
    string _name = _hit.name;

    // Expects names like "Gimmic_Door". The first six characters are matched and one separator
    // character is skipped, so "Door" is raised. A seven-character name passes an empty string.
    if(_name.Length >= 7 && _name.Substring(0, 6) == "Gimmic")
    {
      GimmicAction(_name.Substring(7), GameTextData.SoundSwitch.ON);
    }

    // Both checks run, with no else. "Item3" or "Item12" parses to 3 or 12, and a non-numeric
    // suffix makes int.Parse throw.
    if((_name.Length == 5 || _name.Length == 6) && _name.Substring(0, 4) == "Item")
    {
			itemManager.ItemGet(int.Parse(_name.Substring(4)), GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.OFF);
    }
  }

  /// <summary>
  /// Disableボタン検出用
  /// </summary>
  public void BtnAction2D(Transform _hit)
  {
    string _name = _hit.name;

    // "OwnItemBox" is 10 characters, so only single-digit boxes 0..9 match.
    if(_name.Length == 11 && _name.Substring(0, 10) == "OwnItemBox")
    {
      itemManager.UseItem(int.Parse(_name.Substring(10)));
    }
    else if(_name.Length == 8 && _name == "BtnClose"){
      GimmicClose(GameTextData.SoundSwitch.ON);
    }
    else if(_name.Length == 9 && _name == "BtnClose2"){
      GimmicItemClose(GameTextData.SoundSwitch.ON);
    }
  }

  /// <summary>
  /// テキスト用コライダを押したときのキャラ/ボタン処理を行う
	/// </summary>
  public void OnPressWordsClose()
  {
    // The first tap while text is still typing only completes it. A second tap then closes the
    // raised objects and the serif.
    if(!character.IsCompleteDispText)
    {
      character.ShowAllChar();
      return;
    }
    
    //OnPressWordsCloseで共通の処理
    CloseUpGimmic();
    character.DisableSerif();
    BtnSetter();
  }
  private void CloseUpGimmic()
  {
    if(GimmicUpFlg)
    {
      this.GimmicClose(GameTextData.SoundSwitch.ON);
    }
    if(GimmicItemUpFlg)
    {
      this.GimmicItemClose(GameTextData.SoundSwitch.ON);
    }
  }

  /// <summary>
  /// 左矢印触ったとき
  /// </summary>
  public void OnPressLeftArrow()
  {
    ArrowMove("Left");
  }

  /// <summary>
  /// 右矢印触ったとき
  /// </summary>
  public void OnPressRightArrow()
  {
    ArrowMove("Right");
  }

  /// <summary>
	/// 矢印ボタンでのお隣部屋に移動時
  /// </summary>
	public void ArrowMove(string _vectol)
  {
    // The previous room comes from Session, not RoomNo, so both must match or the swap in
    // StageMove uses the wrong room.
    int prevRoomNo = Session.GetInt("部屋番号", 0);
    
    if(_vectol == "Right")
    {
      RoomNo = prevRoomNo + 1;
      // ControlStateNo wraps the value before it is stored. From room 1, Right gives 2, which
      // becomes 0.
      ControlStateNo(_vectol);
    }
    else if(_vectol == "Left")
    {
      RoomNo = prevRoomNo - 1;
      ControlStateNo(_vectol);
    }

    Session.SetInt("部屋番号", RoomNo);
    
    // StageMove must run after RoomNo is updated, because it reads RoomNo as the destination.
    StageMove(prevRoomNo);
    uiManager.SetLocationName();
    BtnSetter();

    AudioController.Play("街から街の移動");
	}

  /// <summary>
  /// メニュー→戻るの対となるメソッド。部屋と部屋判定。
  /// </summary>
  public void OnPressReturnBtn()
  {
		// Uses non-short-circuit | on bools, so all three comparisons are evaluated. The result is
		// the same as ||.
		bool isRoadRoom = RoomNo == (int)EscapeGameData.RoomName.城 | RoomNo == (int)EscapeGameData.RoomName.道具屋 | RoomNo == (int)EscapeGameData.RoomName.酒場;
		if(isRoadRoom)
		{
			// The castle, tool shop and bar return to 路地裏. Every other room returns to 大通り.
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.路地裏, GameTextData.SoundSwitch.ON);
		}
		else{
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.大通り, GameTextData.SoundSwitch.ON);
		}
	}

	/// <summary>
	/// メニュー→部屋移動のメソッド（必ずSessionを通して部屋番号を保存して管理しているのでそれを使用するようにすること）
	/// </summary>
  private void MoveRoom(Transform _hit){
    // Contains checks run in this order, so the first matching substring decides the destination.
    if(_hit.name.Contains("ToolShop"))
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.道具屋, GameTextData.SoundSwitch.ON);//店
    else if(_hit.name.Contains("Bar"))
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.酒場, GameTextData.SoundSwitch.ON);//酒場
    else if(_hit.name.Contains("HeroRoom"))
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.自分の部屋, GameTextData.SoundSwitch.ON);//主人公部屋
    else if(_hit.name.Contains("DragStore"))
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.薬屋, GameTextData.SoundSwitch.ON);//闇商店
    else if(_hit.name.Contains("Church")) 
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.教会, GameTextData.SoundSwitch.ON);//教会
    else if(_hit.name.Contains("Castle"))
			OptionalRroomToMove(RoomNo, (int)EscapeGameData.RoomName.城, GameTextData.SoundSwitch.ON);//城
  }

  /// <summary>
  /// 左右矢印系ボタンで移動した際の、移動先の部屋番号を調整
  /// </summary>
  private void ControlStateNo(string _vectol)
  {
    if(_vectol == "Left")
    {
      // Going left from room 0 gives -1, which wraps to room 1.
      if(RoomNo == -1)
      {
        RoomNo = 1;
      }
    }
    else if(_vectol == "Right")
    {
      // Going right from room 1 gives 2, which wraps to room 0.
      if(RoomNo == 2)
      {
        RoomNo = 0;
      }
    }
  }

  /// <summary>
  /// 訪れた次の部屋を訪れる前の部屋と場所入れ替えと前に訪れた部屋の
	/// ポジションと現在訪れた部屋のポジションを入れ替える
	/// </summary>
  public void OptionalRroomToMove(int _preRoomNo, int _goToRoomNo, GameTextData.SoundSwitch _switch = GameTextData.SoundSwitch.OFF)
  {
		// Unlike ArrowMove, the previous room comes from the caller rather than Session. Callers
		// here pass RoomNo.
		preRoomNo = _preRoomNo;
		RoomNo = _goToRoomNo;
    
		Session.SetInt("部屋番号", RoomNo);
		StageMove(preRoomNo);

		uiManager.SetLocationName();
    BtnSetter();

    // The sound plays only when the switch is OFF, which is the default. Every call in this class
    // passes ON, so those moves are silent.
    if(_switch == GameTextData.SoundSwitch.OFF){
      AudioController.Play("出入り_店_城_教会");
    }
  }

  /// <summary>
  /// すべてのボタンを押せなくする。メニュー作成時など。戻るボタンが押される可能性を回避。
  /// </summary>
  public void DisableBtns()
  {
    for(int i = 0; i < btn.Length; i++)
    {
			// Only active buttons are touched, which avoids calling SetActive on ones already
			// hidden.
			if(btn[i].gameObject.activeSelf) {
			  MyExtention.SetActive(btn[i], false);
			}
    }

    if(wordsClose.ActiveSelf())
    {
      MyExtention.SetActive(wordsClose, false);
  	}
  }

  /// <summary>
  /// 左右矢印ボタンだけ非表示にする
  /// </summary>
  public void HideArrowBtns()
  {
    // left, right
    for(int i = 0; i < 2; i++){
      // Goes straight to GameObject.SetActive rather than MyExtention.SetActive, and hides only
      // indexes 0 and 1.
      btn[i].gameObject.SetActive(false);
		}
  }

  /// <summary>
  /// ボタンの表示非表示设定
  /// </summary>
  public void BtnSetter()
  {
    // Arrows and return are re-evaluated only in the normal view. While anything is raised, the
    // buttons stay as the raise left them.
    if(!GimmicUpFlg && !GimmicItemUpFlg){
      EnableMoveArrowBtn(); 
    }
  }
	/// <summary>
	/// 左右矢印系, 戻るボタン 設定
	/// </summary>
	private void EnableMoveArrowBtn()
  {
    // left
    if(!btn[0].ActiveSelf() && IsRoomEnableLeftArrow()){
			MyExtention.SetActive(btn[0], true);
    }else if(btn[0].ActiveSelf() && !IsRoomEnableLeftArrow()){
			MyExtention.SetActive(btn[0], false);
    }
    // right
    if(!btn[1].ActiveSelf() && IsRoomEnableRightArrow()){
			MyExtention.SetActive(btn[1], true);
    }else if(btn[1].ActiveSelf() && !IsRoomEnableRightArrow()){
			MyExtention.SetActive(btn[1], false);
    }
    // return
    if(!btn[4].ActiveSelf() && IsEnableReturnBtnRoom()){
			MyExtention.SetActive(btn[4], true);
    }else if(btn[4].ActiveSelf() && !IsEnableReturnBtnRoom()){
			MyExtention.SetActive(btn[4], false);
    }
    //任意に実装移動を追加する時の汎用エリア
    if(afterMoveDelegate != null) {
      afterMoveDelegate();
    }
  }
  /// <summary>
  /// 左矢印ボタンを有効化したほうがいい部屋かどうか判定
  /// </summary>
  private bool IsRoomEnableLeftArrow()
  {
    // Stage 1 never shows the left arrow, whatever the room.
    if(nowStage == 1)
    {
      return false;
    }
    
    for(int i = 0; i < enabelLeftArrowRoom.Length; i++)
    {
      if(RoomNo == enabelLeftArrowRoom[i])
      {
        return true;
      }
    }
    return false;
  }


  /// <summary>
	/// 右矢印ボタンを有効化したほうがいい部屋かどう判定
  /// </summary>
  private bool IsRoomEnableRightArrow()
  {
    // Same stage-1 rule as the left arrow.
    if(nowStage == 1)
    {
      return false;
    }

    for(int i = 0; i < enabelRightArrowRoom.Length; i++)
    {
      if(RoomNo == enabelRightArrowRoom[i])
      {
        return true;
      }
    }
    return false;
  }


  /// <summary>
  /// 戻るボタンを有効化したほうがいい部屋かどう判定
  /// </summary>
  private bool IsEnableReturnBtnRoom()
  {
    for(int i = 0; i < enabelReturnBtnRoom.Length; i++)
    {
      if(RoomNo == enabelReturnBtnRoom[i])
      {
        return true;
      }
    }
    return false;
  }

	private void StageMove(int _prevRoomNo)
  {
    // Swaps two rooms. The destination sits at local zero, and the previous room, which was at
    // zero, takes the destination's old spot. Moving from room 0 to room 3 puts BG3 at zero and
    // BG0 where BG3 was.
    RoomObject[_prevRoomNo].transform.localPosition = RoomObject[RoomNo].transform.localPosition;
    RoomObject[RoomNo].transform.localPosition = Vector3.zero;
  }

  /// <summary>
	/// 汎用裏表装飾物アップ処理
  /// </summary>
  public void GimmicAction(string _gimmicName, GameTextData.SoundSwitch _switch = GameTextData.SoundSwitch.OFF)
  {
    // The defence colliders stay on until the Invoke at the end turns them off 0.15 s later, so
    // taps during the raise are blocked.
    this.EnableDefence();//最初からdefenceをenableに
    Singleton<AdManager>.Instance.BannerHide("下段バナー");
    Singleton<AdManager>.Instance.BannerShow("下段Up中バナー");

    //アップ物が存在してなかったら出すのをOnに
    if(!gimmic.activeSelf)
    {
      gimmic.SetActive(true);
    }

    if(GimmicUpName != string.Empty)
    {
      // The current gimmick is put back without decrementing the count, so the new one stacks on
      // top.
      GimmicClose2(GameTextData.SoundSwitch.ON);
    }
    if(GimmicItemUpName != string.Empty)
    {
      // An item and a gimmick are not shown together. A raised item is closed first.
      GimmicItemClose(GameTextData.SoundSwitch.ON);
    }

    //ギミックアップ状態フラグをオンオフ
    GimmicUpFlg = true;

    if(_switch == GameTextData.SoundSwitch.OFF){
      AudioController.Play("アイテム選択,入手_セリフ_アップ画面_タップ,閉じるボタン");
    }
    
    //ギミックアップ所持リスト追加
    gameManager.GimmicUpSerifs(_gimmicName);
    //全ボタンの選択不可能か具合が悪い所は対処
    RegisterGimmicUp(_gimmicName);
    DisableBtns();
    
    if(!character.isConverSation) {
      // The close button shows only outside a conversation. MenuDisp can show it later.
      MyExtention.SetActive(btn[2], true); 
    }

    //ギミック名と一致するオブジェクトを検索し、"gimmicNowChoice"に入れる
    for(int i = 0; i < gimmicChild.Length; i++)
    {
      if(_gimmicName == gimmicChild[i].name)
      {
        GimmicUpName = _gimmicName;
        gimmicNowChoice = gimmicChild[i];
        // Moves the matching child to the fixed close-up point while keeping its z. If no child
        // matches, GimmicUpName stays empty but the flag is still true.
        gimmicChild[i].transform.position = new Vector3(
          RoomPos[0].x + 3.2f,
          RoomPos[0].y + 4.8f,
          gimmicChild[i].transform.position.z
        );
        break;
      }
    }

    //ギミックと一緒にテキストウィンドウを出す
    character.ShowTextWindow();
    Invoke("DisableDefece", 0.15f);
    
    //任意に実装アイテムアップを追加する時の汎用エリア
    if(afterUpDelegate != null) {
      afterUpDelegate();
    }
  }
  private void RegisterGimmicUp(string _name)
  {
    // Traces: the first raise stores the name at [1] with count 1, and a second raise stores it at
    // [2]. At the fourth raise the count stays at 4 and no name is stored, so at most three names
    // are kept.
    gimmicUpCount++;
    //3枚以上はaction出来ないようにする
    if(gimmicUpCount >= 4)
    {
      gimmicUpCount = 4;
      return;
    }
    
    //アップ可能物を保持しておく配列
    registerGimmicUpName[gimmicUpCount] = _name;
  }
  
  /// <summary>
  /// 汎用裏表装飾物ダウン処理
  /// </summary>
  public void GimmicClose(GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
  {
    //close btn でセリフ飛ばし中断
    if(!character.IsCompleteDispText)
    {
      character.ShowAllChar();
      return;
    }

    // The banners switch back even if nothing turns out to be raised.
    Singleton<AdManager>.Instance.BannerShow("下段バナー");
    Singleton<AdManager>.Instance.BannerHide("下段Up中バナー");

    //ギミックのup状態がOffならバグ防止のため抜ける
    if(!GimmicUpFlg)
    {
      return;
    }

    //ギミックが移動するので閉じるボタンを非表示に
    MyExtention.SetActive(btn[2], false);
    // Pops one level. With two stacked gimmicks the count goes 2 to 1, and slot [1] is raised
    // again below instead of closing.
    gimmicUpCount--;
    
    if(_sound == GameTextData.SoundSwitch.OFF){
      AudioController.Play("アイテム選択,入手_セリフ_アップ画面_タップ,閉じるボタン");
    }

    //down後に行う処理。独立性を守るため内部記述
    //一度閉じた際にカウントが０未満にならないための防御壁
    if(gimmicUpCount >= 1 && registerGimmicUpName[gimmicUpCount] != string.Empty)
    {
      // GimmicAction2 returns the current child through GimmicClose2 and raises the earlier one
      // without touching the count. Then its serif is replayed.
      GimmicAction2(registerGimmicUpName[gimmicUpCount]);
      ReturnGimmicActionName(registerGimmicUpName[gimmicUpCount]);
    }
    else
    {
      //ギミックアップ状態フラグをオンオフ
      GimmicUpFlg = false;

      BtnSetter();

      //任意に実装アイテムアップを追加する時の汎用エリア
      if(afterUpCloseDelegate != null) {
        afterUpCloseDelegate();
      }

      character.DisableUpSerif();

      for(int i = 0; i < gimmicChild.Length; i++)
      {
        // gimmicNowChoice must be set here. If the last raise matched no child it is null, and
        // .name throws.
        if(gimmicNowChoice.name == gimmicChild[i].name)
        {
          //現在選択しているギミックを格納して置くやつ。初期化
          GimmicUpName = string.Empty;
          gimmicNowChoice = null;
          gimmicChild[i].transform.position = gimmicChildPos[i];
          break;
        }
      }
    }
  }
  private void ReturnGimmicActionName(string _name)
  {
    gameManager.GimmicUpSerifs(_name);
  }

  /// <summary>
  /// ギミックを閉じた後、前に上げていたギミックを再度アップする
  /// </summary>
  public void GimmicAction2(string _gimmicName)
  {
    // Differs from GimmicAction: no banner swap, no sound, no count change and no serif.
    // GimmicClose handles the serif after this returns.
    this.EnableDefence();

    //すでに上昇している他ギミックが存在している場合は初期化しておく
    if(GimmicUpName != string.Empty)
    {
      GimmicClose2(GameTextData.SoundSwitch.ON);
    }
    if(GimmicItemUpName != string.Empty)
    {
      GimmicItemClose(GameTextData.SoundSwitch.ON);
    }

    //ギミックアップ状態フラグをオンオフ
    GimmicUpFlg = true;
    
    DisableBtns();
    
    if(!character.isConverSation) {
      MyExtention.SetActive(btn[2], true); 
    }

    //ギミック名と一致するオブジェクトを検索し、"gimmicNowChoice"に入れる
    for(int i = 0; i < gimmicChild.Length; i++)
    {
      if(_gimmicName == gimmicChild[i].name)
      {
        GimmicUpName = _gimmicName;
        gimmicNowChoice = gimmicChild[i];
        gimmicChild[i].transform.position = new Vector3(
          RoomPos[0].x + 3.2f,
          RoomPos[0].y + 4.8f,
          gimmicChild[i].transform.position.z
        );
        break;
      }
    }

    Invoke("DisableDefece", 0.15f);
  }

  /// <summary>
  /// 上がっているギミックをそのまま元の位置に戻す
  /// </summary>
  public void GimmicClose2(GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
  {
    //ギミックのup状態がOffならバグ防止のため抜ける
    if(!GimmicUpFlg)
    {
      return;
    }

    // A direct return with no stack handling, used before another gimmick is raised over this one.
    MyExtention.SetActive(btn[2], false);
    GimmicUpFlg   = false;
    
    BtnSetter();

    for(int i = 0; i < gimmicChild.Length; i++)
    {
      if(gimmicNowChoice.name == gimmicChild[i].name)
      {
        GimmicUpName = string.Empty;//現在選択しているギミックを格納して置くやつ。初期化
        gimmicNowChoice = null;
        gimmicChild[i].transform.position = gimmicChildPos[i];
        break;
      }
    }
  }
  
  /// <summary>
  /// アイテムの名前変換
  /// </summary>
  private string ReName(string _name)
  {
    // Collapses variant object names onto one shared up-object. Any name containing "st22itemBox"
    // maps to "Item_st22itemBox".
    if(_name.Contains("st22itemBox"))
    {
      return "st22itemBox";
    }
    else if(_name.Contains("st12_bottle"))
    {
      return "st12_bottle";
    }

    return _name;
  }

  //--------アイテム連続アップ。裏のギミック処理とはまた異なる

  /// <summary>
  /// 複数アップ用アイテム名登録
  /// </summary>
  private void MemoryItemUpName(string _name)
  {
    // The first registered name is not stored. Only later ones go into the list that
    // ReItemUpAciton pops from.
    if(itemUpCount != 0){
      itemUpName.Add(_name);
		}
    itemUpCount ++;
  }

  /// <summary>
  /// 複数アップ用アイテム名削除
  /// </summary>
  private void RemoveItemUpName(string _name)
  {
    if(itemUpName.Contains(_name))
    {
      itemUpName.Remove(_name);
    }
  }

  /// <summary>
  /// 【アイテムアップ】汎用ギミック処理。手作り位置格納。（表：アイテム版）
  /// </summary>
  public void GimmicItemAction(string _gimmicItemName, GameTextData.SoundSwitch _switch = GameTextData.SoundSwitch.OFF)
  {
    this.EnableDefence();//最初からdefenceをenableに
    
    // The renamed value is used for both the search and the serif, so all the variants share one
    // close-up object and one serif.
    string _gimmicUpName = ReName(_gimmicItemName);
    Singleton<AdManager>.Instance.BannerHide("下段バナー");
    Singleton<AdManager>.Instance.BannerShow("下段Up中バナー");
    
    if(GimmicItemUpName != string.Empty)
    {
      // Items do not stack like gimmicks. The current item is simply closed first.
      GimmicItemClose(GameTextData.SoundSwitch.ON);
    }

    DisableBtns();
    
    // Index 3 is the item close button. It shows even during a conversation, unlike the gimmick
    // close button.
    MyExtention.SetActive(btn[3], true);

    //アイテムアップ状態フラグをオンオフ
    GimmicItemUpFlg = true;

    if(_switch == GameTextData.SoundSwitch.OFF){
      AudioController.Play("アイテム選択,入手_セリフ_アップ画面_タップ,閉じるボタン");
    }
    
    MoveItemUpToCameraPoint(_gimmicUpName);
    gameManager.ItemUpSerifs(_gimmicUpName);
    character.ShowTextWindow();

    // The items are raised by hand here, while the UIManager input stays off.
    uiManager.DisableInput();
    
    if(GimmicUpFlg)
    {
      // The gimmick root is hidden, not closed, so GimmicUpFlg stays true. GimmicItemClose shows
      // it again with ShowGimmicUp.
      HideGimmicUp();
    }
    
    //任意に実装アイテムアップを追加する時の汎用エリア
    if(afterItemUpDelegate != null) {
      afterItemUpDelegate();
    }

    // The defence lasts 0.2 s here, longer than the 0.15 s used for gimmicks.
    Invoke("DisableDefece", 0.2f);
  }

  private void MoveItemUpToCameraPoint(string _upname)
  {
    for(int i = 0; i < gimmicItemChild.Length; i++)
    {
      // Item children are named "Item_" plus the renamed up name. If none matches,
      // GimmicItemUpName is not set, and GimmicItemClose then leaves early.
      if("Item_" + _upname == gimmicItemChild[i].name)
      {
        GimmicItemUpName = _upname;
        gimmicItemNowChoice = gimmicItemChild[i];
        gimmicItemChild[i].transform.position = new Vector3(
          RoomPos[0].x + 3.2f,
          RoomPos[0].y + 4.8f,
          gimmicItemChild[i].transform.position.z
        );
        break;
      }
    }
  }

  private void RemoveItemUpObjects()
  {
    for(int j = 0; j < gimmicItemChild.Length; j++)
    {
      // gimmicItemNowChoice must be set. It is null after a close or when no child matched.
      if(gimmicItemNowChoice.name == gimmicItemChild[j].name)
      {
        GimmicItemUpName    = string.Empty;
        gimmicItemNowChoice = null;
        gimmicItemChild[j].transform.position = gimmicItemChildPos[j];
        break;
      }
    }
  }

  /// <summary>
  /// 複数前連続アップだったときの前に上げたアップアイテムのisUpフラグをfalseにし、リストから削除
  /// </summary>
  private void OneTimeItemUpRemovePosition(GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
  {
    Debug.Log("close move check ========== " + 3);
    //アイテムのup状態がOffならバグ防止のため抜ける
    if(!GimmicItemUpFlg)
    {
      return;
    }

    // Clears only the flag and the position. Banners, the close button and the serif are left
    // alone, because another item is about to be raised.
    GimmicItemUpFlg = false;

    BtnSetter();
    
    RemoveItemUpObjects();

    Debug.Log("close move check ========== " + 4);
  }

  private void HideGimmicUp(){
    gimmic.SetActive(false);
  }
  private void HideGimmicUpItem(){
    gimmicItem.SetActive(false);
  }

  /// <summary>
  /// 複数連続アップだった場合の処理
  /// </summary>
  private void ReItemUpAciton()
  {
    // One step back in a multi-item close-up: the current item is put away, and either the
    // previous one is raised again or everything closes.
    Debug.Log("close move check ========== " + 2);
    //まず前に上げた画像を待機場に戻しisUpFlg = falseにする [前のは消すだけ]
    if(GimmicItemUpName != string.Empty)
    {
      OneTimeItemUpRemovePosition(GameTextData.SoundSwitch.ON);
    }
    

    // The decrement pairs with MemoryItemUpName. Three registrations give count 3 and two names,
    // and after this step the count is 2 with one name left.
    itemUpCount--;
    if(itemUpCount == 0)//0なら前上げたただのアップ処理リアルclose
    {
      //リストに残ってる、最後の一つである前にあげたオブジェクトを、座標移動させる
      GimmicItemClose(GameTextData.SoundSwitch.ON);
    }
    else//アップアイテムを、待機場から、前にあげたギミックアップイテムを引っ張ってくる処理
    {
			int listLastCount = itemUpName.Count;
			Debug.Log("count check ========== " + listLastCount);
			// Takes the last name, so items come back in reverse order. The list must not be empty
			// while the count is above zero, or this index throws.
			string moveItemName = itemUpName[listLastCount - 1];
			Debug.Log("name check ========== " + moveItemName);
			string resultName = ReName(moveItemName);
			Debug.Log("upName check ========== " + resultName);

			//上げる処理
			for(int i = 0; i < gimmicItemChild.Length; i++)
			{
				if("Item_" + resultName == gimmicItemChild[i].name)
				{
					GimmicItemUpName = resultName;
					gimmicItemNowChoice = gimmicItemChild[i];
					gimmicItemChild[i].transform.position = new Vector3(
						RoomPos[0].x + 3.2f,
						RoomPos[0].y + 4.8f,
						gimmicItemChild[i].transform.position.z
					);
					break;
				}
			}

      //押下状況を反映させ、リストの中から押した分のアイテムを削除する
      if(itemUpName.Contains(GimmicItemUpName))
      {
        itemUpName.Remove(GimmicItemUpName);
      }
			Debug.Log("close move check ========== " + 5);
    }
  }


  /// <summary>
  /// 汎用裏装飾物ダウン処理
  /// </summary>
  public void GimmicItemClose(GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
  {
    Debug.Log(" this is item close log 1111111111111111111111111 ");

    // Same tap rule as GimmicClose: a tap while text is typing only completes it.
    if(!character.IsCompleteDispText)
    {
      character.ShowAllChar();
      return;
    }

    Singleton<AdManager>.Instance.BannerShow("下段バナー");
    Singleton<AdManager>.Instance.BannerHide("下段Up中バナー");

		//アイテムのup状態がOffならバグ防止のため抜ける
    if(GimmicItemUpName == string.Empty)
    {
      return;
    }

    itemManager.BtnClose2Push(GimmicItemUpName);
    
    //セリフ停止
    character.DisableUpSerif();

    //アイテムアップ状態フラグをオンオフ
    GimmicItemUpFlg = false;


    // The words collider is turned off only if it is on, before the close button is hidden and the
    // buttons are refreshed.
    if(uiManager.wordsCollider.collider.enabled)
    {
      uiManager.wordsCollider.InVailCollider();
    }
    //close2非表示
    MyExtention.SetActive(btn[3], false);
    // The arrows come back only if no gimmick is still raised underneath, because BtnSetter checks
    // both flags.
    BtnSetter();
    
    RemoveItemUpObjects();

    Debug.Log(" this is item close log 22222222222222222222222222222222 ");

    //任意に実装アイテムアップを追加する時の汎用エリア
    if(afterItemUpCloseAction != null) {
      afterItemUpCloseAction();
    }
    
    //アイテム追加前にギミックが上げてたら再表示する処理
    if(GimmicUpFlg)
    {
      // The gimmick hidden by GimmicItemAction is shown again. The arrows that BtnSetter may have
      // skipped stay hidden.
      this.ShowGimmicUp();
      HideArrowBtns();
    }
    //表裏ギミックを上げている時に、アイテム上げれなくて、後からセリフが消えてしまうがセリフが流れてしまう
    //アップアイテムを消してからセリフを流さないいといけない
    if(GimmicUpFlg)
    {
      // The serif of the top stacked gimmick is replayed once the item serif is gone. This reads
      // the same slot that GimmicClose would raise again.
      gameManager.GimmicUpSerifs(this.registerGimmicUpName[gimmicUpCount]);
    }
  }
  
  /// <summary>
  /// 【アイテムアップ】追加でギミック処理し、ClickActionを禁止にするように。
  /// </summary>
  private void GimmicItemAction2(string _gimmicName)
  {
    // Sets the item flag but searches and lifts among the gimmick children, using the same
    // placement as GimmicAction2.
    this.EnableDefence();
    //すでに上昇している他ギミックが存在している場合は初期化しておく
    if(GimmicItemUpName != string.Empty)
    {
      GimmicItemClose(GameTextData.SoundSwitch.ON);
    }

    //アイテムアップ状態フラグをオンオフ
    GimmicItemUpFlg = true;
    
    DisableBtns();

    if(!character.isConverSation) {
      MyExtention.SetActive(btn[2], true);   
    }

    //ギミック名と一致するオブジェクトを検索し、"gimmicNowChoice"に入れる
    for(int i = 0; i < gimmicChild.Length; i++)
    {
      if(_gimmicName == gimmicChild[i].name)
      {
        GimmicUpName = _gimmicName;
        gimmicNowChoice = gimmicChild[i];
        gimmicChild[i].transform.position = new Vector3(
          RoomPos[0].x + 3.2f,
          RoomPos[0].y + 4.8f,
          gimmicChild[i].transform.position.z
        );
        break;
      }
    }

    Invoke("DisableDefece", 0.15f);
  }

  /// <summary>
  /// 【アイテムアップ】追加でギミック処理し、ClickActionを禁止にするように。（close）
  /// </summary>
  private void GimmicItemClose2(GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
  {
    //ギミックのup状態がOffならバグ防止のため抜ける
    if(!GimmicUpFlg)
    {
      return;
    }

    MyExtention.SetActive(btn[2], false);
    GimmicUpFlg   = false;

    BtnSetter();


    for(int i = 0; i < gimmicChild.Length; i++)
    {
      if(gimmicNowChoice.name == gimmicChild[i].name)
      {
        GimmicUpName = string.Empty;//現在選択しているギミックを格納して置くやつ。初期化
        gimmicNowChoice = null;
        gimmicChild[i].transform.position = gimmicChildPos[i];
        break;
      }
    }
  }

  /// <summary>
  /// アイテムアップを消したとき表のアイテムがあれば上げる
  /// </summary>
  private void ShowGimmicUp()
  {
    gimmic.SetActive(true);
    // The gimmick close button is forced back even during a conversation, unlike GimmicAction.
    if(!btn[2].gameObject.activeSelf)
    {
			MyExtention.SetActive(btn[2], true);
    }
    if(!character.words.activeSelf)
    {
      character.words.SetActive(true);
    }
  }
  private void ShowGimmicUpItem(){
    gimmicItem.SetActive(true);
  }

  /// <summary>
	/// keyパネルバグ防止メソッド（表示）
  /// </summary>
  public void OnOpenMenu()
  {
    this.MenuDisp(true);
  }

  /// <summary>
	/// keyパネルバグ防止メソッド（非表示）
  /// </summary>
  public void OnCloseMenu()
  {
    this.MenuDisp(false);
  }
  
  public bool isEnableMenu { get; private set;}

  private void ShowInterstitialAd()
  {
    if (Singleton<AdManager>.Instance == null) {
      return;
    }
    if (adShowRate == 0) {
      return;
    }

    // Range(0, 100) on ints gives 0..99. With a rate of 30, values 0..29 show the ad, a 30 %
    // chance, and a rate of 100 or more always shows it.
    int rand = UnityEngine.Random.Range (0, 100);
    if (rand < adShowRate) {
      Singleton<AdManager>.Instance.NendInterstitialShow ();
    }
  }

  private void MenuDisp(bool _disp)
  {
    // The menu collider and the menu object follow the same flag, so input is available only while
    // the menu is visible.
    uiManager.menuCollider.collider.enabled = _disp;
    uiManager.menu.SetActive(_disp);

    AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
    
    if(_disp)
    {
      isEnableMenu = _disp;
      if (AdManager.IsAd)
      {
        Singleton<AdManager>.Instance.RectangleShow ("レクタングル");
        Singleton<AdManager>.Instance.IconHide ();
        Singleton<AdManager>.Instance.BannerHide (string.Empty);
      }
			DisableBtns();
      character.HideTextWindow();
      // While the menu is open the defence collider blocks the scene. The menu button collider is
      // also turned off, so it cannot be pressed twice.
      this.defenceCollier.VailCollider();//防御壁を有効化
			btnMenu.InVailCollider();
    }
    else
    {
      isEnableMenu = _disp;
      if (AdManager.IsAd)
      {
        Singleton<AdManager>.Instance.RectangleHide ("レクタングル");
        Singleton<AdManager>.Instance.IconShow ();
        Singleton<AdManager>.Instance.BannerShow ("下段バナー");
        ShowInterstitialAd ();
      }
      // The menu button comes back after 0.2 s, so the closing tap cannot reopen the menu straight
      // away.
      Invoke("EnableMenuBtn", 0.2f);
      this.defenceCollier.InVailCollider();//防御壁を無効化
      character.ShowTextWindow();
      // The text close collider comes back only if the text window is up and the advance control
      // is not shown.
      if(character.isActiveTextWindow && !wordsAdbance.ActiveSelf())
      {
        MyExtention.SetActive(wordsClose, true);
      }
			if(GimmicUpFlg)
			{
        // An early return while text or a conversation is active also skips the item and arrow
        // checks below.
        if(character.isConverSation || character.isActiveTextWindow) {
          return;
        }
        MyExtention.SetActive(btn[2], true);//ギミック閉じボタン
			}
			if(GimmicItemUpFlg)
			{
        if(!character.isConverSation && !character.isActiveTextWindow){
          if(!btn[3].ActiveSelf()){
            MyExtention.SetActive(btn[3], true);//アイテム閉じボタン
          }
        }
			}
			else if(!character.isConverSation && !character.isActiveTextWindow && !GimmicUpFlg && !GimmicItemUpFlg)
			{
        //ギミックもアイテムも上がってないノーマルビュー時には矢印系ボタンを表示
        this.BtnSetter();
			}
    }
  }
  
  private void EnableMenuBtn()
  {
		btnMenu.VailCollider();
  }

	//防御壁(btnClickにて画面の操作を無効にするために設置している)

  public void EnableDefence()
  {
    defenceCollier.collider.enabled = true;
    uIDefenceCollider.collider2D.enabled = true;
  }

  public void DisableDefece()
  {
    defenceCollier.collider.enabled = false;
    uIDefenceCollider.collider2D.enabled = false;
  }

  public IEnumerator ProtectControlTime(float _time)
  {
    // Blocks scene input for the given seconds. It has to be started with StartCoroutine to take
    // effect.
    EnableDefence();
    yield return new WaitForSeconds(_time);
    DisableDefece();
  }


  /// <summary>
  /// ボタンをDisableにする
  /// </summary>
  public void InVaildBtns()
  {
    for(int i = 0; i < btn.Length; i++)
    {
      // Only active buttons are disabled, and VaildBtns restores the same set, so the visibility
      // in between must not change.
      if(btn[i].ActiveSelf())
      {
        btn[i].Invaild();
      }
    }

    if(wordsClose.ActiveSelf())
    {
      wordsClose.Invaild();
    }
    if(wordsAdbance.ActiveSelf())
    {
      wordsAdbance.Invaild();
    }
  }

  
  /// <summary>
  /// ボタンをEnableにする
  /// </summary>
  public void VaildBtns()
  {
    for(int i = 0; i < btn.Length; i++)
    {
      if(btn[i].ActiveSelf())
      {
        btn[i].Vaild();
      }
    }

    if(wordsClose.ActiveSelf())
    {
      wordsClose.Vaild();
    }
    if(wordsAdbance.ActiveSelf())
    {
      wordsAdbance.Vaild();
    }
  }


  /// <summary>
  /// 移動時に必用な処理
  /// </summary>
  public void InVailUIBtns()
  {
    //btn系disable
    InVaildBtns();
    // Paired with VailUIBtns. The item-box protection and the menu button are switched off
    // together for a move.
    itemManager.EnableItemBoxProtect();
    //移動時btnMenuはdisable。
    btnMenu.Invaild();
  }

  /// <summary>
  /// 移動時に必用な処理
  /// </summary>
  public void VailUIBtns()
  {
    VaildBtns();
    itemManager.DisableItemBoxProtect();
    btnMenu.Vaild();
  }
  
  /// <summary>
  /// 汎用ギミック操作前に、セリフ飛ばしとセリフが存在していた場合の処置
  /// </summary>
  public void ResetGimmicUp()
  {
    StartCoroutine("iResetGimmicUp");
  }

  /// <summary>
  /// Runs as a loop because GimmicClose may raise a stacked gimmick again and leave GimmicUpFlg
  /// true. Each frame pops one level until the stack empties. The first pass may only complete the
  /// text.
  /// </summary>
  private IEnumerator iResetGimmicUp()
  {
    
    if (!character.IsCompleteDispText) {
      character.ShowAllChar ();
    }
    // Items are closed before gimmicks, so GimmicItemClose's gimmick-serif replay happens before
    // the stack is unwound.
    while(GimmicItemUpFlg)
    {
      GimmicItemClose (GameTextData.SoundSwitch.ON);
      yield return null;
    }
    while(GimmicUpFlg)
    {
      GimmicClose (GameTextData.SoundSwitch.ON);
      yield return null;
    }
  }

  #endregion
}
