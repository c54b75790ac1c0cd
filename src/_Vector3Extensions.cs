/*
 * Vector3 helpers: the length of the x,y part ignoring z, e.g. (3,4,12) gives 5, and the largest
 * component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class _Vector3Extensions
{
	public static float MagnitudeToVector2(this Vector3 _v3)
	{
		return (new Vector2(_v3.x, _v3.y)).magnitude;
	}
	public static float MaxOfVector3(this Vector3 _v3)
	{
		return new List<float>()
		{
			_v3.x , _v3.y , _v3.z
		}.Max();
	}
}
