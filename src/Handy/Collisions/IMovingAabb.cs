/*
 * Moving box for collision checks: centre of mass, velocity, rotation, bounds, team, and an ignore
 * test for each pair.
 */
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Core.Handy.Collisions;

public interface IMovingAabb
{
	Vector3 CentreOfMass { get; }

	Vector3 Velocity { get; }

	Quaternion SafeRotation { get; }

	IAABB AABB { get; }

	ObjectId Team { get; }

	bool IsIgnoringCollisionsWith(IMovingAabb thisOtherOne);
}
