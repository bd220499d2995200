/*
 * Each frame, this forwards the escape key and every touch to LayerManager.Instance, folding
 * Unity's touch phases into three. In frames without touches, the mouse's left button stands in as
 * a single finger. LayerManager.Initialize must have run before the first frame.
 */
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	/// <summary>
	/// Reads the touches (or, without touches, the mouse's left button) and the escape key each
	/// frame and hands them to the LayerManager.
	/// </summary>
	public class InputManager : MonoBehaviour
	{
		/// <summary>
		/// Every mouse event uses this id, so receivers treat the mouse as one finger.
		/// </summary>
		private const int MOUSE_FINGER_ID = 0;

		public enum TouchPhases
		{
			Began,
			Moved,
			Ended
		}

		/// <summary>
		/// Mouse position of the previous frame; a held button sends Moved only when the mouse has
		/// moved since.
		/// </summary>
		private Vector3 mLastMousePosition;

		/// <summary>
		/// Nothing reads input until this runs.
		/// </summary>
		public static void Initialize()
		{
			GameObject managerObject = new GameObject(typeof(InputManager).Name);
			UnityEngine.Object.DontDestroyOnLoad(managerObject);
			managerObject.AddComponent<InputManager>();
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				LayerManager.Instance.DispatchEscapeKeyDown();
			}

			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					switch (touch.phase)
					{
						case TouchPhase.Began:
							LayerManager.Instance.DispatchTouch(touch.position, TouchPhases.Began, touch.fingerId);
							break;
						case TouchPhase.Moved:
							LayerManager.Instance.DispatchTouch(touch.position, TouchPhases.Moved, touch.fingerId);
							break;
						case TouchPhase.Ended:
						// Canceled is reported as Ended so the receiver holding the finger lets it
						// go; Stationary touches send nothing.
						case TouchPhase.Canceled:
							LayerManager.Instance.DispatchTouch(touch.position, TouchPhases.Ended, touch.fingerId);
							break;
					}
				}
			}
			else
			{
				Vector3 mousePosition = Input.mousePosition;
				if (Input.GetMouseButtonDown(0))
				{
					LayerManager.Instance.DispatchTouch(mousePosition, TouchPhases.Began, MOUSE_FINGER_ID);
				}
				else if (Input.GetMouseButtonUp(0))
				{
					LayerManager.Instance.DispatchTouch(mousePosition, TouchPhases.Ended, MOUSE_FINGER_ID);
				}
				else if (Input.GetMouseButton(0) && mousePosition != mLastMousePosition)
				{
					LayerManager.Instance.DispatchTouch(mousePosition, TouchPhases.Moved, MOUSE_FINGER_ID);
				}
			}
			// Saved in touch frames too, so the first mouse frame after them compares against a
			// current position.
			mLastMousePosition = Input.mousePosition;
		}
	}
}
