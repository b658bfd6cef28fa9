/*
 * Fades fadesprite out on start, opens a stored link on request, and fades back in before loading
 * StageSelect.
 */
using UnityEngine;

public class ResultManager : MonoBehaviour {

	[SerializeField] private UISprite fadesprite = null;

	void Start () {

		if(!MyExtention.ActiveSelf(fadesprite)) {
			MyExtention.SetActive(fadesprite, true);
		}

		StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.8f, 0));

	}
	
	public void OnPressBtnReview() {

		AudioController.Play("UIボタン系");
		// The flag is saved before OpenURL, which may send the app to the background.
		PlayerPrefs.SetString("ReviewFin", "Fin");
		string path = PlayerPrefs.GetString("reviewurl");
		Application.OpenURL(path);

	}

	public void OnpressSelectBtn() {

		MyExtention.SetActive(fadesprite, true);
		StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.5f, 255f, ()=> {
		
			AudioController.StopMusic();
			Application.LoadLevel("StageSelect");

		}));

	}


}
