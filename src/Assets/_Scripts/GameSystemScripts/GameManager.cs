/*
 * Base class for one escape-game stage scene. Awake works out the stage number from the scene name
 * and reads the clear-screen style from PlayerPrefs. Start collects the other manager singletons,
 * takes the save data and serif tables from Character, runs the StagePerStart hook, schedules the
 * move to the start room, and starts the music and ads. Taps arrive through CommonTouchAction and
 * CommonTouchAction2D, which choose a handler from the tapped object's name. Most per-stage
 * behaviour lives in virtual hooks that are empty here or show a fixed serif entry, for stage
 * subclasses to override. Conversations are stepped by the converSation and conversationCounter
 * delegates, sharing serifCount and loadingNo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary> ゲームのメインシステムクラス </summary>
public class GameManager : Singleton<GameManager> {

    /// <summary>
    /// Switch for the name serifs shown when a gimmick is opened or an item is picked up. With OFF,
    /// GimmicUpSerifs, PerGimmicUpSerif, ItemUpSerifs and PerStageItemUpSerif all return at once.
    /// The two fields of this type are never given an initial value, so they start as On, the first
    /// member.
    /// </summary>
    protected enum OnUpSerif {
        On,
        OFF
    }

    #region "コルーチン"

    /// <summary> ゲーム共通のコルーチンを代入する </summary>
    protected IEnumerator commonCorotine;

    #endregion コルーチン

    #region "部屋"

    /// <summary> 背景type </summary>
    [SerializeField]
    protected GameObject[] bgType;

    #endregion 部屋

    #region "シーン遷移フェードアウト関連"

    /// <summary> フェードアウト用の画像 </summary>
    [SerializeField]
    protected tk2dSprite tk2dFade;

    #endregion シーン遷移フェードアウト関連

    #region "タイトルボタン"

    /// <summary> ゲーム開始時のスタート地点 </summary>
    [SerializeField]
    private EscapeGameData.RoomName startRoomName;

    #endregion タイトルボタン

    #region "村人A"

    /// <summary> 村人Aの場所 </summary>
    [SerializeField]
    protected GameTextData.PlaceVillagerA placeVillagerA;

    #endregion 村人A

    #region "引き出し_薬屋"

    /// <summary> 開いた状態の画像 ドラック宝石屋の棚 </summary>
    [SerializeField]
    protected SpriteRenderer[] openDragDrawer;

    /// <summary> 閉じた状態の画像 ドラック宝石屋の棚 </summary>
    [SerializeField]
    protected SpriteRenderer[] closeDragDrawer;

    /// <summary> 開いた状態の画像 ヒーローの棚 </summary>
    [SerializeField]
    protected SpriteRenderer[] openHeroDrawer;

    /// <summary> 閉じた状態の画像 ヒーローの棚 </summary>
    [SerializeField]
    protected SpriteRenderer[] closeHeroDrawer;

    #endregion 引き出し

    #region "宝箱"

    /// <summary> 宝箱:1 = 宝箱の底、宝箱:2=宝箱を開けた時のフタ</summary>
    [SerializeField]
    protected tk2dSprite[] toolBox;

    #endregion 宝箱

    #region "カーテン"

    /// <summary> カーテン </summary>
    [SerializeField]
    protected tk2dSprite curtain;

    #endregion カーテン

    #region "結婚指輪_ヒーロー"

    #region "時計の物"

    /// <summary> 時計の針 prefab </summary>
    [SerializeField]
    protected SpriteRenderer[] clockPin;

    #endregion 時計の物

    #region "テンキー"

    /// <summary> テンキー 上ボタン prefab </summary>
    [SerializeField]
    protected SpriteRenderer[] tenkeyUpBtn;

    /// <summary> テンキー　下ボタン prefab </summary>
    [SerializeField]
    protected tk2dSprite[] tenkeyDownBtn;

    /// <summary> テンキー　数字表示 prefab </summary>
    [SerializeField]
    protected tk2dSprite[] tenkeyNumber;

    /// <summary> テンキー　OKボタン </summary>
    [SerializeField]
    protected SpriteRenderer tnkeyOkBtn;


    #endregion テンキー

    #endregion 結婚指輪_ヒーロー

    #region "ゲームのクリア演出"

    /// <summary> クリア演出の種類 </summary>
    private EscapeGameData.ClearPhaseType clearPhaseType;

    /// <summary> ラストのセリフを喋り終えたか </summary>
    protected bool isEndLastSerif;

    /// <summary> ラストのセリフ番号 </summary>
    protected int lastSerifCount;

    #endregion ゲームのクリア演出

    #region "Player Action"

    #region "PlayerActionGetAcceleration"

    /// <summary> 縦横の傾き情報 </summary>
    protected Vector3 accelInfo;

    #endregion PlayerActionGetAcceleration

    #region "Player Action Swipe"

    /// <summary> playerのタッチ情報 </summary>
    protected Touch playerTouch;

    /// <summary> playerのスワイプ開始位置 </summary>
    protected Vector2 sartPos;

    /// <summary> playerのスワイプの方向 </summary>
    protected Vector2 direction;

    /// <summary> playerのスワイプ終端位置 </summary>
    protected Vector2 endPos;

    /// <summary> スワイプを判定する際の余白 </summary>
    [SerializeField]
    protected float judgeRange;

    /// <summary> スワイプを判定する </summary>
    protected bool judgeSwipe;

    /// <summary> カウントスワイプ回数 </summary>
    protected int swipeCount;

    /// <summary> テンキーのタッチ回数管理 </summary>
    [SerializeField]
    protected int[] tapTenkeyCount;

    /// <summary> テンキーのアンサー </summary>
    [SerializeField]
    protected int[] tenkeyAnswer;

    /// <summary> 文字入力のアンサー </summary>
    [SerializeField]
    protected List<string> textAnswer;

    /// <summary> テンキーが一致したかの状態を持つ </summary>
    protected bool isTenkeyMatch;

    /// <summary> カーテンが開いているか、閉じてあるかの状態を持つ </summary>
    protected bool isOpenCurtaion;

    #endregion Player Action Swipe

    #region "Conversation"

    /// <summary> 会話管理コルーチンのセリフ番号 </summary>
    protected int serifCount;

    /// <summary> 会話管理コルーチン </summary>
    protected System.Action converSation;

    /// <summary> 会話管理コルーチンのセリフ番号管理 </summary>
    protected System.Action conversationCounter;

    /// <summary> ギミック触った時の名前セリフ表示のOn/Offを管理 </summary>
    protected OnUpSerif setModeForGimmic;

    /// <summary> アイテム拾った時の名前セリフ表示のOn/Offを管理 </summary>
    protected OnUpSerif setModeForItemUp;

    #endregion Conversation

    #endregion Player Action

    [SerializeField]
    protected List<tk2dSprite> shin = new List<tk2dSprite>();

    /// <summary> ゲームの各システム用クラス BtnManager用 </summary>
    protected BtnManager BtnManager { get; private set; }
    /// <summary> ゲームの各システム用クラス Character用 </summary>
    protected Character Character { get; private set; }
    /// <summary> ゲームの各システム用クラス ItemManager用 </summary>
    protected ItemManager ItemManager { get; private set; }
    /// <summary> ゲームの各システム用クラス UIManager用 </summary>
    protected UIManager UiManager { get; private set; }
    /// <summary> ゲームの各システム用クラス StageManager用 </summary>
    protected StageManager StageManager { get; private set; }

    /// <summary> ゲームの各システム用クラス PlayerAction用 </summary>
    protected PlayerAction PlayerAction { get; private set; }
    /// <summary>
    /// Set in Start from its singleton like the other manager properties, and left null when no
    /// ActionSelect instance exists.
    /// </summary>
    protected ActionSelect ActionSelect { get; private set; }

    /// <summary> ゲームのセーブ用のデータ </summary>
    public EscapeGameData.GameData GameData { get; private set; }
    /// <summary> ゲーム共通のセリフ用のデータ </summary>
    protected SerifText CommonSerifData { get; private set; }
    /// <summary> ゲームのセリフ用のデータ </summary>
    protected SerifText StageSerifData { get; private set; }
    /// <summary> キャラのセリフ用のデータ </summary>
    protected List<SerifText> CharaSerifData { get; private set; }

    /// <summary> 今シーンの名前情報 st?を取得する </summary>
    protected string SceneName { get; private set; }

    /// <summary> 現在のステージ </summary>
    public int NowStage { get; private set; }

    #region "while playing touch object memory"

    /// <summary>　アイテム表示する際に、タップしたオブジェクトを記録する </summary>
    public Transform tapItemBgObject { get; set; }

    #endregion while playing touch object memory

    /// <summary> ゲームの一時停止管理用 </summary>
    public static bool isPouse { get; private set; }

    /// <summary> 一時停止している開始２回を制御 </summary>
    protected virtual void OnApplicationPause(bool _is) {
        // isPouse is static, so one flag is shared across scenes and instances. A repeated pause
        // or resume notice is ignored, and GoodAdShow runs only on a resume that follows a pause
        // recorded here.
        if(_is) {
            if(!isPouse) {
                isPouse = true;
            }
        }
        else {
            if(isPouse) {
                isPouse = false;
                // The ad call is skipped when no AdManager singleton is present.
                if(Singleton<AdManager>.Instance != null) {
                    Singleton<AdManager>.Instance.GoodAdShow();
                }
            }
        }
    }

    /// <summary> 共通メソッドを使用する初期化 </summary>
    protected void Awake() {
        // The stage number is the scene name with its first two characters removed; a scene named
        // "st12" gives "12", so NowStage becomes 12.
        this.SceneName = MyAction.GetSceneName();
        // If the rest of the name is not a number, or the name is shorter than two characters, the
        // exception is caught and only logged. NowStage then stays 0, which marks a scene that is
        // not a numbered stage.
        try {
            this.NowStage = int.Parse(SceneName.Substring(2));
        }
        catch(System.Exception) {
            Debug.Log("ステージ数の取得に失敗。通常ステージ外?");
        }

        // Runs in Awake, so the clear style is fixed before StageClear can be reached.
        this.SetClearPhaseType();
    }

    /// <summary> クリア演出を設定する </summary>
    private void SetClearPhaseType() {
        // The stored value defaults to "popup". A stored value other than "popup" or "fade" leaves
        // clearPhaseType at its default enum value.
        string showType = PlayerPrefs.GetString("show_joint_type", "popup");
        if(showType == "popup") {
            this.clearPhaseType = EscapeGameData.ClearPhaseType.popUp;
        }
        else if(showType == "fade") {
            this.clearPhaseType = EscapeGameData.ClearPhaseType.fade;
        }
    }

    /// <summary> ゲーム共用のデータセット＆ステージ個別の初期化を行う </summary>
    private void Start() {

        // Each manager is copied only when its singleton exists; otherwise the property stays null
        // and any later use of it here throws.
        if(Singleton<BtnManager>.Instance != null) {
            this.BtnManager = Singleton<BtnManager>.Instance;
        }
        if(Singleton<Character>.Instance != null) {
            this.Character = Singleton<Character>.Instance;
        }
        if(Singleton<ItemManager>.Instance != null) {
            this.ItemManager = Singleton<ItemManager>.Instance;
        }
        if(Singleton<UIManager>.Instance != null) {
            this.UiManager = Singleton<UIManager>.Instance;
        }
        if(Singleton<StageManager>.Instance != null) {
            this.StageManager = Singleton<StageManager>.Instance;
        }
        if(Singleton<PlayerAction>.Instance != null) {
            this.PlayerAction = Singleton<PlayerAction>.Instance;
        }
        if(Singleton<ActionSelect>.Instance != null) {
            this.ActionSelect = Singleton<ActionSelect>.Instance;
        }
        // Character must exist at this point, because GameData is read from it without a null
        // check. All serif lookups in this class go through the three tables set here.
        this.GameData = this.Character.GameData;
        this.CommonSerifData = this.GameData.SerifData.CommomSerif;
        // Stage serif tables are zero-based, so stage 3 reads element 2. This lookup is only valid
        // once NowStage has been parsed from a numbered stage scene.
        this.StageSerifData = this.GameData.SerifData.PerStageSerif[NowStage - 1];
        this.CharaSerifData = this.GameData.SerifData.CharacterSerif;

        // Invoke calls SetStartRoom by name 0.15 seconds later, so StagePerStart and the music
        // start below run before the room move.
        Invoke("SetStartRoom", 0.15f);

        // The stage hook runs after the manager properties and serif tables are set, so overrides
        // can use them.
        this.StagePerStart();

        AudioController.PlayMusic("BGM");
        this.ShowGameAd();
    }

    /// <summary> ゲーム中の広告を表示する </summary>
    public void ShowGameAd() {
        // The same banner key is used when showing here and when hiding in HideGameAd, so the two
        // calls act on the same banner.
        if(Singleton<AdManager>.Instance != null) {
            Singleton<AdManager>.Instance.IconShow();
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }
    }

    /// <summary> ゲーム中の広告を隠す </summary>
    public void HideGameAd() {
        if(Singleton<AdManager>.Instance != null) {
            Singleton<AdManager>.Instance.IconHide();
            Singleton<AdManager>.Instance.BannerHide("下段バナー");
        }
    }

    /// <summary> 各ステージの初期化処理 </summary>
    protected virtual void StagePerStart() {

    }

    /// <summary> ステージクラスの継続した処理 </summary>
    public virtual void ClassPerUpdate() {

    }

    /// <summary> 各ステージごとに初期位置を変更する </summary>
    private void SetStartRoom() {
        // A start room whose enum value is 0 is treated as "no move". Any other value moves from
        // the current BtnManager.RoomNo with sound off.
        int startRoom = (int)this.startRoomName;
        if(startRoom == 0) {
            return;
        }
        this.BtnManager.OptionalRroomToMove(this.BtnManager.RoomNo, startRoom, GameTextData.SoundSwitch.OFF);
    }

    #region "アイテム所有フラグ"

    #region "コレクション"

    /// <summary>　ランダムでコレクションをゲットする時 </summary>
    protected void MemoryGetCollection(int _no) {
        // Collection flags are stored as the string "true" under keys such as "Collection3". The
        // write is skipped when the flag is already set, so getting a collection twice changes
        // nothing.
        bool haveCollection = (PlayerPrefs.GetString("Collection" + _no, string.Empty) == "true");
        if(!haveCollection) {
            PlayerPrefs.SetString("Collection" + _no, "true");
        }
    }

    /// <summary>　コレクションをゲットしてたかとっていたか </summary>
    protected bool isGetCollection(int _no) {
        // Any missing key reads as the empty default and counts as not owned.
        if(PlayerPrefs.GetString("Collection" + _no, string.Empty) == "true") {
            return true;
        }
        return false;
    }

    /// <summary>　現在所有しているコレクション数を取得する </summary>
    protected int countHaveCollection() {
        int num = 0;
        // Only indexes 0 to 4 are counted. Owning collections 0, 2 and 4 returns 3; a collection
        // stored under a higher index never adds to the count.
        for(int i = 0; i < 5; i++) {
            if(this.isGetCollection(i)) {
                num++;
            }
        }
        return num;
    }

    /// <summary> 全てのコレクションを所有しているか </summary>
    protected bool isComplateCollection() {
        // Reads the same five keys directly; the result equals countHaveCollection() == 5.
        int num = 0;
        for(int i = 0; i < 5; i++) {
            if(PlayerPrefs.GetString("Collection" + i, string.Empty) == "true") {
                num++;
            }
        }
        return (num == 5);
    }

    #endregion コレクション

    /// <summary>
    /// Sets the "GetKeyItem" flag for this number without checking earlier state, then asks
    /// ItemMemoryManager to refresh its display if that singleton exists.
    /// </summary>
    protected void GetMemoryItem(int _no) {
        PlayerPrefs.SetString("GetKeyItem" + _no, "true");

        if(Singleton<ItemMemoryManager>.Instance != null) {
            Singleton<ItemMemoryManager>.Instance.ShowItem();
        }
    }

    /// <summary> ゲームをクリアした時のセリフ </summary>
    protected virtual void SetLastSerif() {
        // Shows entry 1 of the common short texts and advances lastSerifCount by one on each call,
        // so overrides can count how far the ending lines have gone.
        this.Character.SetText(this.CommonSerifData.ShortTextData[1].Serif);
        this.lastSerifCount++;
    }
    #endregion "アイテム所有フラグ"

    /// <summary> フェードアウト時間の最小値プロパティ </summary>
    public int minFadeTime { get; private set; }
    /// <summary> フェードアウト時間の最大値プロパティ </summary>
    public int maxFadeTime { get; private set; }

    /// <summary> ゲームの各ステージをクリアした時の処理 </summary>
    protected void StageClear() {
        // Locks the scene and starts the clear presentation; the order is close overlays, block
        // input, then hand off to the fade or the save.
        Debug.Log("move now StageClear ============ ");
        // The fade object is switched on before anything else, so the later fade coroutines have
        // an active target.
        if(!UiManager.fadeAnime.ActiveSelf()) {
            UiManager.fadeAnime.gameObject.SetActive(true);
        }

        if(this.Character.words.activeSelf) {
            this.Character.words.SetActive(false);
        }

        // Open gimmick and item close-up views are closed with sound before the buttons are
        // disabled.
        if(BtnManager.GimmicUpFlg) {
            this.BtnManager.GimmicClose(GameTextData.SoundSwitch.ON);
        }
        if(BtnManager.GimmicItemUpFlg) {
            this.BtnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
        }

        // Buttons are made invalid and disabled, and the defence and item-box protection are
        // turned on, so no tap can reach stage logic during the clear presentation.
        this.BtnManager.InVaildBtns();
        this.BtnManager.DisableBtns();
        this.BtnManager.EnableDefence();
        this.ItemManager.EnableItemBoxProtect();

        // Stage 25 always goes through FadeInClearbtn, which sends it on to the ending whatever
        // the clear style is. For other stages the fade style fades in the clear buttons, and the
        // popup style saves right away.
        if(clearPhaseType == EscapeGameData.ClearPhaseType.fade || this.NowStage == 25) {
            this.FadeInClearbtn();
        }
        else {
            this.StageManager.Save();
        }
    }

    /// <summary> ラストステージクリア後の動作 </summary>
    void LastStageClearAction() {
        // Saves first, then fades the fade sprite from invisible white to full alpha (255) over 3
        // seconds; the completion callback loads the "Ending" scene. The coroutine is kept in
        // commonCorotine.
        this.StageManager.Save();
        var copyFade = UiManager.fadeAnime;
        copyFade.White();
        copyFade.InVisible();
        this.commonCorotine = MyEffect.AlphaFade(UiManager.fadeAnime, 3f, 255,
            () => { Application.LoadLevel("Ending"); });
        StartCoroutine(commonCorotine);
    }

    /// <summary> クリアボタンのフェードを始める </summary>
    private void FadeInClearbtn() {
        // Stage 25 has no clear buttons to fade and goes straight to the ending sequence.
        if(this.NowStage == 25) {
            this.LastStageClearAction();
            return;
        }

        // These locals hide the int properties of the same name, which this method leaves
        // untouched. With both stored values missing, min and max are both 1, so the fade takes
        // exactly 1 second.
        float minFadeTime = PlayerPrefs.GetFloat("fadetime_clearbtn_min", 1f);
        float maxFadeTime = PlayerPrefs.GetFloat("fadetime_clearbtn_max", 1f);
        float randFadeTime = Random.Range(minFadeTime, maxFadeTime);
        // Both buttons fade over the same random time. Button 0's collider is enabled right away
        // while it fades to alpha 128. Button 1 fades to 255, and its collider is enabled only in
        // the completion callback, so it cannot be pressed mid-fade.
        UiManager.ClearBtns[0].VailCollider();
        StartCoroutine(MyEffect.AlphaFade(UiManager.ClearBtns[0], randFadeTime, 128, null));
        StartCoroutine(MyEffect.AlphaFade(UiManager.ClearBtns[1], randFadeTime, 255,
            () => {
                UiManager.ClearBtns[1].VailCollider();
            }));
    }

    #region "ステージ毎にタッチしたbgオブジェクトのメモリ管理"

    /// <summary> 取得した情報が特定のbgか判断して、タッチしたbgを記録しておく </summary>
    void MemoryPreTapBgObject(Transform _hit) {

        // Only objects whose name contains "ssitem" are remembered, and nothing is recorded while
        // the menu or the memo is open. A recorded tap replaces the previous one in
        // tapItemBgObject.
        if(!_hit.name.Contains("ssitem")) {
            return;
        }
        if(this.BtnManager.isEnableMenu) {
            return;
        }
        if(this.UiManager.isShowMemo) {
            return;
        }
        Debug.Log(" memory item !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ");
        tapItemBgObject = _hit;
    }

    #endregion ステージ毎にタッチしたbgオブジェクトのメモリ管理

    #region "タッチ後の処理"

    /// <summary> クリック、タップ時の処理 </summary>
    public void CommonTouchAction(Transform _hit) {

        // The item-background memory runs before any other handling, so it sees every tap.
        MemoryPreTapBgObject(_hit);

        // The checks form one else-if chain, and the first name test that matches wins.
        // "TenkeyOkBtn" does not contain "TenkeyBtn", so it reaches its own exact test.
        // "CastleCurtain" is tested by equality before the "GoTo" substring test.
        if(_hit.name.Contains("Character_")) {
            this.SetCharactorsSerif(_hit);
        }
        else if(_hit.name.Contains("TenkeyBtn")) {
            this.ChangeTenkeyNumber(_hit);
        }
        else if(_hit.name == "TenkeyOkBtn") {
            this.AnswerCheckForTenkey();
        }
        else if(_hit.name.Contains("DragDrawer")) {
            this.ActionDragDrawer(_hit);
        }
        else if(_hit.name.Contains("HeroDrawer")) {
            this.ActionHeroDrawer(_hit);
        }
        else if(_hit.name == "CastleCurtain") {
            this.OperationCurtain();
        }
        else if(_hit.name.Contains("GoTo")) {
            this.MoveRoom(_hit);
        }

        // Gimmick serifs and the TouchAction hook run for every tap, whichever branch above was
        // taken or if none was.
        this.GimmicUpSerifs(_hit.name);
        this.TouchAction(_hit);
    }

    /// <summary> 部屋移動 </summary>
    private void MoveRoom(Transform _hit) {
        // Tests go in order, and the first keyword found picks the room: "GoToBar" calls GoToBar.
        // A name with none of these keywords does nothing.
        if(_hit.name.Contains("ToolShop")) {
            this.GoToToolShop();
        }
        else if(_hit.name.Contains("Bar")) {
            this.GoToBar();
        }
        else if(_hit.name.Contains("HeroRoom")) {
            this.GoToHeroRoom();
        }
        else if(_hit.name.Contains("DragStore")) {
            this.GoToDrugStore();
        }
        else if(_hit.name.Contains("Church")) {
            this.GoToChurch();
        }
        else if(_hit.name.Contains("Castle")) {
            this.GoToCathle();
        }
    }

    /// <summary> 道具屋へ部屋移動 </summary>
    protected virtual void GoToToolShop() {
        // Each room move goes from the current RoomNo to a fixed room with sound on. The moves are
        // virtual so a stage can block or redirect them.
        this.BtnManager.OptionalRroomToMove(this.BtnManager.RoomNo, (int)EscapeGameData.RoomName.道具屋, GameTextData.SoundSwitch.ON);
    }

    /// <summary> 酒場へ部屋移動 </summary>
    protected virtual void GoToBar() {
        this.BtnManager.OptionalRroomToMove(this.BtnManager.RoomNo, (int)EscapeGameData.RoomName.酒場, GameTextData.SoundSwitch.ON);
    }

    /// <summary> ヒーロールームへ部屋移動 </summary>
    protected virtual void GoToHeroRoom() {
        this.BtnManager.OptionalRroomToMove(this.BtnManager.RoomNo, (int)EscapeGameData.RoomName.自分の部屋, GameTextData.SoundSwitch.ON);
    }

    /// <summary> ドラッグ宝石屋へ部屋移動 </summary>
    protected virtual void GoToDrugStore() {
        this.BtnManager.OptionalRroomToMove(this.BtnManager.RoomNo, (int)EscapeGameData.RoomName.薬屋, GameTextData.SoundSwitch.ON);
    }

    /// <summary> 教会へ部屋移動 </summary>
    protected virtual void GoToChurch() {
        this.BtnManager.OptionalRroomToMove(this.BtnManager.RoomNo, (int)EscapeGameData.RoomName.教会, GameTextData.SoundSwitch.ON);
    }

    /// <summary> 王城へ部屋移動 </summary>
    protected virtual void GoToCathle() {
        this.BtnManager.OptionalRroomToMove(this.BtnManager.RoomNo, (int)EscapeGameData.RoomName.城, GameTextData.SoundSwitch.ON);
    }

    #region "GestureRecognizerの取得情報"

    /// <summary> 加速度を取得する </summary>
    public virtual void GetAccelerateInfo() {
        // The current device tilt is stored in accelInfo and passed to MoveObject, which does
        // nothing unless a stage overrides it.
        this.accelInfo = Input.acceleration;
        this.MoveObject(this.accelInfo);
    }

    /// <summary> オブジェクト移動の動作 </summary>
    protected virtual void MoveObject(Vector3 _accel) {

    }

    /// <summary> 加速度を判定する </summary>
    protected virtual void JudgeAccel() {
        // The base behaviour sets PlayerAction's acceleration flag to the 取得しない member; stages
        // that use tilt override this.
        this.PlayerAction.p_加速度は必要か = global::PlayerAction.isUseAccelerate.取得しない;
    }

    /// <summary> タッチしたオブジェクトの情報を取得する </summary>
    public virtual void GetTouchInfo(Transform _hit) {

    }

    /// <summary> ギミック以外のbgをタップした時の処理 </summary>
    public virtual void NothingTapFunction() {

    }

    #endregion

    #region "GestureRecognizerの取得情報"

    /// <summary> スワイプしたときの始点、終点、方向を取得 </summary>
    protected virtual void GetSwipeInfo() {
        // Reads the first touch, so callers must make sure at least one touch exists. Only the
        // Began, Moved and Ended phases are handled; Stationary and Canceled change nothing.
        this.playerTouch = Input.GetTouch(0);

        switch(playerTouch.phase) {
            case TouchPhase.Began:

                // A new swipe resets direction to zero, so a tap with no movement ends with a zero
                // vector.
                this.sartPos = playerTouch.position;
                this.direction = Vector2.zero;
                Debug.Log("  sartPos  =========== " + this.sartPos);
                this.StartSwipe();
                break;

            case TouchPhase.Moved:
                // direction is measured from the start point, not from the last frame. Starting at
                // (100,200) and now at (160,190) gives (60,-10).
                this.direction = playerTouch.position - sartPos;
                Debug.Log("  direction  =========== " + this.direction);
                this.Swiping();
                break;

            case TouchPhase.Ended:
                this.endPos = playerTouch.position;
                Debug.Log("  endPos  =========== " + this.endPos);
                this.EndSwipe();
                break;
        }
    }

    /// <summary> テンキーやキー入力の始まりの処理 </summary>
    protected virtual void StartSwipe() {

    }

    /// <summary> テンキーやキー入力の入力中の処理 </summary>
    protected virtual void Swiping() {

    }

    /// <summary> テンキーやキー入力の終了時の処理 </summary>
    protected virtual void EndSwipe() {

    }

    /// <summary> テンキーやキー入力の判定 </summary>
    protected virtual void JudgeSwipe() {

    }

    #endregion スワイプしたときの始点、終点、方向を取得

    #region "ドキュメント"

    /// <summary> テンキーの数値を変える </summary>
    protected virtual void ChangeTenkeyNumber(Transform _hit) {
        // The digit index is read from the object's name. "TenkeyBtnUp" is 11 characters long, so
        // "TenkeyBtnUp2" gives 2; "TenkeyBtnDown" is 13, so "TenkeyBtnDown0" gives 0. A plain
        // "TenkeyBtn3" adds one to digit 3. A suffix that is not a number throws FormatException.
        if(_hit.name.Contains("Up")) {
            int num = int.Parse(_hit.name.Substring(11));
            this.UpTenkeyNumber(num);
        }
        else if(_hit.name.Contains("Down")) {
            int num = int.Parse(_hit.name.Substring(13));
            this.DownTenkeyNumber(num);
        }
        else {
            int num = int.Parse(_hit.name.Replace("TenkeyBtn", string.Empty));
            this.UpTenkeyNumber(num);
        }

    }

    /// <summary> テンキーを＋１する </summary>
    protected virtual void UpTenkeyNumber(int _no) {
        // Counts wrap upward: 9 becomes 10, then resets to 0, and the digit sprite becomes
        // "Joint＿0". _no must be a valid index in both tapTenkeyCount and tenkeyNumber.
        AudioController.Play("入力ボタン_テンキー");
        this.tapTenkeyCount[_no] += 1;

        if(this.tapTenkeyCount[_no] == 10) {
            this.tapTenkeyCount[_no] = 0;
        }
        this.tenkeyNumber[_no].SetSprite("Joint＿" + this.tapTenkeyCount[_no]);
    }

    /// <summary> テンキーを−１する </summary>
    protected virtual void DownTenkeyNumber(int _no) {
        AudioController.Play("入力ボタン_テンキー");
        // Counts wrap downward: 0 becomes -1, then resets to 9.
        this.tapTenkeyCount[_no] -= 1;
        if(this.tapTenkeyCount[_no] == -1) {
            this.tapTenkeyCount[_no] = 9;
        }
        this.tenkeyNumber[_no].SetSprite("Joint＿" + this.tapTenkeyCount[_no]);
    }

    /// <summary> テンキーのアンサーチェック </summary>
    protected virtual void AnswerCheckForTenkey() {
        // The OK button always plays its 0.1-second press effect. SequenceEqual matches only when
        // both arrays have the same length and the same digit at each position, so answer {3,1,4}
        // matches counts {3,1,4} only. A wrong answer causes no action in this method.
        StartCoroutine(MyEffect.PushEffect(this.tnkeyOkBtn, 0.1f));
        if(tenkeyAnswer.SequenceEqual(this.tapTenkeyCount)) {
            this.MatchTenkey();
        }
    }

    /// <summary> 文字入力のアンサーチェック </summary>
    protected virtual bool isTextAnswerMatch() {
        // Passes when the player's input equals any listed answer by ordinal, case-sensitive
        // string comparison. An empty answer list always fails.
        for(int i = 0; i < this.textAnswer.Count; i++) {
            if(this.textAnswer[i] == UiManager.PlayerInput.value) {
                return true;
            }
        }
        return false;
    }

    /// <summary> テンキーのアンサーチェックのアンサーが合っていた時 </summary>
    protected virtual void MatchTenkey() {
        // isTenkeyMatch is set before the buttons are locked, so a stage can read it to know the
        // puzzle is solved.
        AudioController.Play("正解音");
        this.isTenkeyMatch = true;
        this.TenkeyInVail();
    }

    /// <summary>　テンキーのアンサーチェック押せなくする</summary>
    protected virtual void TenkeyInVail() {
        // The loop count comes from tenkeyUpBtn, so tenkeyDownBtn must be at least as long. Null
        // entries in either array are skipped.
        for(int i = 0; i < tenkeyUpBtn.Length; i++) {
            if(this.tenkeyUpBtn[i] != null) {
                this.tenkeyUpBtn[i].InVailCollider();
            }
            if(this.tenkeyDownBtn[i] != null) {
                this.tenkeyDownBtn[i].InVailCollider();
            }
        }
        if(this.tnkeyOkBtn != null) {
            this.tnkeyOkBtn.InVailCollider();
        }
    }

    /// <summary>
    /// Coroutine: must be started with StartCoroutine. It keeps the current speech text, shows a
    /// short "wrong" line, and blocks input with the defence for 0.8 seconds. It then lifts the
    /// defence and puts the kept text back.
    /// </summary>
    protected virtual IEnumerator UnMatcTenkey() {

        string pretext = this.Character.WordsText.text;

        this.Character.SetText("違うみたい。");
        this.BtnManager.EnableDefence();

        yield return new WaitForSeconds(0.8f);

        this.BtnManager.DisableDefece();
        this.Character.SetText(pretext);
    }

    #endregion ドキュメント

    #region "アクションが必要なオブジェクトの動作"

    /// <summary> マルチタップした時の処理 </summary>
    public virtual void MultiTapInfo(Transform _hit) {

    }

    /// <summary> 第一指のオブジェクトの情報を取得する </summary>
    public virtual void GetPrimaryFingerInfo(Transform _hit) {

    }

    /// <summary> 第二指のオブジェクトの情報を取得する </summary>
    public virtual void GetSecoundryFingerInfo(Transform _hit) {

    }

    /// <summary> 宝箱が開いていなかった時にだけ開ける動作 </summary>
    protected virtual void OpenToolBox() {
        // Swaps both sprites to their "_2" frames without reading the current state; toolBox needs
        // at least two entries.
        this.toolBox[0].SetSprite("bg_宝箱_2");
        this.toolBox[1].SetSprite("up_宝箱_2");
    }

    /// <summary> 引き出しを開け閉めする </summary>
    private void ActionDragDrawer(Transform _hit) {
        // A tapped "Open…" drawer closes and a tapped "Close…" drawer opens. Open is checked
        // first.
        if(_hit.name.Contains("Open")) {
            this.CloseDragDrawer(_hit);
        }
        else if(_hit.name.Contains("Close")) {
            this.OpenDragDrawer(_hit);
        }
    }

    /// <summary> ドラッグ宝石屋の引き出し閉じる </summary>
    private void CloseDragDrawer(Transform _hit) {
        // The name without its prefix is the drawer index: "OpenDragDrawer2" gives 2. The open and
        // closed arrays are parallel, so one slot is shown and the other hidden.
        int tapNo = int.Parse(_hit.name.Replace("OpenDragDrawer", string.Empty));
        this.openDragDrawer[tapNo].SetActive(false);
        this.closeDragDrawer[tapNo].SetActive(true);
        AudioController.Play("寝室_薬屋_引き出し_開け閉め");
    }

    /// <summary> ドラッグ宝石屋のの引き出し開ける </summary>
    private void OpenDragDrawer(Transform _hit) {
        int tapNo = int.Parse(_hit.name.Replace("CloseDragDrawer", string.Empty));
        this.openDragDrawer[tapNo].SetActive(true);
        this.closeDragDrawer[tapNo].SetActive(false);
        AudioController.Play("寝室_薬屋_引き出し_開け閉め");
    }

    /// <summary> ヒーローの引き出しを開け閉めする </summary>
    private void ActionHeroDrawer(Transform _hit) {
        // Same open/close switch as the drug-store drawers, using the hero-room arrays.
        if(_hit.name.Contains("Open")) {
            this.CloseHeroDrawer(_hit);
        }
        else if(_hit.name.Contains("Close")) {
            this.OpenHeroDrawer(_hit);
        }
    }

    /// <summary> ヒーローの引き出し閉じる </summary>
    private void CloseHeroDrawer(Transform _hit) {
        // "OpenHeroDrawer1" gives index 1; a suffix that is not a number throws FormatException.
        int tapNo = int.Parse(_hit.name.Replace("OpenHeroDrawer", string.Empty));
        this.openHeroDrawer[tapNo].SetActive(false);
        this.closeHeroDrawer[tapNo].SetActive(true);
        AudioController.Play("寝室_薬屋_引き出し_開け閉め");
    }

    /// <summary> ヒーローの引き出し開ける </summary>
    private void OpenHeroDrawer(Transform _hit) {
        int tapNo = int.Parse(_hit.name.Replace("CloseHeroDrawer", string.Empty));
        this.openHeroDrawer[tapNo].SetActive(true);
        this.closeHeroDrawer[tapNo].SetActive(false);
        AudioController.Play("寝室_薬屋_引き出し_開け閉め");
    }

    /// <summary>　カーテンの開けしめをする</summary>
    protected virtual void OperationCurtain() {
        // isOpenCurtaion starts false, so the first tap switches to the "_2" sprite and marks the
        // curtain open. The sound plays on every switch.
        if(this.isOpenCurtaion) {
            this.curtain.SetSprite("up_カーテン_1");
            this.isOpenCurtaion = false;
        }
        else {
            this.curtain.SetSprite("up_カーテン_2");
            this.isOpenCurtaion = true;
        }
        AudioController.Play("お城のカーテン切り替え");
    }

    #endregion

    #region "2Dタッチ時の処理"

    /// <summary> キャラ会話進める処理 </summary>
    public void CommonTouchAction2D(Transform _2Dhit) {

        // A tap on the advance area while a conversation is set first finishes a text that is
        // still being typed and returns, skipping TouchAction2D. The next tap shows the next line
        // through converSation. With no conversation set, the tap falls through to TouchAction2D.
        if(_2Dhit.name == "WordsAdbance") {
            if(this.converSation != null) {
                if(!this.Character.IsCompleteDispText) {
                    this.Character.ShowAllChar();
                    return;
                }
                this.converSation.Invoke();
            }
        }

        TouchAction2D(_2Dhit);
    }

    #endregion

    /// <summary> タッチ後の処理 </summary>
    protected virtual void TouchAction(Transform _hit) {

    }

    /// <summary> 会話セットアウト処理 </summary>
    protected virtual void TouchAction2D(Transform _hit) {

    }

    #endregion タッチ後の処理

    #region "会話処理"

    /// <summary> 会話の最初のセットアップ </summary>
    protected virtual void SetStartSerif() {

    }

    /// <summary> on serif用 位置情報存続 : num of room </summary>
    protected int loadingNo { get; set; }

    /// <summary> on serif用 位置情報保存 : number of character </summary>
    protected GameTextData.CharaName loadingCharaInfo { get; set; }

    /// <summary> on serif用 顔情報存続 : type of serif </summary>
    protected GameTextData.CharaFaceType loadingFaceInfo { get; set; }

    /// <summary> セリフの場面セット </summary>
    protected void SetLoadDataPlace(int _no, GameTextData.CharaName _name = GameTextData.CharaName.none) {
        // Records which conversation or short-text index and which character the next
        // StageConversation, EventConversation, UnknownSerif or RockManSerif call reads.
        this.loadingNo = _no;
        this.loadingCharaInfo = _name;
    }

    #region "メイン軸の会話"

    /// <summary> ステージの重要な会話 </summary>
    protected virtual void StageConversation() {
        // Shows line serifCount of stage conversation loadingNo, setting speaker and face before
        // the text. serifCount is not changed here; without a counter delegate, every advance
        // shows the same line again.
        string sayText = this.LoadStageConversation(this.loadingNo, this.serifCount);
        GameTextData.CharaName charaName = this.LoadStageConversationChara(this.loadingNo, this.serifCount);
        GameTextData.CharaFaceType faceType = this.LoadStageFace(this.loadingNo, this.serifCount);
        this.SendCharacterInfo(charaName, faceType);
        this.Character.SetText(sayText);

        if(this.conversationCounter != null) {
            this.conversationCounter.Invoke();
        }
    }

    /// <summary> イベントの会話 </summary>
    protected void EventConversation() {
        // Same as StageConversation, but reads the conversation from the table of the character
        // stored by SetLoadDataPlace.
        string sayText = this.LoadCharacterConversation(this.loadingCharaInfo, this.loadingNo, this.serifCount);
        GameTextData.CharaName charaName = this.LoadCharacterConversationChara(this.loadingCharaInfo, this.loadingNo, this.serifCount);
        GameTextData.CharaFaceType faceType = this.LoadCharacterConversationFace(this.loadingCharaInfo, this.loadingNo, this.serifCount);
        this.SendCharacterInfo(charaName, faceType);
        this.Character.SetText(sayText);

        if(this.conversationCounter != null) {
            this.conversationCounter.Invoke();
        }
    }

    /// <summary> 会話場面セット </summary>
    protected void SetConversaion(System.Action _serif, System.Action _counter) {
        // A null line delegate is ignored and leaves any current conversation in place. Otherwise
        // both delegates are stored and the first line is shown at once. Later taps on the advance
        // area call the line delegate again.
        if(_serif == null) {
            return;
        }
        this.converSation = _serif;
        this.conversationCounter = _counter;

        this.converSation.Invoke();
    }

    /// <summary> 会話セット解除・リセット </summary>
    protected void ResetConversation() {
        // Clears the counter and both delegates, so taps on the advance area stop stepping the
        // conversation.
        this.serifCount = 0;
        this.converSation = null;
        this.conversationCounter = null;
    }

    #endregion メイン軸の会話

    #region "ランダム単発会話"

    /// <summary> 単発共通のセリフ </summary>
    protected void LoadSetCommonCharaSerif(int _no) {
        // Index into the common short-text table; an index past its end throws.
        string sayText = this.LoadCommomSerif(_no);
        GameTextData.CharaName charaName = this.LoadCommomSerifChara(_no);
        GameTextData.CharaFaceType faceType = this.LoadCommomSerifFace(_no);
        this.SendCharacterInfo(charaName, faceType);
        this.Character.SetText(sayText);
    }

    /// <summary> 単発のステージ毎の固有のセリフ </summary>
    protected void LoadSetStageCharaSerif(int _no) {
        // The index is relative to the current stage's table, so entry 1 is a different line in
        // each stage.
        string sayText = this.LoadStageSerif(_no);
        GameTextData.CharaName charaName = this.LoadStageSerifChara(_no);
        GameTextData.CharaFaceType faceType = this.LoadStageSerifFace(_no);
        this.SendCharacterInfo(charaName, faceType);
        this.Character.SetText(sayText);
    }

    #endregion

    #region "汎用"

    /// <summary> 取得したText情報、顔情報から表示する </summary>
    protected void SendCharacterInfo(GameTextData.CharaName _name, GameTextData.CharaFaceType _faceType = GameTextData.CharaFaceType.通常) {
        // The face defaults to 通常 and is assigned before SetCharacter is called.
        this.Character.FaceType = _faceType;
        this.Character.SetCharacter(_name);
    }

    /// <summary>
    /// Picks the speaker from the first keyword found in the tapped name, in this order. A name
    /// with none of them shows nothing.
    /// </summary>
    private void SetCharactorsSerif(Transform _hit) {
        if(_hit.name.Contains("VillagerA")) {
            this.VillagerASerif();
        }
        else if(_hit.name.Contains("VillagerB")) {
            this.VillagerBSerif();
        }
        else if(_hit.name.Contains("Eliena")) {
            this.ElinaSerif();
        }
        else if(_hit.name.Contains("Master")) {
            this.MasterSerif();
        }
        else if(_hit.name.Contains("Alon")) {
            this.AlonSerif();
        }
        else if(_hit.name.Contains("Elieza")) {
            this.EliezaBSerif();
        }
        else if(_hit.name.Contains("Father")) {
            this.FatherSerif();
        }
        else if(_hit.name.Contains("Kight")) {
            this.KightSerif();
        }
        else if(_hit.name.Contains("King")) {
            this.KingSerif();
        }
        else if(_hit.name.Contains("Unknown")) {
            this.UnknownSerif();
        }
        else if(_hit.name.Contains("RockMan")) {
            this.RockManSerif();
        }
        else if(_hit.name.Contains("Wizard")) {
            this.WizardSerif();
        }
        else if(_hit.name.Contains("Warrior")) {
            this.WarriorSerif();
        }
    }

    /// <summary>
    /// Empty here; stages with this character override it.
    /// </summary>
    protected virtual void WizardSerif() {

    }

    /// <summary>
    /// Empty here; stages with this character override it.
    /// </summary>
    protected virtual void WarriorSerif() {

    }

    /// <summary>
    /// The village location chooses a block of three short texts. Random.Range with ints excludes
    /// the upper bound, so 自宅 picks 0–2, 酒場 3–5 and 教会 6–8. Any other location shows the empty
    /// string. The text is shown before the speaker is set.
    /// </summary>
    protected virtual void VillagerASerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        if(this.placeVillagerA == GameTextData.PlaceVillagerA.自宅) {
            randSerif = Random.Range(0, 3);
            serifText = this.LoadCharacterSerif(GameTextData.CharaName.村人A, randSerif);
        }
        else if(this.placeVillagerA == GameTextData.PlaceVillagerA.酒場) {
            randSerif = Random.Range(3, 6);
            serifText = this.LoadCharacterSerif(GameTextData.CharaName.村人A, randSerif);
        }
        else if(this.placeVillagerA == GameTextData.PlaceVillagerA.教会) {
            randSerif = Random.Range(6, 9);
            serifText = this.LoadCharacterSerif(GameTextData.CharaName.村人A, randSerif);
        }

        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.村人A);
    }

    /// <summary>
    /// Picks one of short texts 0–2 for this character at random.
    /// </summary>
    protected virtual void VillagerBSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        randSerif = Random.Range(0, 3);
        serifText = this.LoadCharacterSerif(GameTextData.CharaName.村人B, randSerif);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.村人B);
    }

    /// <summary>
    /// Random short text 0–2, shown as an up-serif before the speaker is set.
    /// </summary>
    protected virtual void ElinaSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        randSerif = Random.Range(0, 3);
        serifText = this.LoadCharacterSerif(GameTextData.CharaName.町娘のエリーナ, randSerif);

        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.町娘のエリーナ);
    }

    /// <summary>
    /// Random short text 0–2 from the bar master's table.
    /// </summary>
    protected virtual void MasterSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        randSerif = Random.Range(0, 3);
        serifText = this.LoadCharacterSerif(GameTextData.CharaName.酒場のマスター, randSerif);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.酒場のマスター);
    }

    /// <summary>
    /// Up to stage 10, including a scene left at NowStage 0, the ill shopkeeper's fixed entry 3 is
    /// used. From stage 11 a random entry 0–2 of the healthy shopkeeper's table is used. Here the
    /// speaker is set before the text.
    /// </summary>
    protected virtual void AlonSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        if(this.NowStage <= 10) {
            this.SendCharacterInfo(GameTextData.CharaName.道具屋_病気);
            randSerif = 3;
            serifText = this.LoadCharacterSerif(GameTextData.CharaName.道具屋_病気, randSerif);
        }
        else {
            this.SendCharacterInfo(GameTextData.CharaName.道具屋);
            randSerif = Random.Range(0, 3);
            serifText = this.LoadCharacterSerif(GameTextData.CharaName.道具屋, randSerif);
        }

        this.Character.EnableUpSerif(serifText);
    }

    /// <summary>
    /// Random short text 0–2 from the drug-store table.
    /// </summary>
    protected virtual void EliezaBSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        randSerif = Random.Range(0, 3);
        serifText = this.LoadCharacterSerif(GameTextData.CharaName.薬屋, randSerif);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.薬屋);
    }

    /// <summary>
    /// Random short text 0–2 from the priest's table.
    /// </summary>
    protected virtual void FatherSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        randSerif = Random.Range(0, 3);
        serifText = this.LoadCharacterSerif(GameTextData.CharaName.神父, randSerif);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.神父);
    }

    /// <summary>
    /// Random short text 0–2 from the knight's table.
    /// </summary>
    protected virtual void KightSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        randSerif = Random.Range(0, 3);
        serifText = this.LoadCharacterSerif(GameTextData.CharaName.王家の騎士, randSerif);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.王家の騎士);
    }

    /// <summary>
    /// Random short text 0–2 from the king's table.
    /// </summary>
    protected virtual void KingSerif() {
        int randSerif = 0;
        string serifText = string.Empty;
        randSerif = Random.Range(0, 3);
        serifText = this.LoadCharacterSerif(GameTextData.CharaName.王様, randSerif);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.王様);
    }

    /// <summary>
    /// The index comes from loadingNo, so a stage must call SetLoadDataPlace before this character
    /// is tapped.
    /// </summary>
    protected virtual void UnknownSerif() {
        string serifText = this.LoadCharacterSerif(GameTextData.CharaName.謎の男, this.loadingNo);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.謎の男);
    }

    /// <summary>
    /// Also indexed by loadingNo, like UnknownSerif.
    /// </summary>
    protected virtual void RockManSerif() {
        string serifText = this.LoadCharacterSerif(GameTextData.CharaName.石の人, this.loadingNo);
        this.Character.EnableUpSerif(serifText);
        this.SendCharacterInfo(GameTextData.CharaName.石の人);
    }

    /// <summary> 会話の数を提供する </summary>
    protected int GetSerifLength(int _no) {
        // Returns the last valid line index, not the count: a conversation with 5 lines gives 4.
        // This makes it suitable for comparison with serifCount in a counter delegate.
        return this.StageSerifData.Conversation[_no].longText.Count - 1;
    }

    /// <summary> キャラの会話の数を提供する </summary>
    protected int GetCharaSeirfLength(GameTextData.CharaName _name, int _no) {
        // Character tables are found through GetCharacterNo. As with GetSerifLength, the result is
        // count minus one.
        return this.CharaSerifData[EscapeGameData.EscapeGame.GetCharacterNo(_name)].Conversation[_no].longText.Count - 1;
    }

    /// <summary> 会話のキャラ情報を提供する </summary>
    protected GameTextData.CharaName GetConversationChara(int _oneNo, int _twoNo) {
        // First index picks the conversation, second the line within it.
        return this.StageSerifData.Conversation[_oneNo].longText[_twoNo].Chara;
    }

    /// <summary> 会話のキャラ情報を提供する </summary>
    protected GameTextData.CharaName GetStageChara(int _no) {
        return this.StageSerifData.ShortTextData[_no].Chara;
    }

    /// <summary> 会話の顔情報を提供する </summary>
    protected GameTextData.CharaFaceType GetStageFace(int _no) {
        return this.StageSerifData.ShortTextData[_no].Face;
    }

    #region "アイテムの単発会話"

    /// <summary> 共通単発セリフテキスト情報を保存 </summary>
    protected string LoadCommomSerif(int _no) {
        // These readers index the tables directly; an index outside a table throws.
        return this.CommonSerifData.ShortTextData[_no].Serif;
    }

    /// <summary> 共通単発セリフキャラ情報を保存 </summary>
    protected GameTextData.CharaName LoadCommomSerifChara(int _no) {
        return this.CommonSerifData.ShortTextData[_no].Chara;
    }

    /// <summary> 共通単発セリフ顔情報を保存 </summary>
    protected GameTextData.CharaFaceType LoadCommomSerifFace(int _no) {
        return this.CommonSerifData.ShortTextData[_no].Face;
    }

    /// <summary> ステージ固有単発セリフテキスト情報を保存 </summary>
    protected string LoadStageSerif(int _no) {
        return this.StageSerifData.ShortTextData[_no].Serif;
    }

    /// <summary> ステージ固有単発セリフキャラ情報を保存 </summary>
    protected GameTextData.CharaName LoadStageSerifChara(int _no) {
        return this.StageSerifData.ShortTextData[_no].Chara;
    }

    /// <summary> ステージ固有単発セリフ顔情報を保存 </summary>
    protected GameTextData.CharaFaceType LoadStageSerifFace(int _no) {
        return this.StageSerifData.ShortTextData[_no].Face;
    }

    #endregion "アイテムの単発会話"


    #region "会話"

    #region "共通の会話"

    /// <summary> 共通会話セリフを場所ごとに分けて保存 </summary>
    protected string LoadCommonConversation(int _oneNo, int _twoNo) {
        // Common conversations use the same two-level indexing as stage conversations:
        // conversation, then line.
        return this.CommonSerifData.Conversation[_oneNo].longText[_twoNo].Serif;
    }

    /// <summary> 共通会話キャラ情報を保存 </summary>
    protected GameTextData.CharaName LoadCommonConversationChara(int _oneNo, int _twoNo) {
        return this.CommonSerifData.Conversation[_oneNo].longText[_twoNo].Chara;
    }

    /// <summary> 共通会話キャラ顔情報を保存 </summary>
    protected GameTextData.CharaFaceType LoadCommonFace(int _oneNo, int _twoNo) {
        return this.CommonSerifData.Conversation[_oneNo].longText[_twoNo].Face;
    }

    #endregion "共通の会話"

    #region "ステージ固有会話の動作"

    /// <summary> ステージ固有会話セリフを場所ごとに分けて保存 </summary>
    protected string LoadStageConversation(int _oneNo, int _twoNo) {
        // The readers used by StageConversation, with loadingNo as the first index and serifCount
        // as the second.
        return this.StageSerifData.Conversation[_oneNo].longText[_twoNo].Serif;
    }

    /// <summary> ステージ固有会話キャラ情報を保存 </summary>
    protected GameTextData.CharaName LoadStageConversationChara(int _oneNo, int _twoNo) {
        return this.StageSerifData.Conversation[_oneNo].longText[_twoNo].Chara;
    }

    /// <summary> ステージ固有会話キャラ顔情報を保存 </summary>
    protected GameTextData.CharaFaceType LoadStageFace(int _oneNo, int _twoNo) {
        return this.StageSerifData.Conversation[_oneNo].longText[_twoNo].Face;
    }

    #endregion "ステージ固有会話の動作"

    #region "キャラ固有単発の会話"

    /// <summary> キャラ単発ステージ固有会話セリフを場所ごとに分けて保存 </summary>
    protected string LoadCharacterConversation(GameTextData.CharaName _name, int _oneNo, int _twoNo) {
        // The readers used by EventConversation; GetCharacterNo turns the character name into its
        // table index.
        return this.CharaSerifData[EscapeGameData.EscapeGame.GetCharacterNo(_name)].Conversation[_oneNo].longText[_twoNo].Serif;
    }

    /// <summary> キャラ単発ステージ固有会話キャラ情報を保存 </summary>
    protected GameTextData.CharaName LoadCharacterConversationChara(GameTextData.CharaName _name, int _oneNo, int _twoNo) {
        return this.CharaSerifData[EscapeGameData.EscapeGame.GetCharacterNo(_name)].Conversation[_oneNo].longText[_twoNo].Chara;
    }

    /// <summary> キャラ単発ステージ固有会話キャラ顔情報を保存 </summary>
    protected GameTextData.CharaFaceType LoadCharacterConversationFace(GameTextData.CharaName _name, int _oneNo, int _twoNo) {
        return this.CharaSerifData[EscapeGameData.EscapeGame.GetCharacterNo(_name)].Conversation[_oneNo].longText[_twoNo].Face;
    }

    #endregion "キャラ固有単発の会話"

    #region "ステージ固有キャラ単発の会話"

    /// <summary> キャラ単発ステージ固有会話セリフを場所ごとに分けて保存 </summary>
    protected string LoadCharacterSerif(GameTextData.CharaName _name, int _no) {
        // The readers behind the tap serifs of villagers and other characters.
        return this.CharaSerifData[EscapeGameData.EscapeGame.GetCharacterNo(_name)].ShortTextData[_no].Serif;
    }

    /// <summary> キャラ単発ステージ固有会話キャラ情報を保存 </summary>
    protected GameTextData.CharaName LoadCharacterSerifChara(GameTextData.CharaName _name, int _no) {
        return this.CharaSerifData[EscapeGameData.EscapeGame.GetCharacterNo(_name)].ShortTextData[_no].Chara;
    }

    /// <summary> キャラ単発ステージ固有会話キャラ顔情報を保存 </summary>
    protected GameTextData.CharaFaceType LoadCharacterSerifFace(GameTextData.CharaName _name, int _no) {
        return this.CharaSerifData[EscapeGameData.EscapeGame.GetCharacterNo(_name)].ShortTextData[_no].Face;
    }

    #endregion "ステージ固有キャラ単発の会話"

    #endregion "会話"

    #region "ギミックが動いた時の会話"

    /// <summary> ギミックが動いた時の会話出来事の種類を入力 </summary>
    public virtual void GimmicUpSerifs(string _name) {
        // Called for every tap from CommonTouchAction, so most names match nothing. It is skipped
        // while name serifs are off or a conversation is running. Names are matched exactly, and
        // PerGimmicUpSerif is always called after the chain.
        if(this.setModeForGimmic == OnUpSerif.OFF) {
            return;
        }
        if(this.Character.isConverSation) {
            return;
        }
        if(_name == "UpHeroShelf") {
            this.HeroRoomShelfSerif();
        }
        else if(_name == "UpHeroDrawer") {
            this.HeroRoomDrawerSerif();
        }
        else if(_name == "UpHeroDesk") {
            this.HeroRoomTableSerif();
        }
        else if(_name == "UpHeroClock") {
            this.HeroRoomClockSerif();
        }
        else if(_name == "UpToolBox") {
            this.ToolStoreBoxSerif();
        }
        else if(_name == "UpToolShelf") {
            this.ToolStoreShelfSerif();
        }
        else if(_name == "UpAccountBook") {
            this.ToolStoreBookSerif();
        }
        else if(_name == "UpDragShelf") {
            this.DragStoreShelfSerif();
        }
        else if(_name == "UpDragDrawer") {
            this.DragStoreDrawerSerif();
        }
        else if(_name == "UpDragBarrel") {
            this.DragStoreBarrelSerif();
        }
        else if(_name == "UpWoodBox") {
            this.BarWoodBoxSerif();
        }
        else if(_name == "UpNoticeBoard") {
            this.BarNoticeBoardSerif();
        }
        else if(_name == "UpWineShelf") {
            this.BarWineShelfSerif();
        }
        else if(_name == "UpChurchChair") {
            this.ChurchChairSerif();
        }
        else if(_name == "UpChurchDesk") {
            this.ChurchDeskSerif();
        }
        else if(_name == "UpCastleCarpet") {
            this.CastleCarpetSerif();
        }
        else if(_name == "UpCastleCurtain") {
            this.CastleCurtainSerif();
        }

        this.PerGimmicUpSerif(_name);
    }

    /// <summary> 各ステージごとの特殊なギミックに対応 </summary>
    protected virtual void PerGimmicUpSerif(string _name) {
        // Repeats the same two checks, so an override or direct call still respects them.
        if(setModeForGimmic == OnUpSerif.OFF) {
            return;
        }
        if(this.Character.isConverSation) {
            return;
        }

        // Names are matched exactly. "UpWordTenkey" only gives a serif on stage 22; other names
        // are not limited by stage here.
        if(_name == "UpDrugStoreDoor") {
            St1UpDragStoreDoor();
        }
        else if(_name == "UpItemBox") {
            St3HeroRoomBoxSerif();
        }
        else if(_name == "UpDragDrawerst6") {
            St6DragStoreDrawerSerif();
        }
        else if(_name == "Upst9BarBox") {
            St9BarBoxSerif();
        }
        else if(_name == "UpMagicBook") {
            St10MagicBookSerif();
        }
        else if(_name == "UpSt11TownBox") {
            St11TownBoxSerif();
        }
        else if(_name == "UpSt15HeroRoomBox") {
            St15HeroRoomBoxSerif();
        }
        else if(_name == "UpSt16IntoBarrelBox") {
            St16IntoBarrelBoxSerif();
        }
        else if(_name == "UpStoneBox") {
            St19HardBoxSerif();
        }
        else if(_name == "UpProtectedBag") {
            St19BagSerif();
        }
        else if(_name == "UpBagTenkey") {
            St19TenkeySerif();
        }
        else if(_name == "UpSt21ProtectedBox") {
            St21PeotectBoxSerif();
        }
        else if(_name == "UpCurseBox") {
            St21CuseBoxSerif();
        }
        else if(_name == "UpWordTenkey" && this.NowStage == 22) {
            St22TenkeySerif();
        }
        else if(_name == "UpGame") {
            St25GameSerif();
        }
    }

    #endregion ギミックが動いた時の会話

    #region "アイテムを拾った時の会話"

    /// <summary> アイテムを拾った時の会話出来事の種類を入力 </summary>
    public virtual void ItemUpSerifs(string _name) {
        // Skipped while item serifs are off or a conversation is running; otherwise it hands the
        // item name to the per-stage mapping.
        if(setModeForItemUp == OnUpSerif.OFF) {
            return;
        }
        if(this.Character.isConverSation) {
            return;
        }

        this.PerStageItemUpSerif(_name);
    }

    /// <summary> 各ステージごとのアイテムに対応 </summary>
    protected virtual void PerStageItemUpSerif(string _name) {
        if(setModeForItemUp == OnUpSerif.OFF) {
            return;
        }
        if(this.Character.isConverSation) {
            return;
        }
        // Item names are matched exactly. The three stage 13 glass names share one serif, and
        // "st20itemarmor" calls St19ItemArmor.
        if(_name == "st3item_rosary") {
            this.St3Rosary();
        }
        else if(_name == "st3itemLeter") {
            this.St3ItemPaper();
        }
        else if(_name == "st4item_Cloth") {
            this.St4Cloth();
        }
        else if(_name == "st5itemjewel") {
            this.St5JewelSerif();
        }
        else if(_name == "st6itemCup") {
            this.St6HotMilk();
        }
        else if(_name == "st6itemBook") {
            this.St6DragBook();
        }
        else if(_name == "st7itemLeaf") {
            this.St7Leaf();
        }
        else if(_name == "st8itemHnadLens") {
            this.St8Lens();
        }
        else if(_name == "st8itemCloth") {
            this.St8Cloth();
        }
        else if(_name == "st8clothClock") {
            this.St8UpClothClock();
        }
        else if(_name == "st8itemKey") {
            this.St8HerosKey();
        }
        else if(_name == "st8itemLeaf") {
            this.St8Leaf();
        }
        else if(_name == "st9itemWine") {
            this.St9StrongWine();
        }
        else if(_name == "st9itemLeaf") {
            this.St9Leaf();
        }
        else if(_name == "st10itemInvisiblebox0") {
            this.St10UnVisibleBox();
        }
        else if(_name == "st10itemInvisiblebox1") {
            this.St10VisibleBox();
        }
        else if(_name == "st10itemLeaf") {
            this.St10Leaf();
        }
        else if(_name == "st11questitem") {
            this.St11QuestItem();
        }
        else if(_name == "st12bottle0") {
            this.St12EmptyBottle();
        }
        else if(_name == "st12bottle1") {
            this.St12InToDragBottle();
        }
        else if(_name == "st12questitem") {
            this.St12QuestItem();
        }
        else if(_name == "st13itemGlass") {
            this.St13Glass();
        }
        else if(_name == "st13itemGlassTop") {
            this.St13Glass();
        }
        else if(_name == "st13itemGlassBottom") {
            this.St13Glass();
        }
        else if(_name == "st13questitem") {
            this.St13QuestItem();
        }
        else if(_name == "st14itemprotectcheese") {
            this.St14LopeBox();
        }
        else if(_name == "st14itemcheese_B") {
            this.St14CheeseCenter();
        }
        else if(_name == "st14itemcheese_L") {
            this.St14CheeseLeft();
        }
        else if(_name == "st14itemcheese_R") {
            this.St14CheeseRight();
        }
        else if(_name == "st14questitem") {
            this.St14QuestItem();
        }
        else if(_name == "st15itemPhone") {
            this.St15ItemPhone();
        }
        else if(_name == "st15questitem") {
            this.St15QuestItem();
        }
        else if(_name == "st16ItemHintMemo") {
            this.St16Memo();
        }
        else if(_name == "st16questitem") {
            this.St16QuestItem();
        }
        else if(_name == "st17itemBook") {
            this.St17CloseBook();
        }
        else if(_name == "st17itemBook1") {
            this.St17OpenBook();
        }
        else if(_name == "st17questitem") {
            this.St17QuestItem();
        }
        else if(_name == "st18ItemBox") {
            this.St18ItemBox();
        }
        else if(_name == "st18questitem") {
            this.St18QuestItem();
        }
        else if(_name == "st19itemDragStone") {
            this.St19DragItem();
        }
        else if(_name == "st19questitem") {
            this.St19QuestItem();
        }
        else if(_name == "st20itemarmor") {
            this.St19ItemArmor();
        }
        else if(_name == "st20questitem") {
            this.St20QuestItem();
        }
        else if(_name == "st21itemKey") {
            this.St21ItemKey();
        }
        else if(_name == "st21questitem") {
            this.St21QuestItem();
        }
        else if(_name == "st22itemKey") {
            this.St22ItemStarKey();
        }
        else if(_name == "st22itemBone") {
            this.St22ItemBone();
        }
        else if(_name == "st22questitem") {
            this.St22QuestItem();
        }
        else if(_name == "st22itemBox") {
            this.St22ItemBox();
        }
        else if(_name == "st23itemAccessory") {
            this.St23ItemAccessory();
        }
        else if(_name == "st23questitem") {
            this.St23QuestItem();
        }
        else if(_name == "st24itemArrow") {
            this.St24ItemArrow();
        }
        else if(_name == "st24itemBow") {
            this.St24ItemBow();
        }
        else if(_name == "st24itemBowAndArrow") {
            this.St24ItemArrowAndBow();
        }
        else if(_name == "st24questitem") {
            this.St24QuestItem();
        }
        else if(_name == "st25itemProtectIce") {
            this.St25ItemIce();
        }
        else if(_name == "st25itemProtectBox") {
            this.St25ItemHardBox();
        }
        else if(_name == "st25itemProtectMemo") {
            this.St25ItemMemoLope();
        }
        else if(_name == "st25itemmemo") {
            this.St25ItemMemo();
        }
    }

    #endregion アイテムを拾った時の会話

    #region "ステージ毎に会話が発生する出来事"

    /// <summary> 進行不能にならないための保険の会話 </summary>
    protected virtual void WordTenkeySerif() {
        // Fixed text and a worried hero face, not read from the serif tables, so it works whatever
        // a stage's data holds.
        this.Character.SetText("答えはなんだろう…");
        this.SendCharacterInfo(GameTextData.CharaName.勇者, GameTextData.CharaFaceType.困り);
    }

    #region "ギミック"

    /// <summary> ステージ１ 結婚指輪 ギミック </summary>
    protected virtual void HeroRoomShelfSerif() {
        // Shared gimmicks show fixed entries 0–16 of the common short-text table. Entry 1 is also
        // the line SetLastSerif shows.
        this.LoadSetCommonCharaSerif(0);
    }

    /// <summary> ステージ１ 結婚指輪 ギミック </summary>
    protected virtual void HeroRoomDrawerSerif() {
        this.LoadSetCommonCharaSerif(1);
    }

    /// <summary> ステージ１ 結婚指輪 ギミック </summary>
    protected virtual void HeroRoomTableSerif() {
        this.LoadSetCommonCharaSerif(2);
    }

    /// <summary> ステージ１ 結婚指輪 ギミック </summary>
    protected virtual void HeroRoomClockSerif() {
        this.LoadSetCommonCharaSerif(3);
    }

    /// <summary> ステージ２ ないしょの器具 ギミック </summary>
    protected virtual void ToolStoreBoxSerif() {
        this.LoadSetCommonCharaSerif(4);
    }

    /// <summary> ステージ２ ないしょの器具 ギミック </summary>
    protected virtual void ToolStoreShelfSerif() {
        this.LoadSetCommonCharaSerif(5);
    }

    /// <summary> ステージ２ ないしょの器具 ギミック </summary>
    protected virtual void ToolStoreBookSerif() {
        this.LoadSetCommonCharaSerif(6);
    }

    /// <summary> ステージ６ドラッグ秘宝 ギミック </summary>
    protected virtual void DragStoreShelfSerif() {
        this.LoadSetCommonCharaSerif(7);
    }

    /// <summary> ステージ６ドラッグ秘宝 ギミック </summary>
    protected virtual void DragStoreDrawerSerif() {
        this.LoadSetCommonCharaSerif(8);
    }

    /// <summary> ステージ６ ドラッグ秘宝 の樽 ギミック </summary>
    protected virtual void DragStoreBarrelSerif() {
        this.LoadSetCommonCharaSerif(9);
    }

    /// <summary> ステージ９ 死中に活 ギミック </summary>
    protected virtual void BarWoodBoxSerif() {
        this.LoadSetCommonCharaSerif(10);
    }

    /// <summary> ステージ９ 死中に活 ギミック </summary>
    protected virtual void BarNoticeBoardSerif() {
        this.LoadSetCommonCharaSerif(11);
    }


    /// <summary> ステージ９ 死中に活 ギミック </summary>
    protected virtual void BarWineShelfSerif() {
        this.LoadSetCommonCharaSerif(12);
    }

    /// <summary> ステージ１３ 信じる者は救われる ギミック </summary>
    protected virtual void ChurchChairSerif() {
        this.LoadSetCommonCharaSerif(13);
    }

    /// <summary> ステージ１３ 信じる者は救われる ギミック </summary>
    protected virtual void ChurchDeskSerif() {
        this.LoadSetCommonCharaSerif(14);
    }

    /// <summary> ステージ２５ 魔王の気配 ギミック </summary>
    protected virtual void CastleCarpetSerif() {
        this.LoadSetCommonCharaSerif(15);
    }

    /// <summary> ステージ２５ 魔王の気配 ギミック </summary>
    protected virtual void CastleCurtainSerif() {
        this.LoadSetCommonCharaSerif(16);
    }

    /// <summary> ステージ１　寝室に戻して休息をしなさい ギミック </summary>
    protected virtual void St1UpDragStoreDoor() {
        // Stage-specific gimmicks read the current stage's short-text table, so the same index
        // means a different line in each stage.
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ３　ロザリオと仕込みステッキ ギミック </summary>
    protected virtual void St3HeroRoomBoxSerif() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ６　ドラッグ秘宝 ギミック </summary>
    protected virtual void St6DragStoreDrawerSerif() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ９　死ち中に活 ギミック </summary>
    protected virtual void St9BarBoxSerif() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ１０　まじかる☆ブック ギミック </summary>
    protected virtual void St10MagicBookSerif() {
        this.LoadSetStageCharaSerif(3);
    }

    /// <summary> ステージ１１　町娘の好意と悪戯 ギミック </summary>
    protected virtual void St11TownBoxSerif() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ１５　クールに解決策を関さ給え ギミック </summary>
    protected virtual void St15HeroRoomBoxSerif() {
    }

    /// <summary> ステージ１６　君を必要としている ギミック </summary>
    protected virtual void St16IntoBarrelBoxSerif() {
        this.LoadSetStageCharaSerif(3);
    }

    /// <summary> ステージ１９　手強い砕力を持ち上げる ギミック </summary>
    protected virtual void St19HardBoxSerif() {
        this.LoadSetStageCharaSerif(3);
    }

    /// <summary> ステージ１９　手強い砕力を持ち上げる ギミック</summary>
    protected virtual void St19BagSerif() {
        this.LoadSetStageCharaSerif(4);
    }

    /// <summary> ステージ１９　手強い砕力を持ち上げる ギミック</summary>
    protected virtual void St19TenkeySerif() {
        this.LoadSetStageCharaSerif(5);
    }

    /// <summary> ステージ２１　防具屋の老人と納豆とガラスの靴 ギミック </summary>
    protected virtual void St21CuseBoxSerif() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ２１　防具屋の老人と納豆とガラスの靴 ギミック </summary>
    protected virtual void St21PeotectBoxSerif() {
        this.LoadSetStageCharaSerif(4);
    }

    /// <summary> ステージ２２　思い出の泡と言霊の星 ギミック </summary>
    protected virtual void St22TenkeySerif() {
        this.LoadSetStageCharaSerif(4);
    }

    /// <summary> ステージ２５　魔王の気配 ギミック</summary>
    protected virtual void St25GameSerif() {
        this.LoadSetStageCharaSerif(4);
    }

    #endregion ギミック

    #region "出来事"

    /// <summary> ステージ３　ロザリオと仕込みステッキ アイテム </summary>
    protected virtual void St3Rosary() {
        this.LoadSetStageCharaSerif(0);
    }

    /// <summary> ステージ３　ロザリオと仕込みステッキ アイテム </summary>
    protected virtual void St3ItemPaper() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ４　魔法少女になるしか無かった アイテム </summary>
    protected virtual void St4Cloth() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St4MateriaStick() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ５　神秘のジュエリー アイテム </summary>
    protected virtual void St5JewelSerif() {
        // Reads the priest's character table (entry 4) instead of the stage table, and sets the
        // text before the speaker.
        this.Character.SetText(LoadCharacterSerif(GameTextData.CharaName.神父, 4));
        SendCharacterInfo(GameTextData.CharaName.神父);
    }

    /// <summary> ステージ６　ドラッグ秘宝 アイテム </summary>
    protected virtual void St6HotMilk() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St6DragBook() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ７　やさしさのハーブ ステキな贈り物を届けよう アイテム </summary>
    protected virtual void St7Cloth() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St7Leaf() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ８　英雄の遺し物を探し出せ！ </summary>
    protected virtual void St8Lens() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St8Cloth() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St8UpClothClock() {
        this.LoadSetStageCharaSerif(2);
    }

    protected virtual void St8HerosKey() {
        this.LoadSetStageCharaSerif(3);
    }

    protected virtual void St8Leaf() {
        this.LoadSetStageCharaSerif(4);
    }

    /// <summary> ステージ9 死ち中に活 </summary>
    protected virtual void St9StrongWine() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St9Leaf() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ10　君はまほら☆少女の力を知るか </summary>
    protected virtual void St10UnVisibleBox() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St10VisibleBox() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St10Leaf() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ１１　その人はメガネと共に現れた </summary>
    protected virtual void St11QuestItem() {
        this.LoadSetStageCharaSerif(0);
    }

    /// <summary> ステージ１２　伝説戦士は自ら戦いに出ない </summary>
    protected virtual void St12EmptyBottle() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St12InToDragBottle() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St12QuestItem() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ１３　信じる者は救われる </summary>
    protected virtual void St13Glass() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St13QuestItem() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ１４、空犬の勤め </summary>
    protected virtual void St14LopeBox() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St14CheeseCenter() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St14CheeseLeft() {
        this.LoadSetStageCharaSerif(2);
    }

    protected virtual void St14CheeseRight() {
        this.LoadSetStageCharaSerif(3);
    }

    protected virtual void St14QuestItem() {
        this.LoadSetStageCharaSerif(4);
    }

    /// <summary> ステージ１５、クールに解決策を関さ給え </summary>
    protected virtual void St15ItemPhone() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St15QuestItem() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ１６、君を必要としている </summary>
    protected virtual void St16Memo() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St16QuestItem() {
        this.LoadSetStageCharaSerif(4);
    }

    /// <summary> ステージ１７、大魔法使いの呪文の書 </summary>
    protected virtual void St17CloseBook() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St17OpenBook() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St17QuestItem() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ１８　石化した教主様 </summary>
    protected virtual void St18ItemBox() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St18QuestItem() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary> ステージ１９　手強い砕力を持ち上げる </summary>
    protected virtual void St19DragItem() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St19QuestItem() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ２０　我、鎧戦士者ぞ、盾を視たり！ </summary>
    protected virtual void St19ItemArmor() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St20QuestItem() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ２１　防具屋の老人と納豆とガラスの靴 </summary>
    protected virtual void St21ItemKey() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St21QuestItem() {
        this.LoadSetStageCharaSerif(1);
    }

    /// <summary> ステージ２２　思い出の泡と言霊の星 </summary>
    protected virtual void St22ItemStarKey() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St22ItemBone() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St22QuestItem() {
        this.LoadSetStageCharaSerif(2);
    }

    protected virtual void St22ItemBox() {
        // Unlike the other stage 22 items, this uses common short text 21.
        this.LoadSetCommonCharaSerif(21);
    }

    /// <summary> ステージ23　閉じ籠ったプリンセス </summary>
    protected virtual void St23ItemAccessory() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St23QuestItem() {
        this.LoadSetStageCharaSerif(2);
    }

    /// <summary>　ステージ24　堕天使の落し物 </summary>
    protected virtual void St24ItemArrow() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St24ItemBow() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St24ItemArrowAndBow() {
        this.LoadSetStageCharaSerif(2);
    }

    protected virtual void St24QuestItem() {
        this.LoadSetStageCharaSerif(3);
    }

    /// <summary> 　ステージ25　魔王の気配 </summary>
    protected virtual void St25ItemIce() {
        this.LoadSetStageCharaSerif(0);
    }

    protected virtual void St25ItemHardBox() {
        this.LoadSetStageCharaSerif(1);
    }

    protected virtual void St25ItemMemoLope() {
        this.LoadSetStageCharaSerif(2);
    }

    protected virtual void St25ItemMemo() {
        this.LoadSetStageCharaSerif(3);
    }

    #endregion 出来事

    #endregion ステージ毎に会話が発生する出来事


    #endregion "汎用"

    #endregion 会話処理

}
