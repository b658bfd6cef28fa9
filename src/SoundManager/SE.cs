/*
 * Serializable clip-and-volume pair for the Inspector; Clip is null when no clip is assigned.
 */
using UnityEngine;

[System.Serializable]
public class SE {

	[SerializeField] private AudioClip clip = null;
	
	[MyRangeAttribute(0f, 1f)] public float volume = 1.0f;
	
	public AudioClip Clip {
		get {
			return (clip != null) ? clip : null;
		}
	}
	
}
