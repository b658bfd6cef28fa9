/*
 * Fades the opening pictures in one after another, and fades the screen-wide fade sprite taken
 * from Opening before loading scene "st1".
 */
using System.Collections;
using UnityEngine;

public class OpImageChange : MonoBehaviour {
	[SerializeField] private Opening opening;
	[SerializeField] private UI2DSprite[] pictures;
	private IEnumerator corotine;
	private UISprite fadeSprite;
	/// <summary>
	/// Starts at 1, so the first FadeSprite call fades pictures[1], and each call moves on to the
	/// next picture.
	/// </summary>
	private int count = 1;

	private void Start ()
	{
		fadeSprite = opening.FadeSprite;
	}

	private void FadeSprite()
	{
		corotine = MyEffect.AlphaFade(pictures[count], 0.8f, 255, null);
		StartCoroutine(corotine);
		count++;
	}

	private void GoToSt1()
	{
		// Scene "st1" loads only after the 1.5-second fade finishes.
		corotine = MyEffect.AlphaFade(fadeSprite, 1.5f, 255, ()=>{Application.LoadLevel("st1");});
		StartCoroutine(corotine);
	}
}
