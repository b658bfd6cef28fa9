/*
 * Drives the ending screen. Start makes the fade sprite active and fades it toward alpha 0 over
 * 0.8 s, then plays the animation on font and starts the ending music. The title button fades the
 * sprite back up and loads the scene stored in sceneName. The other buttons open a review link or
 * a mail link. sceneName has to be set before FadeOutMoveScene runs, because MoveScene reads it
 * only when the fade completes.
 */
using UnityEngine;
using System.Collections;

public class Ending : MonoBehaviour {
	
	/// <summary>
	/// Holds the most recently started fade coroutine; each new fade overwrites it.
	/// </summary>
	private IEnumerator corotine;
	[SerializeField]
	private UI2DSprite fadeSprite;
	public UI2DSprite FadeSprite {
		get { return fadeSprite; }
	}
	[SerializeField]
	private UIPanel result;
	public UIPanel Result {
		get { return result; }
	}
	[SerializeField]
	private UI2DSprite font;
	private string sceneName = string.Empty;	

	// Use this for initialization
	void Start () {
		if(!MyExtention.ActiveSelf(fadeSprite) ){
			MyExtention.SetActive(fadeSprite, true);
		}
		// フェードが終わったか確認取得
		corotine = MyEffect.AlphaFade(fadeSprite, 0.8f, 0f, () => {
			// エンディングの演出を開始
			font.animation.Play();
		});
		StartCoroutine(corotine);
		AudioController.PlayMusic("OP_ED_リザルト");
	}
	
	public void OnPressTitleBtn () { // スタッフクレジットのやつ
		// Set first so that the MoveScene callback, which runs after the fade, loads "Title".
		sceneName = "Title";
		FadeOutMoveScene();
		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン"); 
	}

	// シーン移動とフェード
	private void FadeOutMoveScene(){
		corotine = MyEffect.AlphaFade(fadeSprite, 0.8f, 255, MoveScene);
		StartCoroutine(corotine);
	}

	// シーン移動
	private void MoveScene(){
		Application.LoadLevel(sceneName);
	}

	// レビューを書く
		public void OnReview () {
		//失敗した際はinfo.plistのApp Transport Security SettingsをAllow Arbitrary Loadsに設定する
		PlayerPrefs.SetString("ReviewFin", "Fin");
		// The link comes from the "reviewurl" PlayerPrefs key, and the "ReviewFin" flag is written
		// before the link is opened.
		string url = PlayerPrefs.GetString("reviewurl");
		Application.OpenURL(url);
		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
	}
	
	//不具合報告
	public void OnReport () {		
		string mailaddress = "support@mail.example";
		string title = PublicMethod.StringBuild("脱出RPG", "：不具合報告");
		// The subject text goes through MyEscapeURL before a suffix is appended and it is joined
		// into the mailto link.
		title = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(title), "ver", "101");
		string url = PublicMethod.StringBuild("mailto:", mailaddress, "?subject=", title);
		Application.OpenURL(url);
		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
	}

	
}
