/*
 * Named points of a box, given both in world space (Global) and in local space.
 */
using UnityEngine;

namespace SeltaVel.Core.Geometry;

public interface IBoundingBox
{
	/// <summary>
	/// Global points are the eight corners, four mid-height side points and the centre; each name
	/// reads depth, then height, then width.
	/// </summary>
	Vector3 GlobalBackBottomLeft { get; }

	Vector3 GlobalBackBottomRight { get; }

	Vector3 GlobalBackCentreLeft { get; }

	Vector3 GlobalBackCentreRight { get; }

	Vector3 GlobalBackTopLeft { get; }

	Vector3 GlobalBackTopRight { get; }

	Vector3 GlobalCentre { get; }

	Vector3 GlobalFrontBottomLeft { get; }

	Vector3 GlobalFrontBottomRight { get; }

	Vector3 GlobalFrontCentreLeft { get; }

	Vector3 GlobalFrontCentreRight { get; }

	Vector3 GlobalFrontTopLeft { get; }

	Vector3 GlobalFrontTopRight { get; }

	/// <summary>
	/// The Local set repeats those points and adds six face centres, such as BackCentreCentre and
	/// CentreTopCentre, that have no Global counterpart.
	/// </summary>
	Vector3 LocalBackBottomLeft { get; }

	Vector3 LocalBackBottomRight { get; }

	Vector3 LocalBackCentreCentre { get; }

	Vector3 LocalBackCentreLeft { get; }

	Vector3 LocalBackCentreRight { get; }

	Vector3 LocalBackTopLeft { get; }

	Vector3 LocalBackTopRight { get; }

	Vector3 LocalCentre { get; }

	Vector3 LocalCentreBottomCentre { get; }

	Vector3 LocalCentreCentreLeft { get; }

	Vector3 LocalCentreCentreRight { get; }

	Vector3 LocalCentreTopCentre { get; }

	Vector3 LocalFrontBottomLeft { get; }

	Vector3 LocalFrontBottomRight { get; }

	Vector3 LocalFrontCentreCentre { get; }

	Vector3 LocalFrontCentreLeft { get; }

	Vector3 LocalFrontCentreRight { get; }

	Vector3 LocalFrontTopLeft { get; }

	Vector3 LocalFrontTopRight { get; }
}
