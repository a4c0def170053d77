using SeltaVel.Core.UnityCallbacks;
using UnityEngine;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Timing.Internal
{
	/// <summary>
	/// Forwards every Unity callback to its own GameEvents instance, so nothing fires unless one of
	/// these components is live in the scene.
	/// </summary>
	public class CLOCK : MonoBehaviour
	{
		private GameEvents _eventSystem = new GameEvents();
		
		private void Awake()
		{
			_eventSystem.__Awake();
		}
		
		private void Start()
		{
			_eventSystem.__Start();
        }

        private void Update()
        {
            _eventSystem.__Update(Time.deltaTime);
        }

        private void FixedUpdate()
		{
			// Inside FixedUpdate Unity reports the fixed step through Time.deltaTime.
			_eventSystem.__FixedUpdate(Time.deltaTime);
        }

        private void LateUpdate()
        {
            // Within one frame, AfterLateUpdate handlers always run after all LateUpdate handlers.
            _eventSystem.__LateUpdate();

            //the LateUpdate and the After are more ore lower teh same but i made the After one to avoid weird modding bugs that may have been caused by us always doing lateupdate stuff after every lateupdate
            _eventSystem.__AfterLateUpdate();
        }

        private void OnGUI()
        {
            _eventSystem.__OnGui();
		}

		public void OnApplicationQuit()
		{
			_eventSystem.__GameQuit();
		}
		
		private void OnRenderObject()
		{
			_eventSystem.__OnRenderObject();
		}

		public void OnApplicationFocus(bool focus)
		{
			_eventSystem.__OnApplicationFocused(focus);
		}
	}
}
