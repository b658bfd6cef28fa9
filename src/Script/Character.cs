/*
 * Drives the dialogue window. It picks the portrait, face sprite and name plate for a speaker and
 * shows that speaker's line, either all at once or revealed one character at a time. SetText
 * stores the line and, in reveal mode, starts a timer. ClassPerUpdate then turns the elapsed share
 * of that timer into a prefix of the line. The window has two close modes. EnableUpSerif opens a
 * window with a close button and a touch collider. EnabledAdbanceBtn switches to a conversation
 * with an advance button. DisableSerif closes whichever mode is active and then runs
 * afterHideSerifDelegate.
 */
using UnityEngine;
using EscapeGameData;

//キャラクターにつける
//登場する人物
public class Character : Singleton<Character> {
    [SerializeField]
    EscapeGameData.GameData gameData;
    [SerializeField]
    public GameObject words;
    [SerializeField]
    UI2DSprite[] mainCharacter;
    [SerializeField]
    UISprite otherCharacter;
    [SerializeField]
    UISprite[] face;
    [SerializeField]
    UISprite namePlate;
    [SerializeField]
    UILabel wordsText;
    [SerializeField]
    GameTextData.TextDispMode textDispMode;
    /// <summary>
    /// Total seconds for a full reveal, set to CharLength * intervalCharacterDisp by
    /// InitTextTimeAndCount and zeroed by ShowAllChar.
    /// </summary>
    float timeShowDisp;
    /// <summary>
    /// Seconds per revealed character; the inspector range limits it to 0.001–0.3.
    /// </summary>
    [SerializeField]
    [Range(0.001f, 0.3f)]
    float intervalCharacterDisp;

    /// <summary>
    /// Copy of IsInterValMode taken once in Start, so changing textDispMode afterwards does not
    /// switch the reveal behaviour.
    /// </summary>
    bool isInterValMode;

    /// <summary>
    /// Invoked at the end of SetCharacter, after the portrait, face and name plate are set.
    /// </summary>
    public System.Action onShowCharacter_delegate;
    /// <summary>
    /// Invoked by DisableSerif after either close branch, and also when neither branch applied.
    /// </summary>
    public System.Action afterHideSerifDelegate;

    /// <summary>
    /// These four references are filled in Start from their singletons and stay null if a singleton
    /// is missing then.
    /// </summary>
    protected BtnManager btnManager { get; set; }
    protected ItemManager itemManager { get; set; }
    protected GameManager gameManager { get; set; }
    protected UIManager UIManager { get; private set; }

    public EscapeGameData.GameData GameData
    {
        get { return gameData; }
    }

    public UI2DSprite[] CharaImage
    {
        get { return mainCharacter; }
    }
    public UISprite OtherCharacter
    {
        get { return otherCharacter; }
    }
    public UISprite[] Face
    {
        get { return face; }
    }
    public UILabel WordsText
    {
        get { return wordsText; }
    }

    public GameTextData.TextDispMode TextDispMode
    {
        get { return textDispMode; }
    }

    string CharaSerif
    {
        set;
        get;
    }

    /// <summary>現在表示しているセリフの文字数</summary>
    int CharLength
    {
        set;
        get;
    }

    /// <summary>経過した時間を取得</summary>
    float TimeElapsed
    {
        set;
        get;
    }

    int NowDispCharNo
    {
        set;
        get;
    }

    /// <summary>最後に更新された時のキャラクターの番号</summary>
    int LastUpdateCharaNo
    {
        set;
        get;
    }
       
    public bool IsCompleteDispText
    {
        // Becomes true once the reveal duration has passed since SetText. For example, 20
        // characters at 0.05 s started at 10.0 gives true after 11.0; after ShowAllChar it is true
        // as soon as time moves past the start.
        get{ return (Time.time > TimeElapsed + timeShowDisp); }
    }

