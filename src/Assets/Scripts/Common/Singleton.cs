/*
 * Instance looks up a T in the scene on first use, then reuses the cached one.
 */
using UnityEngine;

/// <summary> シーンに一つだけあるコンポーネントを取得する </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if(instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
