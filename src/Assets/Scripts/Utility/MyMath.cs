/*
 * Static wrappers that forward float and int values to System.Math.Abs.
 */
using UnityEngine;

public class MyMath : MonoBehaviour {
    
    public static float Abs(float _value) {
        return System.Math.Abs(_value);
    }

    public static int Abs(int _value) {
         return System.Math.Abs(_value);
    }

} // class_end
