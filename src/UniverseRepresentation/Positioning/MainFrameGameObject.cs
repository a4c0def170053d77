/*
 * In Awake, tracks the component's transform as a global position in the main frame and subscribes
 * OnShift to its shifts.
 */
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public class MainFrameGameObject : MonoBehaviour
	{
		public IGlobalPosition GlobalPosition { get; private set; }

		public virtual void Awake()
		{
			GlobalPosition = new GlobalPositionFromTransform(PlanetList.MainFrame, transform);
			GlobalPosition.RegisterForOnShiftedEvent(OnShift);
		}

		public virtual void OnShift()
		{
		}
	}
}
