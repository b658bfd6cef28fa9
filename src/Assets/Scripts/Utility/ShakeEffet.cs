/*
 * Component that declares only a private speed and a shaking flag.
 */
using UnityEngine;

public class ShakeEffet : MonoBehaviour {

    float speed;
    bool isShaking;
    
} // class_end
