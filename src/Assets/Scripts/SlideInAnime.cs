/*
 * Fades the ending's slide images out and then shows the result panel taken from the Ending
 * component. Changefade starts a 1.6 s fade to 0 on each image and on this object's own sprite.
 * Only the own-sprite fade carries the FadeInResult callback, which activates the result panel and
 * fades it up over 1 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlideInAnime : MonoBehaviour {

	[SerializeField]
	private UI2DSprite insertImage;

	private IEnumerator corotine;
	[SerializeField]
	List<UI2DSprite> image = new List<UI2DSprite>();	
	[SerializeField]
	private Ending ending;
	private UI2DSprite fadeSprite;
	void Start () {
		fadeSprite = ending.FadeSprite;
	}

	public IEnumerator FadeInPicture () {
		corotine = MyEffect.AlphaFade(insertImage, 0.8f, 255f, null);
		// Yielding on StartCoroutine lets a caller wait until insertImage has finished fading in.
		yield return StartCoroutine(corotine);
		StopCoroutine(corotine);
	}
	
	public void GoToTitle () {
		Changefade();
	}
	
	private void Changefade () {
		// フェードアウトする
		for(int i = 0, m = image.Count; i < m; i++){
			corotine = MyEffect.AlphaFade(image[i], 1.6f, 0, null);
			StartCoroutine(corotine);
		}
		UI2DSprite sprite = GetComponent<UI2DSprite>();
		corotine = MyEffect.AlphaFade(sprite, 1.6f, 0, FadeInResult);
		StartCoroutine(corotine);
	}

	private void FadeInResult () {
		UIPanel resultPanel = ending.Result;
		if(!MyExtention.ActiveSelf(resultPanel) ){ MyExtention.SetActive(resultPanel, true); }
		corotine = MyEffect.AlphaFade(resultPanel, 1.0f, 255, null);
		StartCoroutine(corotine);
	}
}
