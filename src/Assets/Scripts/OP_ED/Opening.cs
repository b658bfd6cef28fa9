/*
 * Starts the opening: plays music, runs the title animation, and fades the fade sprite out. Once
 * the fade is done, it shows the skip button.
 */
using System.Collections;
using UnityEngine;

public class Opening : MonoBehaviour {
	[SerializeField] private UISprite fadeSprite;
	[SerializeField] private UI2DSprite font;
	[SerializeField] private UI2DSprite skipBtn;
	private IEnumerator corotine;

	public UISprite FadeSprite{
		get {
			return fadeSprite;
		}
	}

	private void Awake()
	{
		// Activating the fade sprite in Awake makes sure it is active before any Start runs.
		if (!fadeSprite.ActiveSelf()) {
			fadeSprite.SetActive(true);
		}
	}

	private void Start ()
	{
		AudioController.PlayMusic("OP_ED_リザルト");
		if (!fadeSprite.ActiveSelf()) {
			fadeSprite.SetActive(true);
		}
		font.animation.Play();
		// Fades the alpha to 0 over one second. Only after that does the skip button appear and
		// the fade sprite's collider turn off.
		corotine = MyEffect.AlphaFade(fadeSprite, 1, 0, ()=> {
			skipBtn.SetActive(true);
			fadeSprite.InVailCollider();
		});
		StartCoroutine(corotine);
	}
}
