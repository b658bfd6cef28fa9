/*
 * Handles stage clear. Start reads the stage number from a scene name beginning "st" and hides the
 * joint screen. Save records the clear in PlayerPrefs, sends a log entry and, for every stage
 * except 25, runs EnableJoint. EnableJoint stores a memory item, swaps the banners and icon for
 * the rectangle ad, waits, and shows the joint screen with its sound. PlayStampAnime then blocks
 * input, plays the clear stamp and enables the joint buttons.
 */
using UnityEngine;
using System.Collections;

public class StageManager : Singleton<StageManager> {
	
	private UIManager uiManager;

	[SerializeField]
	private GameObject jointObj;
	
	[SerializeField]
	private UI2DSprite clearStamp;

	[SerializeField]
	private UI2DSprite[] jointBtns; //飛ぶ
	float waitTimeVisibleJoint;

	private IEnumerator effect;
	
	// Use this for initialization
	void Start () {
		// Delay before the joint screen appears when the rectangle ad is a WebView; it defaults to
		// 0.1 s if the key is absent.
		waitTimeVisibleJoint = PlayerPrefs.GetFloat("wait_time_with_show_joint", 0.1f);
		if(Singleton<UIManager>.Instance != null) uiManager = Singleton<UIManager>.Instance;
		string sceneName = MyAction.GetSceneName();
		if(sceneName.Substring(0,2) == "st"){
			// For example, scene "st12" gives nowStage 12; if the remainder doesn't parse,
			// TryParse leaves nowStage at 0.
			int.TryParse(MyAction.GetSceneName().Substring(2), out nowStage);
			if(jointObj.activeSelf == true) jointObj.SetActive(false);
		}
	}
	
	public void Save(){
		// The key is built from "ClearStage" and the stage number, so each stage has its own clear
		// flag.
		string resName = PublicMethod.StringBuild("ClearStage", nowStage);
		if(resName != "Clear") PlayerPrefs.SetString(resName, "Clear");
		ActTransmission.PostData clearStageLog = new ActTransmission.PostData("clearstage", nowStage);
		StartCoroutine(ActTransmission.DataTransmission.LogToServer(false, new ActTransmission.PostData[]{clearStageLog}));

		if(nowStage != 25) this.StartCoroutine("EnableJoint");
	}

	private int nowStage;
	private IEnumerator EnableJoint () { // jointを出す	
		SetMemory();
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.RectangleShow("レクタングル");
			Singleton<AdManager>.Instance.IconHide();
			Singleton<AdManager>.Instance.BannerHide("下段バナー");
			Singleton<AdManager>.Instance.BannerHide("上段バナー");
		}
		if(Singleton<AdManager>.Instance != null && Singleton<AdManager>.Instance.RectangleType == AdType.AdRectangleType.WebView){
			// A WebView rectangle waits waitTimeVisibleJoint before the joint screen is shown; any
			// other ad type waits only one frame.
			yield return new WaitForSeconds(waitTimeVisibleJoint); // 広告表示までにかかる時間
		}else{
			yield return null;
		}
		jointObj.SetActive(true);

		AudioController.StopMusic();
		AudioController.Play("ジョイント");

		yield return StartCoroutine("PlayStampAnime");
	}

	private void SetMemory(){
		if(nowStage <= 10){
			return;
		}
		// Only stages above 10 grant an item; stage 11 maps to key index 0 and stage 24 to 13.
		int no = nowStage - 11;
		GetMemoryItem(no);
	}
	private void GetMemoryItem(int _no){
		PlayerPrefs.SetString("GetKeyItem" + _no, "true");
	}

	private IEnumerator PlayStampAnime(){
		if(Singleton<BtnManager>.Instance != null){
			Singleton<BtnManager>.Instance.EnableDefence();
		}
		// Defence stays on for the full 2 s of the stamp sequence, and the joint buttons get their
		// colliders only after it is lifted.
		yield return new WaitForSeconds(1.0f);
		clearStamp.animation.Play();
		yield return new WaitForSeconds(1.0f);
		if(Singleton<BtnManager>.Instance != null){
			Singleton<BtnManager>.Instance.DisableDefece();
		}
		for(int i = 0; i < jointBtns.Length; i++){
			MyExtention.VailCollider(jointBtns[i]);
		}
	}
}
