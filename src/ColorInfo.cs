using UnityEngine;

/// <summary>
/// A unit's colour pair, picked from ColorData.
/// </summary>
public struct ColorInfo
{
	public Color Color;
	public Color HDRColor;
}
