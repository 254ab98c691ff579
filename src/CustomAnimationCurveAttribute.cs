/*
 * Parameterless PropertyAttribute that only marks a serialized field and carries no data.
 */
using UnityEngine;

public class CustomAnimationCurveAttribute : PropertyAttribute 
{
	public CustomAnimationCurveAttribute()
	{
	}
}
