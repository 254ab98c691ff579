/*
 * Marker PropertyAttribute with no fields or arguments, applied to serialized fields.
 */
using UnityEngine;

public class EnumFlagsFieldAttribute : PropertyAttribute
{
	public EnumFlagsFieldAttribute()
	{
	}
}
