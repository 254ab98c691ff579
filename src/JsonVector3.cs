/*
 * Plain x, y, z fields with implicit conversions both ways to Vector3; converting a null instance
 * to Vector3 throws.
 */
using UnityEngine;

public class JsonVector3
{
	public float x;
	public float y;
	public float z;
	
	public JsonVector3() { }
	
	public JsonVector3(Vector3 _v)
	{
		x = _v.x;
		y = _v.y;
		z = _v.z;
	}

	public static implicit operator JsonVector3(Vector3 _v3) 
	{
		return new JsonVector3(_v3);
	}
    
	public static implicit operator Vector3(JsonVector3 _pv3)
	{
		return (new Vector3(_pv3.x, _pv3.y, _pv3.z));
	}
}