    bool IsInterValMode
    {
        // Reveal mode is on only when the inspector mode is 文字送り表示.
        get{ return (TextDispMode == GameTextData.TextDispMode.文字送り表示); }
    }

    /// <summary>
    /// Set by EnableUpSerif and cleared by DisableUpSerif.
    /// </summary>
    public bool isActiveTextWindow
    {
        private set;
        get;
    }

    /// <summary>
    /// Set by EnabledAdbanceBtn; cleared by DisabledAdbanceBtn and by DisableSerif.
    /// </summary>
    public bool isConverSation
    {
        private set;
        get;
    }

    void Awake() {
        // A second Character component is removed, leaving its GameObject in place, so every
        // caller reaches the single instance.
        if(this != Singleton<Character>.Instance) {
            Destroy(this);
            return;
        }
    }

	// Use this for initialization
	void Start () {

        if(Singleton<BtnManager>.Instance != null) {
            btnManager = Singleton<BtnManager>.Instance;
        }

        if(Singleton<ItemManager>.Instance != null) {
            itemManager = Singleton<ItemManager>.Instance;
        }

        if(Singleton<GameManager>.Instance != null) {
            gameManager = Singleton<GameManager>.Instance;
        }

        if(Singleton<UIManager>.Instance != null) {
            UIManager = Singleton<UIManager>.Instance;
        }

        // Must run before SetText below, which branches on this cached flag.
        isInterValMode = IsInterValMode;

        // Whatever text the label holds in the scene becomes the starting line, restarting the
        // reveal timer in reveal mode, and then the window starts hidden.
        SetText(WordsText.text);
        words.SetActive(false);
	}

    /// <summary>
    /// No Update method exists here, so an outside caller has to call this every frame for the
    /// reveal to advance; in full-text mode it does nothing.
    /// </summary>
    public void ClassPerUpdate() {
        if(isInterValMode) TextUpdate();
    }
	
    /// <summary>
    /// 文章を一文字ずつ表示させるためのメソッド
    /// </summary>
    void TextUpdate() {
        //仕組みはよくわからないがとにかく経過時間を経過した時間で割って、
        //１を超えないように出力したものが実行している時間の割合となる
        NowDispCharNo = (int)(Mathf.Clamp01((Time.time - TimeElapsed) / timeShowDisp) * CharLength);

        //現在に出力するべき文節の文字数と、最後に出力した文字数が違うものなら更新
        if(NowDispCharNo != LastUpdateCharaNo) {
            // The shown count is the clamped elapsed fraction times the length; with 20 characters
            // over 1.0 s, 0.5 s elapsed gives 10 characters. The label is rewritten only when that
            // count changes, not every frame.
            WordsText.text = CharaSerif.Substring(0, NowDispCharNo);
            LastUpdateCharaNo = NowDispCharNo;
        }
    }

    /// <summary>全文を表示させるメソッド</summary>
    public void ShowAllChar() {
        Debug.Log(" all show char now !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ");
        // With the duration at zero, the next TextUpdate computes a fraction clamped to 1 and
        // writes the whole line.
        timeShowDisp = 0;   //事前に代入している表示させる時間を０にして
    }

    public GameTextData.CharaName VisibleCharacter
    {
        private set;
        get;
    }

    //台詞に基づいたキャラクターを出す
    public void SetCharacter(GameTextData.CharaName _name) {
        //ｙろｙろみえているキャラを消す
        HideCharacter();

        // Assigned before the switch because SetFace reads it, and HideCharacter runs first so at
        // most one portrait is visible.
        VisibleCharacter =  _name;

        // The three party members use fixed CharaImage slots 0, 1 and 2; every other name goes to
        // the shared OtherCharacter sprite.
        switch(_name) {
            case GameTextData.CharaName.勇者:
                ShowHero();
                break;
            case GameTextData.CharaName.戦士:
                ShowWarrior();
                break;
            case GameTextData.CharaName.魔法使い:
                ShowWizard();
                break;
            default:
                ShowOtherCharacter(_name);
                break;

        }
        SetFace();
        SetNamePlate(_name);

        if(onShowCharacter_delegate != null) onShowCharacter_delegate();
    }

