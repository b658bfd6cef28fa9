/*
 * Static helpers that move Unity objects and sprites along local X or Y, switch a collider off for
 * a while, and test the loaded scene's name. The IEnumerator methods are coroutines, so a
 * MonoBehaviour has to run them with StartCoroutine. Each Y mover keeps the original local X and
 * Z, changes only Y, and calls the optional callback once the move ends.
 */
using System.Collections;
using UnityEngine;

public static class MyAction
{
	/// <summary>
	/// The collider is off for _time seconds of scaled game time. If the coroutine is stopped
	/// during the wait, the collider stays off.
	/// </summary>
	public static IEnumerator OneTimeColliderOff(Transform _hit, float _time = 1)
	{
		_hit.collider.enabled = false;
		yield return new WaitForSeconds(_time);
		_hit.collider.enabled = true;
	}

	public static string GetSceneName()
	{
		return Application.loadedLevelName;
	}

	public static bool isInStage()
	{
		// True only when the loaded scene's name begins with "st", such as "st1". A name shorter
		// than two characters makes Substring throw.
		if (GetSceneName().Substring(0, 2) == "st") return true;
		return false;
	}

	/// <summary>
	/// Eases local Y from its current value to _tragetPos, slowing down as it nears the end. Any
	/// _time of zero or less skips the loop and snaps straight to the target.
	/// </summary>
	public static IEnumerator LightMove_Y(SpriteRenderer _sprite, float _time, float _tragetPos, System.Action cb = null)
	{
		float pos = 0, addTime = 0;
		Vector3 orignPos = _sprite.transform.localPosition;
		float startPos = _sprite.transform.localPosition.y;
		while (addTime < _time) {

			// Each step is scaled by the time still left, so motion slows near the end. The extra
			// 0.001 keeps the loop from stalling. With _time 1 and deltaTime 0.016, the first step
			// is 0.017; at addTime 0.9 it is only about 0.0026.
			addTime += Time.deltaTime * (_time - addTime) + 0.001f;

			// Parametric “value” of interpolation
			var progression = addTime / _time;
			pos = Mathf.Lerp(startPos, _tragetPos, progression);
			_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);

			// Once less than 0.01 of _time is left, addTime is forced to _time, so this frame is
			// the last pass.
			var isNear = _time - addTime < 0.01;
			if (isNear) { // Smooth finish
				addTime = _time;
			}
			yield return null;  // Leave the routine and return here in the next frame
		}
		// Writes the exact target, which the eased steps may not reach exactly.
		_sprite.transform.localPosition = new Vector3(orignPos.x, _tragetPos, orignPos.z);
		if (cb != null) cb();
	}

	/// <summary>
	/// Moves linearly over _time. _moveValue is the final Y, not an offset. The loop runs one frame
	/// past _time, where t is above 1, but Mathf.Lerp clamps t, so pos lands on _moveValue.
	/// </summary>
	public static IEnumerator Move_Y(UISprite _sprite, float _time, float _moveValue, System.Action cb = null)
	{
		float pos = 0, addTime = 0;
		Vector3 orignPos = _sprite.transform.localPosition;
		float startPos = _sprite.transform.localPosition.y;
		while (addTime <= _time) {
			addTime += Time.deltaTime;
			pos = Mathf.Lerp(startPos, _moveValue, addTime / _time);
			_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);
			yield return null;  // Leave the routine and return here in the next frame
		}
		_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);
		if (cb != null) cb();
	}

	/// <summary>
	/// Same linear move as the UISprite overload, for a UI2DSprite.
	/// </summary>
	public static IEnumerator Move_Y(UI2DSprite _sprite, float _time, float _moveValue, System.Action cb = null)
	{
		float pos = 0, addTime = 0;
		Vector3 orignPos = _sprite.transform.localPosition;
		float startPos = _sprite.transform.localPosition.y;
		while (addTime <= _time) {
			addTime += Time.deltaTime;
			pos = Mathf.Lerp(startPos, _moveValue, addTime / _time);
			_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);
			yield return null;  // Leave the routine and return here in the next frame
		}
		_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);
		if (cb != null) cb();
	}

	/// <summary>
	/// Same linear move, for a SpriteRenderer.
	/// </summary>
	public static IEnumerator Move_Y(SpriteRenderer _sprite, float _time, float _moveValue, System.Action cb = null)
	{
		float pos = 0, addTime = 0;
		Vector3 orignPos = _sprite.transform.localPosition;
		float startPos = _sprite.transform.localPosition.y;
		while (addTime <= _time) {
			addTime += Time.deltaTime;
			pos = Mathf.Lerp(startPos, _moveValue, addTime / _time);
			_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);
			yield return null;  // Leave the routine and return here in the next frame
		}
		_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);
		if (cb != null) cb();
	}

	/// <summary>
	/// Adds _value to local X. The default of 0 leaves the position unchanged.
	/// </summary>
	public static void X_Move(GameObject _object, float _value = 0)
	{
		Vector3 localPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(localPos.x + _value, localPos.y, localPos.z);
	}

	public static void X_Move(tk2dSprite _object, float _value = 0)
	{
		Vector3 localPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(localPos.x + _value, localPos.y, localPos.z);
	}

	public static void X_Move(UISprite _object, float _value = 0)
	{
		Vector3 localPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(localPos.x + _value, localPos.y, localPos.z);
	}

	/// <summary>
	/// Adds _value to local Y, keeping X and Z.
	/// </summary>
	public static void Y_Move(GameObject _object, float _value = 0)
	{
		Vector3 localPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(localPos.x, localPos.y + _value, localPos.z);
	}

	public static void Y_Move(tk2dSprite _object, float _value = 0)
	{
		Vector3 localPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(localPos.x, localPos.y + _value, localPos.z);
	}

	public static void Y_Move(UISprite _object, float _value = 0)
	{
		Vector3 localPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(localPos.x, localPos.y + _value, localPos.z);
	}

	public static void Y_Move(UIInput _object, float _value = 0)
	{
		Vector3 localPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(localPos.x, localPos.y + _value, localPos.z);
	}
}
