/*
 * A click on this object's collider starts a coroutine. After 0.4 seconds it spawns a copy of
 * effectToPlay at effectPos, turned effectAngle degrees about X.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour 
{
	//click the button and play an effect
	
	public Transform effectToPlay;
	public Vector3 effectPos;

	public float effectAngle;
	
	void OnMouseDown()
	{
		StartCoroutine(PlayEffect());
	}
	
	IEnumerator PlayEffect()
	{
		yield return new WaitForSeconds(.4f);
		Transform effect = Instantiate(effectToPlay, effectPos , Quaternion.Euler (effectAngle,0,0)) as Transform;
	}
}