    /// <summary>
    /// The three Show methods only activate their slot and leave the sprite unchanged, unlike
    /// ShowOtherCharacter.
    /// </summary>
    void ShowHero() {
        if(!CharaImage[0].ActiveSelf()) {
            CharaImage[0].SetActive(true);
        }
    }
    void ShowWarrior() {
        if(!CharaImage[1].ActiveSelf()) {
            CharaImage[1].SetActive(true);
        }
    }
    void ShowWizard() {
        if(!CharaImage[2].ActiveSelf()) {
            CharaImage[2].SetActive(true);
        }
    }
    void ShowOtherCharacter(GameTextData.CharaName _name) {

        // For none, nothing is shown, because HideCharacter has already cleared every portrait.
        if(_name == GameTextData.CharaName.none) return;

        if(!OtherCharacter.ActiveSelf()) {
            OtherCharacter.SetActive(true);
        }

        // The sprite name is the prefix plus the enum name's text, so each non-party name needs a
        // matching sprite in the atlas.
        OtherCharacter.spriteName = "セリフ_キャラ_" + _name;
    }

    void HideCharacter() {
        for(int i = 0;i < CharaImage.Length;i++) {
            if(CharaImage[i].ActiveSelf()) {
                CharaImage[i].SetActive(false);
            }
        }
        if(OtherCharacter.ActiveSelf()) {
            OtherCharacter.SetActive(false);
        }
    }

    public GameTextData.CharaFaceType FaceType
    {
        set;
        get;
    }

    void SetFace() {

        // With FaceType none the previous face sprites are kept; only the three party members get
        // a face, and Face uses the same slot order as CharaImage.
        if(FaceType == GameTextData.CharaFaceType.none) return;

        if(VisibleCharacter == GameTextData.CharaName.勇者) {
            Face[0].spriteName = "セリフ_表情_勇者_" + FaceType;
        }
        else if(VisibleCharacter == GameTextData.CharaName.戦士) {
            Face[1].spriteName = "セリフ_表情_戦士_" + FaceType;
        }
        else if(VisibleCharacter == GameTextData.CharaName.魔法使い) {
            Face[2].spriteName = "セリフ_表情_魔法使い_" + FaceType;
        }
    }

    void SetNamePlate(GameTextData.CharaName _name) {
        string _str = "セリフ_キャラ_名前_" + _name;
        // Variant names share their base plate: 道具屋_病気 becomes セリフ_キャラ_名前_道具屋. Only one of the two
        // suffixes is removed, because of the else-if.
        if(_str.Contains("st8")) {
            _str = _str.Replace("st8", string.Empty);
        }
        else if(_str.Contains("_病気")) {
            _str = _str.Replace("_病気", string.Empty);
        }
        namePlate.spriteName = _str;
    }

    public void SetText(string _text) {
        // The text is stored even when it is empty, but in reveal mode an empty string returns
        // before CharLength and the timer are reset.
        CharaSerif = _text;   //台詞を取得してきて、

        if(isInterValMode) {    //もし文字送り設定になっていたら文字送りメソッドが有効になり、
            if(_text == string.Empty) return;

            CharLength = CharaSerif.Length;
            InitTextTimeAndCount();
        }
        else {  //でなければ文章を記し
            // In full-text mode the label is written immediately and no timer is involved.
            WordsText.text = CharaSerif;
        }
    }

    /// <summary>
    /// For example, 20 characters * 0.05 s = 1.0 s. The start time is then recorded and the last
    /// shown count reset to 0, so TextUpdate starts from an empty prefix.
    /// </summary>
    void InitTextTimeAndCount() { 
        //文字と文字の間隔に文字数を掛けて、出力にどのくらいかかるか測定し、
        timeShowDisp = CharLength * intervalCharacterDisp;
        //現在の時間を取得
        TimeElapsed = Time.time;
        //基準文字数を０に戻す
        LastUpdateCharaNo = 0;
    }

