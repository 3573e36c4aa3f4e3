/*
 * Serializable settings record for one source: state flag, identifier, dirty marker, trim, custom
 * pivot and border, and padding options.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SpSource {
	public SpFlag Flag = SpFlag.JustCreated;
	public string Identifier;
	public bool Dirty = true;
	public bool Trim;
	public bool UseCustomPivot;
	public bool UseCustomBorder;
	public Vector4 CustomBorder;
	public Vector2 CustomPivot = new Vector2(0.5f, 0.5f);
	public int PadSize;
	public SpPadStyle PadStyle;
}
