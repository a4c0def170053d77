/*
 * Maps Unity scene positions, lengths, sizes, rotations and directions into a frame and back, and
 * answers mouse and containment queries.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Frames;

public interface IReferenceFrame
{
	Vector3 GameToGameOnFrame_Position(Vector3 positionInUnityScene);

	float GameToFrame_Scale(float unitySceneLength);

	Vector3 GameToFrame_Scale(Vector3 unitySceneCuboidSize);

	Quaternion GameToFrame_Rotation(Quaternion unitySceneOrientation);

	bool MousePositionAtSeaLevelInFrame(out Vector3 unitySceneMousePositionInUniversalFrame);

	bool IsMouseOnFrame();

	float RepresentedLength { get; }

	bool IsGamePointInFrame(Vector3 p);

	float DistanceBelowWhichFullOrderIsDrawnRatherThanDirectionArrow { get; }

	Vector3 GameToFrame_Direction(Vector3 unitySceneDirectionVector);

	Vector3 GlobalPositionToLocalPosition(Vector3 p);

	Vector3 FrameToGame_Scale(Vector3 f);

	/// <summary>
	/// Changes position in place to the given altitude and also outputs the matching point at sea
	/// level.
	/// </summary>
	void ChangeAltitudeOfFramePoint(ref Vector3 position, float altitude, out Vector3 pointAtSeaLevel);

	/// <summary>
	/// The only member that returns a Vector3d instead of a Vector3.
	/// </summary>
	Vector3d FramePositionToUniversePosition(Vector3 framePoint);
}
