/*
 * Hands out a random color pair, plain and HDR, taken at the same index of two inspector lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorData : MonoBehaviour
{
	private ColorInfo CurrentColorInfo;

	public List<Color> ColorList = new List<Color>();
	[ColorUsage(true,true,0f,8f,0.125f,3f)]
	public List<Color> HDRColorList = new List<Color>();

	public Color[] FoodColorDatas;
	
	public ColorInfo GetColorInfo()
	{
		// The index comes from the HDR list's count, so ColorList needs at least as many entries.
		int rand = UnityEngine.Random.Range(0, HDRColorList.Count);
		CurrentColorInfo.Color = ColorList[rand];
		CurrentColorInfo.HDRColor = HDRColorList[rand];
		return CurrentColorInfo;
	}
}
