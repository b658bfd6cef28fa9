/*
 * Adds extension methods on Component and GameObject for switching colliders on and off, showing
 * or hiding a renderer or NGUI widget, tinting and reading colour, and moving or rotating
 * transforms. Each kind of component is handled by a type check: UIWidget uses its own enabled
 * flag and colour, SpriteRenderer and tk2dSprite their colour, and other components their
 * renderer. Vaild and Invaild pair a collider switch with a white or gray tint, so a button stops
 * taking clicks and also looks disabled.
 */
using UnityEngine;

/// <summary> GameObjectやスプライトを扱いやすくする拡張メソッド </summary>
public static class MyExtention {

	#region "アクティブ"

	public static void SetActive(this Component _component, bool _active) {
		_component.gameObject.SetActive(_active);
	}

	public static bool ActiveSelf(this Component _component) {
		return _component.gameObject.activeSelf;
	}

	#endregion

	#region "コライダー"

	/// <summary> コライダーを有効にする </summary>
	public static void VailCollider(this GameObject _object) {
		SetCollider(_object, true);
	}

	/// <summary> コライダーを無効にする </summary>
	public static void InVailCollider(this GameObject _object) {
		SetCollider(_object, false);
	}

	public static void VailCollider(this Component _component) {
		SetCollider(_component.gameObject, true);
	}

	public static void InVailCollider(this Component _component) {
		SetCollider(_component.gameObject, false);
	}

	private static void SetCollider(GameObject _object, bool _enabled) {
		// Both the 3D and the 2D collider are switched, each only if present, so an object with
		// neither is left as it is.
		if(_object.collider != null) _object.collider.enabled = _enabled;
		if(_object.collider2D != null) _object.collider2D.enabled = _enabled;
	}

	/// <summary> 押せるようにして、見た目も戻す </summary>
	public static void Vaild(this Component _component) {
		_component.VailCollider();
		_component.White();
	}

	/// <summary> 押せなくして、灰色にする </summary>
	public static void Invaild(this Component _component) {
		_component.InVailCollider();
		_component.Gray();
	}

	#endregion

	#region "表示"

	public static void Show(this Component _component) {
		SetRenderer(_component, true);
	}

	public static void Hide(this Component _component) {
		SetRenderer(_component, false);
	}

	public static void Hide(this GameObject _object) {
		SetRenderer(_object.transform, false);
	}

	/// <summary> 描画されているか </summary>
	public static bool isRenderer(this Component _component) {
		// A UIWidget counts as shown by its own enabled flag, not by a renderer; any other
		// component needs a renderer that exists and is enabled.
		if(_component is UIWidget) return ((UIWidget)_component).enabled;
		return _component.renderer != null && _component.renderer.enabled;
	}

	public static bool IsShow(this Component _component) {
		return isRenderer(_component);
	}

	private static void SetRenderer(Component _component, bool _show) {
		if(_component is UIWidget) ((UIWidget)_component).enabled = _show;
		else if(_component.renderer != null) _component.renderer.enabled = _show;
	}

	#endregion

	#region "色"

	public static void White(this Component _component) {
		SetColor(_component, 255, 255, 255);
	}

	public static void Gray(this Component _component) {
		SetColor(_component, 128, 128, 128);
	}

	public static void Black(this Component _component) {
		SetColor(_component, 0, 0, 0);
	}

	/// <summary> 透明にする </summary>
	public static void InVisible(this Component _component) {
		// Only alpha goes to 0; red, green and blue are kept, so a later SetColor or White keeps
		// this alpha and the object stays invisible.
		Color _color = GetColor(_component);
		_color.a = 0;
		PutColor(_component, _color);
	}

	/// <summary> 0〜255で色を指定する（透明度はそのまま） </summary>
	public static void SetColor(this Component _component, float _r, float _g, float _b) {
		// Channels come in 0–255 and are divided by 255, so Gray's 128 gives about 0.502; the
		// current alpha is read back and kept.
		PutColor(_component, new Color(_r / 255, _g / 255, _b / 255, GetColor(_component).a));
	}

	private static Color GetColor(Component _component) {
		if(_component is SpriteRenderer) return ((SpriteRenderer)_component).color;
		if(_component is tk2dSprite) return ((tk2dSprite)_component).color;
		if(_component is UIWidget) return ((UIWidget)_component).color;
		// A component with no colour of its own reads as opaque white, and PutColor skips it, so
		// colour calls on it change nothing.
		return Color.white;
	}

	private static void PutColor(Component _component, Color _color) {
		if(_component is SpriteRenderer) ((SpriteRenderer)_component).color = _color;
		else if(_component is tk2dSprite) ((tk2dSprite)_component).color = _color;
		else if(_component is UIWidget) ((UIWidget)_component).color = _color;
	}

	#endregion

	#region "位置"

	public static void PosZero(this GameObject _object) {
		_object.transform.localPosition = Vector3.zero;
	}

	public static void SetXPos(this GameObject _object, float _x) {
		Vector3 _pos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(_x, _pos.y, _pos.z);
	}

	public static void SetYPos(this Component _component, float _y) {
		Vector3 _pos = _component.transform.localPosition;
		_component.transform.localPosition = new Vector3(_pos.x, _y, _pos.z);
	}

	public static Vector3 GetPos(this Component _component) {
		return _component.transform.localPosition;
	}

	public static void SetEulerAngle_Z(this Component _component, float _z) {
		// Only Z is replaced, in world euler angles; X and Y keep their current values.
		Vector3 _angle = _component.transform.eulerAngles;
		_component.transform.eulerAngles = new Vector3(_angle.x, _angle.y, _z);
	}

	/// <summary> アイテムボックスに収まる大きさにする </summary>
	public static void FitItemBox(UISprite _sprite, int _size) {
		_sprite.width = _size;
		_sprite.height = _size;
	}

	#endregion
}
