/*
 * Builds the stage-select screen. A stage whose PlayerPrefs key holds Clear shows its clear mark
 * and unlocks the next stage. Number sprites are laid out for one- and two-digit stages. Tapping a
 * stage fades out and loads the scene named after the tapped object. Init, run from the
 * component's context menu, fills the sprite lists from the scene objects st, ClearMark, oneNo and
 * twoNo numbered 1 to 25, so list index i is stage i+1.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectManager : Singleton<SelectManager> {

	[SerializeField] private Sprite enableSprite= null;
	private UISprite fadeSprite;
	
	[SerializeField] private List<UI2DSprite> stSprite = new List<UI2DSprite>();
	
	//クリアマーク用
	[SerializeField] private List<UI2DSprite> clearMark = new List<UI2DSprite >();
	
	//ナンバー十の位用
	[SerializeField] private List<UISprite> twoNo = new List<UISprite>();
	
	//ナンバー一の位用
	[SerializeField] private List<UISprite> oneNo = new List<UISprite>();
	
	void Start () {
	
		string state = PlayerPrefs.GetString("BadEnd", string.Empty);

		if(Singleton<UIManager>.Instance != null) {
			// fadeSprite stays null if there is no UIManager.
			fadeSprite = Singleton<UIManager>.Instance.fadeAnime;
		}
		
		SetStageSelect();
		
		if(!MyExtention.ActiveSelf(fadeSprite)) {
			MyExtention.SetActive(fadeSprite, true);
		}
		
    	StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.8f, 0)); 
	
	}
	
	///コレクションコンプリート済か？確認しに行く///
	private bool CheckCompleteCollection() {
		//コレクション獲得確認に向かう
		string getCol = string.Empty;
		int getColCnt = 0;
		
		for(int i = 0; i < 5; i++) {
			getCol = PlayerPrefs.GetString("Collection" + i, string.Empty);
			if(getCol == "true") {
				getColCnt++;
			}
		}
		return (getColCnt == 5)? true:false;
	}

	private bool isMoveScene { get; set; }

	/// <summary>
	/// The scene to load is the name of the object that raised the UI event, so stage buttons must
	/// be named after their scenes. Once a fade has started, isMoveScene makes later taps do
	/// nothing.
	/// </summary>
	public void MoveScene() {

		if(isMoveScene) {
			return;
		}

		string sceneName = UIEventTrigger.current.name;

		StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.8f, 255, ()=> {
			
			Debug.Log("move scene now !!!!!!!!!!!!!!!!!");
			Application.LoadLevel(sceneName);

		}));

		AudioController.Play("タイトル_メニュー_ジョイント_セレクト_リザルト_ボタン");
		isMoveScene = true;

	}

	
	private void SetStageSelect() {

		string getClear = string.Empty;
		
		for(int i = 0; i < stSprite.Count; i++) {
			// Stage i+1 counts as cleared when ClearStage<i+1> holds "Clear". A cleared stage
			// calls VailCollider on entry i+1 and gives it enableSprite; otherwise entry i+1 gets
			// InVailCollider. Entry 0 is never changed here.
			getClear = PlayerPrefs.GetString("ClearStage" + (i+1), string.Empty);
			
			if(getClear == "Clear") {
				
				if(!MyExtention.ActiveSelf(clearMark[i])) {
					MyExtention.SetActive(clearMark[i], true);
				}
				
				//25を使うとエラーになっちゃうので、　
				if(i == 24) {
					continue;
				}
				
				//一つ先を有効化する
				MyExtention.VailCollider(stSprite[i+1]);

				stSprite[i+1].sprite2D = enableSprite;
				
			}  else   {
			
				if(MyExtention.ActiveSelf(clearMark[i])) {
					MyExtention.SetActive(clearMark[i], false);
				}
				
				if(i == 24) {
					continue;
				}

				MyExtention.InVailCollider(stSprite[i+1]);

			}
		}
		
		SetStageNo();

	}
	
	private void SetStageNo() {
	
		int setNo = 0;

		string strNo = string.Empty;
		string tenNo = string.Empty;
		string leftNo = string.Empty;
		
		for(int i = 0; i < oneNo.Count; i++) {
			
			// Example: setNo 7 sets the ones sprite to _07 and hides the tens sprite. setNo 12
			// becomes "12", with the ones digit 2 as _02 at x 16 and the tens digit 1 as _01 at x
			// -16. Only one- and two-digit numbers are handled.
			setNo = i + 1;
			
			if(setNo <= 9) {
				strNo = string.Format("{0:D2}", setNo);
				oneNo[i].spriteName = "セレクト_数字_" + strNo;
				MyExtention.SetActive(twoNo[i], false);
			} else if(setNo >= 10) {
				
				int firstDigit = int.Parse(setNo.ToString()[1].ToString());
				int secondDigit = int.Parse(setNo.ToString()[0].ToString());

				strNo = string.Format("{0:D2}", firstDigit);
				
				oneNo[i].spriteName = "セレクト_数字_" + strNo;
					
				MyExtention.SetXPos(oneNo[i].gameObject, 16);
				
				strNo = string.Format("{0:D2}", secondDigit);

				twoNo[i].spriteName = "セレクト_数字_" + strNo;
					
				MyExtention.SetXPos(twoNo[i].gameObject, -16);

			}
		}

	}

	[ContextMenu("SelectInit")]
	private void Init() {
		
		string stName = "st";
		string clearName = "ClearMark";
		string oneName = "oneNo";
		string twoName = "twoNo";
		
		string getName = string.Empty;
		
		for(int i = 0; i < 25; i++) {
			
			UI2DSprite ui2DSprite = null;
			UISprite uiSprite = null;
			
			//stオブジェクト
			ui2DSprite = GameObject.Find(stName + (i+1)).GetComponent<UI2DSprite>();
			// The Contains checks let Init run again without adding duplicates.
			if(!stSprite.Contains(ui2DSprite)) {
				stSprite.Add(ui2DSprite);
			}
			
			//クリアマークオブジェクト
			ui2DSprite = GameObject.Find(clearName + (i+1)).GetComponent<UI2DSprite>();
			if(!clearMark.Contains(ui2DSprite)) {
				clearMark.Add(ui2DSprite);
			}
			
			//ナンバーオブジェクト（１〜９）
			uiSprite = GameObject.Find(oneName + (i+1)).GetComponent<UISprite>();
			if(!oneNo.Contains(uiSprite)) {
				oneNo.Add(uiSprite);
			}
			
			uiSprite = GameObject.Find(twoName + (i+1)).GetComponent<UISprite>();
			if(!twoNo.Contains(uiSprite)) {
				twoNo.Add(uiSprite);
			}
		}
		
	}
	
	
}
