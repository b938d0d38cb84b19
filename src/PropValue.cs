/*
 * A named numeric property, such as one parsed from a "name,number" cell.
 */
using System;
using UnityEngine;

[Serializable]
public class PropValue {
	public string name;
	public float value;
}
