/*
 * Empty marker attribute for fields; it holds no data of its own.
 */
using UnityEngine;

public class InspectorToDecimal : PropertyAttribute {
}