    /// <summary>
    /// Opens the window, locks the other buttons, shows the close button and enables the touch
    /// collider. The default empty text keeps whatever line is already set.
    /// </summary>
    public void EnableUpSerif(string _text = "") {
        //セリフウィンドウを出力したときに有効になるメソッド
        isActiveTextWindow = true;

        if(!words.activeSelf) {
            this.words.SetActive(true);
        }

        //保険でボタンを押せなくして
        btnManager.DisableBtns();

        btnManager.wordsClose.SetActive(true);  //バツボタンを表示させて
        this.UIManager.wordsCollider.VailCollider();   //タッチ個所を有効化する

        if(_text == string.Empty) return;

        //引数で文章指定した場合設定する
        SetText(_text);
    }
    //セリフボックスを表示する処理
    public void ShowTextWindow() {
        //上げるボタンを押しているか、アイテムを上げるボタンを押しているか、
        //会話状態か、吹き出しウィンドウが有効になっている場合、教会を出す
        //強制有効化して、
        if(btnManager.GimmicUpFlg | btnManager.GimmicItemUpFlg | 
            isConverSation | isActiveTextWindow) {
            // All four flags are evaluated with a non-short-circuit OR; the window is forced on if
            // any is set, and this method never hides it.
            this.words.SetActive(true);
        }
    }

    //セリフを非表示にするメソッド
    public void HideTextWindow() {
        // Hides only the window object; the close button, collider and flags stay as they are.
        if(words.activeSelf) {
            words.SetActive(false);
        }
    }

    //アイテムを取得したときの吹き出し
    public void EnabledAdbanceBtn() {
        // Switches to conversation mode: the advance button replaces the close button and the item
        // box is protected until DisabledAdbanceBtn or DisableSerif undoes it.
        btnManager.wordsClose.SetActive(false);
        btnManager.wordsAdbance.SetActive(true);
        itemManager.EnableItemBoxProtect();
        isConverSation = true;
    }

    public void DisabledAdbanceBtn() {
        btnManager.wordsClose.SetActive(true);
        btnManager.wordsAdbance.SetActive(false);
        itemManager.DisableItemBoxProtect();
        isConverSation = false;
    }

    /// <summary>
    /// キャラクターの台詞を非表示にさせるメソッド
    /// </summary>
    public void DisableSerif() {
        //アイテムを取得して出ているセリフを取り除く処理
        if(isConverSation) {

            // The conversation branch takes priority and leaves isActiveTextWindow and the touch
            // collider untouched; only otherwise is the normal window closed.
            isConverSation = false;
            words.SetActive(false);
            btnManager.wordsClose.SetActive(false);
            itemManager.DisableItemBoxProtect();
        }
        else if(isActiveTextWindow) {
            DisableUpSerif();
        }

        //ギミックを動かした後に読んでほしいメソッドを、使用する
        if(afterHideSerifDelegate != null) {
            afterHideSerifDelegate();
        }
    }

    /// <summary>
    /// 通常のキャラクター台詞処理を取り除く処理
    /// </summary>
    public void DisableUpSerif()
    {
        //テキストが有効でないいなら、処理を飛ばす
        if(words.activeSelf) {
            //追加でバツボタンが有効になっていたら非表示にして、
            if(btnManager.wordsClose.ActiveSelf()) {
                // The close button is hidden before the window itself, and the collider is
                // disabled last, only when the window was active.
                btnManager.wordsClose.SetActive(false);
            }

            //よーく確保したらテキストを非表示にして
            words.SetActive(false);
            isActiveTextWindow = false;
            //タッチ箇所を無効化して処理を終了
            this.UIManager.wordsCollider.InVailCollider();
        }
    }
}
