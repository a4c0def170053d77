/*
 * Computes a moment of inertia from a local centre of mass and a set of moments, with a settable
 * flag that marks when recalculation is needed.
 */
using System.Collections.Generic;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Help;

public interface IInertiaTensorCalculation
{
	bool RecalculationNeeded { get; set; }

	MomentOfInertia MomentOfInertia { get; }

	void RunUpdate(Vector3 localCom, IEnumerable<IMoment> moments);
}
