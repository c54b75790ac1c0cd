/*
 * Extension helpers for axis-aligned Bounds: a test for zero size, and building the tightest box
 * around a list or array of points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class _BoundsExtensions
{
	public static bool IsNullOrEmpty(this Bounds bounds)
	{
		return bounds == null || bounds.size == Vector3.zero;
	}
	public static Bounds GetBounds(this List<Vector3> vertices)
	{
		// Each axis is scanned separately with LINQ, six passes in all, and an empty collection
		// throws InvalidOperationException.
		float xMin = vertices.Min(p => p.x);
		float xMax = vertices.Max(p => p.x);
		float yMin = vertices.Min(p => p.y);
		float yMax = vertices.Max(p => p.y);
		float zMin = vertices.Min(p => p.z);
		float zMax = vertices.Max(p => p.z);
		Vector3 min = new Vector3(xMin, yMin, zMin);
		Vector3 max = new Vector3(xMax, yMax, zMax);
		// actual center of mesh is the center of min and max
		Vector3 center = (max + min)*0.5f;
		// Example: points (0,0,0) and (2,4,6) give center (1,2,3) and size (2,4,6); a single point
		// gives size zero.
		Vector3 size = (max - min);
		return new Bounds(center, size);
	}
	public static Bounds GetBounds(this Vector3[] vertices)
	{
		float xMin = vertices.Min(p => p.x);
		float xMax = vertices.Max(p => p.x);
		float yMin = vertices.Min(p => p.y);
		float yMax = vertices.Max(p => p.y);
		float zMin = vertices.Min(p => p.z);
		float zMax = vertices.Max(p => p.z);
		Vector3 min = new Vector3(xMin, yMin, zMin);
		Vector3 max = new Vector3(xMax, yMax, zMax);
		Vector3 center = (max + min)*0.5f;
		Vector3 size = (max - min);
		return new Bounds(center, size);
	}
}
