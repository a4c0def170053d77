/*
 * Axis-aligned box that takes children, resizes, moves, and tests points and other boxes.
 */
using UnityEngine;

namespace SeltaVel.Core.Geometry;

public interface IAABB
{
	Vector3 center { get; }

	Vector3 size { get; }

	Vector3 m { get; }

	Vector3 M { get; }

	void AddChild(IAABB child);

	void UpdateSize(Vector3 min, Vector3 max);

	bool Contains(Vector3 p, float margin);

	void UpdateTransform(Vector3 p, Quaternion r);

	/// <summary>
	/// margin defaults to 0f here, while Contains always requires one.
	/// </summary>
	bool Intersection(IAABB b, float margin = 0f);

	float ShortestDistanceFromPoint(Vector3 p);

	IAABB Duplicate(Vector3 offset);
}
