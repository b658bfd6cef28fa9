/*
 * Tracks the highest cleared stage number in PlayerPrefs under ClearStage and runs scene changes
 * as coroutines. Each transition coroutine checks and then sets Screenchenge, so a second request
 * during a transition is ignored. Stage scene names carry their number after a two-character
 * prefix such as st.
 */
using UnityEngine;
using System.Collections;

public class SeceneChange : MonoBehaviour {

	private int ClearStage;
	private bool Screenchenge;
	private tk2dSprite FadeAnime;
	
	// Use this for initialization
	void Start () {//最初の一回だけの処理

		// Title and StageSelect skip this lookup; every other scene must contain a FadeAnime
		// object for the retry and next fades.
		if(Application.loadedLevelName!="Title"&&Application.loadedLevelName!="StageSelect"){
			FadeAnime = GameObject.Find("FadeAnime").GetComponent<tk2dSprite>();
		}

		ClearStage = PlayerPrefs.GetInt("ClearStage",0);
		Debug.Log("お前のクリアしたステージ数は"+ClearStage);
		
		Debug.Log("お前のクリアしたステージ数は"+ClearStage);

		if(Application.loadedLevelName!="StageSelect"){
			return;
		}

		var  StageClear = new GameObject[10];
		
		for(int i = 0;i<StageClear.Length;i++){
			StageClear[i] = GameObject.Find("Clear"+(i+1));

			// Marks are shown for every stage up to ClearStage; for example, ClearStage 3 enables
			// Clear1 to Clear3.
			if(ClearStage>=(i+1)){
				StageClear[i].renderer.enabled = true;
			}

		}


	}
	
	void Save(){
		// Parses the number after the prefix, so st7 gives 7. The value is saved only if it is
		// above the stored count, so replaying an earlier stage never lowers it.
		if(ClearStage<int.Parse(Application.loadedLevelName.Substring(2))){
			int SecenNo = int.Parse(Application.loadedLevelName.Substring(2));
			Debug.Log("セーブしちゃうぞ" + SecenNo);

			PlayerPrefs.SetInt("ClearStage",SecenNo);
			ClearStage = SecenNo;

		}

	}

	
	IEnumerator Title (){

		if(Screenchenge==true){
			yield break;
		}

		Singleton<SoundManager>.Instance.PlaySE("Btn");
		Screenchenge = true;
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("Title");

	}
	IEnumerator Select (){
		
		if(Screenchenge==true){
			yield break;
		}

		Singleton<SoundManager>.Instance.PlaySE("Btn");
		Screenchenge = true;
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("StageSelect");

	}

	IEnumerator Select_Secene (string stno){
		
		if(Screenchenge==true){
			yield break;
		}

		Singleton<SoundManager>.Instance.PlaySE("Btn");
		Screenchenge = true;
		yield return new WaitForSeconds(0.3f);
		//st9の時のみ条件分岐する
		if(Application.loadedLevelName=="st9"){
			Application.LoadLevel("st10");
			yield break;
		}
		// Only stages up to the next unplayed one can load. With ClearStage 3, st4 loads, but st5
		// returns early and clears the guard so another stage can be chosen.
		if(ClearStage+1<int.Parse(stno.Substring(2))){
			Screenchenge = false;
			yield break;
		}
		Application.LoadLevel(stno);

	}
	
	IEnumerator Retry_Secene (){
		
		if(Screenchenge==true){
			yield break;
		}
		
		Screenchenge = true;
		
		StartCoroutine(GoAlpha255(FadeAnime,1.5f ,()=>{
			Application.LoadLevel(Application.loadedLevel);
		}));
		
	}

	IEnumerator Next_Secene (){
		
		if(Screenchenge==true){
			yield break;
		}
		ClearStage = PlayerPrefs.GetInt("ClearStage",0);
		Screenchenge = true;

		StartCoroutine(GoAlpha255(FadeAnime,1.5f,()=> {
			// Once ClearStage is 10, the fade finishes but no scene is loaded.
			if (ClearStage!=10){
				Application.LoadLevel(Application.loadedLevel+1);
			}
		}));

	}
	//------------------------フェード処理----------------------------
	public IEnumerator GoAlpha255 (tk2dSprite sprite ,float sec,System.Action cb){
		float aTime = 0;
		while(aTime<sec){
			// Time advances at half speed, so the fade takes 2 × sec real seconds while alpha
			// rises from 0 to 1; 1.5f gives about 3 s.
			aTime += Time.deltaTime/2;
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,aTime/sec);
			yield return 0;
		}
		if(cb!=null) cb();
		yield return 0;

	}

}
