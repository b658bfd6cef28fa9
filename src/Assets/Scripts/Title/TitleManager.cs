/*
 * Runs the title screen: Start fades the full-screen overlay out, calls InVailCollider on it,
 * shows actPackage when it allows and may show a banner. Each button plays a sound and calls
 * ChangeScene, which fades the same overlay back in and then loads a scene by name.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour {

    [SerializeField]
    ActPackage          actPackage; 

    [SerializeField]
    UISprite            fadesprite;

    [SerializeField]
    UI2DSprite          moreAppBtn;


    enum LoadSceneName {
        OP,
        st1,
    }

    [SerializeField]
    LoadSceneName       loadSceneName;



    bool isEndingPlay {get; set;}

    void Start() {

        if ( ! fadesprite.ActiveSelf() ) {
            fadesprite.SetActive(true);
        }

        StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.8f, 0 , () => {
            fadesprite.InVailCollider();

            if ( actPackage.EnableDisplay() ) {
                actPackage.Display();
            }

            if (! AdManager.IsAd && Singleton<AdManager>.Instance != null) {
                Singleton<AdManager>.Instance.BannerShow("下段バナー");
            }
        } ) );
        
        PlayerPrefs.SetString("AnswerReview", "ReviewOK");

        // Only the exact stored string "true" sets this; a missing key gives the empty default and
        // so false.
        isEndingPlay = PlayerPrefs.GetString("isEndingPlay", string.Empty) == "true"; 


        AudioController.PlayMusic("BGM");
    }

    public void OnActPackageClose() {
        AudioController.Play("アイテム選択,入手_セリフ_アップ画面_タップ,閉じるボタン");
        actPackage.Close();
    }

    /// <summary>
    /// Set once and never cleared in this class, so after the first press every later scene request
    /// is ignored.
    /// </summary>
    bool isChanging {get;set;}

    void ChangeScene(string _name) {
        if (isChanging) {
            return;
        }

        isChanging = true;
        if ( ! fadesprite.ActiveSelf() ) {
            fadesprite.SetActive(true);
        }

        // Target 255 maps to alpha 1, so the overlay turns opaque over 0.8 seconds before the
        // music stops and the level loads.
        StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.8f, 255, () => {

            AudioController.StopMusic();
            Application.LoadLevel(_name);
        } ));
    }

    public void OnPressStartBtn() {

        AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
        ChangeScene(loadSceneName.ToString());
    }

    public void OnpressSelectBtn() {

        AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
        ChangeScene("StageSelect");

    }

    public void OnPressEndingBtn() {

        AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
        ChangeScene("Ending");
    }

} // class_end
