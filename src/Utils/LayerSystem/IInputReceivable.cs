using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	/// <summary>
	/// Base of every layer of the LayerManager stack and of every other receiver of its input.
	/// Button actions are registered by the name of a child object and run when a touch begins
	/// and ends inside that child's colliders; a touch that begins on no button drags the
	/// ScrollingArea under the receiver, if any, and is kept if it lands on the receiver's
	/// colliders. One finger is followed at a time. Each receiver draws through a camera of its own.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public abstract class IInputReceivable : MonoBehaviour
	{
		private const int NO_FINGER = -1;

		private class ButtonAction
		{
			public string Name;
			/// <summary>
			/// The object itself for an object registered directly; null for a child found by
			/// Name.
			/// </summary>
			public GameObject Target;
			public Action<GameObject> OnDown;
			public Action<GameObject> OnUp;
		}

		protected int mCurrentFingerId = NO_FINGER;

		private readonly List<ButtonAction> mButtonActions = new List<ButtonAction>();
		private readonly Dictionary<string, bool> mInputStates = new Dictionary<string, bool>();

		private ButtonAction mPressedButtonAction;
		private GameObject mPressedButton;
		private ScrollingArea mDraggedArea;

		protected bool HasFingerPressed
		{
			get { return mCurrentFingerId != NO_FINGER; }
		}

		private void Start()
		{
			// The root view of a newly loaded scene becomes the bottom layer here.
			LayerManager.Instance.AddSceneRootLayerIfMissing();
		}

		public virtual void OnStart()
		{
		}

		public virtual void OnDataPackReceived(object dataPack)
		{
		}

		public virtual void OnLayerEffectStarted(bool removing)
		{
		}

		public virtual void OnLayerEffectFinished(bool removing)
		{
		}

		public virtual void OnBeforeLayerDestroyed()
		{
		}

		/// <summary>
		/// True when the key was handled, so it goes no further down the stack.
		/// </summary>
		public virtual bool OnEscapeKeyDown()
		{
			return false;
		}

		/// <summary>
		/// True when the touch was used, so it goes no further down the stack.
		/// </summary>
		public virtual bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase, int fingerId)
		{
			switch (touchPhase)
			{
				case InputManager.TouchPhases.Began:
					if (HasFingerPressed)
					{
						return false;
					}
					GameObject button;
					ButtonAction buttonAction = FindButtonAt(screenPosition, out button);
					if (buttonAction != null)
					{
						mCurrentFingerId = fingerId;
						mPressedButtonAction = buttonAction;
						mPressedButton = button;
						buttonAction.OnDown(button);
						return true;
					}
					ScrollingArea scrollingArea = GetComponentInChildren<ScrollingArea>();
					if (scrollingArea != null)
					{
						mCurrentFingerId = fingerId;
						mDraggedArea = scrollingArea;
						scrollingArea.BeginDrag(ScreenToWorldPoint(screenPosition));
						return true;
					}
					// A touch on the receiver's own colliders stops here, but not on those whose input
					// is off; elsewhere it goes down.
					Collider[] ownColliders = Array.FindAll(GetComponentsInChildren<Collider>(), ownCollider => IsInputEnabled(ownCollider.name));
					return ownColliders.Length > 0 && Contains(ownColliders, ScreenToWorldPoint(screenPosition));
				case InputManager.TouchPhases.Moved:
					if (!HasFingerPressed || fingerId != mCurrentFingerId)
					{
						return false;
					}
					if (mDraggedArea != null)
					{
						mDraggedArea.Drag(ScreenToWorldPoint(screenPosition));
					}
					return mPressedButtonAction != null || mDraggedArea != null;
				default:
					if (!HasFingerPressed || fingerId != mCurrentFingerId || (mPressedButtonAction == null && mDraggedArea == null))
					{
						return false;
					}
					ButtonAction pressedButtonAction = mPressedButtonAction;
					GameObject pressedButton = mPressedButton;
					ScrollingArea draggedArea = mDraggedArea;
					RemoveFingerId();
					if (draggedArea != null)
					{
						draggedArea.EndDrag();
					}
					else
					{
						// The action runs only if the touch ends on the button it began on.
						GameObject releasedButton;
						if (FindButtonAt(screenPosition, out releasedButton) == pressedButtonAction && releasedButton == pressedButton)
						{
							pressedButtonAction.OnUp(pressedButton);
						}
					}
					return true;
			}
		}

		/// <summary>
		/// Called when the finger is taken away from this receiver, for example by a layer
		/// opened on top of it.
		/// </summary>
		public virtual void ResetFingerId()
		{
			if (mDraggedArea != null)
			{
				mDraggedArea.StopScroll();
			}
			RemoveFingerId();
		}

		protected void RemoveFingerId()
		{
			mCurrentFingerId = NO_FINGER;
			mPressedButtonAction = null;
			mPressedButton = null;
			mDraggedArea = null;
		}

		/// <summary>
		/// Registering a name again replaces its actions.
		/// </summary>
		public void RegisterButtonAction(string childName, Action<GameObject> onDown, Action<GameObject> onUp)
		{
			mButtonActions.RemoveAll(buttonAction => ReferenceEquals(buttonAction.Target, null) && buttonAction.Name == childName);
			mButtonActions.Add(new ButtonAction { Name = childName, OnDown = onDown, OnUp = onUp });
		}

		/// <summary>
		/// A disabled name takes no touches until it is enabled again; names start enabled.
		/// </summary>
		public void SetInputStateOnComponent(string childName, bool enabled)
		{
			mInputStates[childName] = enabled;
		}

		protected void RegisterObjectAction(GameObject target, Action<GameObject> onDown, Action<GameObject> onUp)
		{
			UnregisterObjectAction(target);
			mButtonActions.Add(new ButtonAction { Name = target.name, Target = target, OnDown = onDown, OnUp = onUp });
		}

		protected void UnregisterObjectAction(GameObject target)
		{
			mButtonActions.RemoveAll(buttonAction => ReferenceEquals(buttonAction.Target, target));
		}

		internal void CancelTouch()
		{
			if (HasFingerPressed)
			{
				ResetFingerId();
			}
		}

		private ButtonAction FindButtonAt(Vector3 screenPosition, out GameObject button)
		{
			button = null;
			if (mButtonActions.Count == 0)
			{
				return null;
			}
			Vector3 worldPosition = ScreenToWorldPoint(screenPosition);
			foreach (ButtonAction buttonAction in mButtonActions)
			{
				if (!IsInputEnabled(buttonAction.Name))
				{
					continue;
				}
				GameObject candidate = ReferenceEquals(buttonAction.Target, null) ? FindChild(transform, buttonAction.Name) : buttonAction.Target;
				if (candidate != null && candidate.activeInHierarchy && Contains(candidate.GetComponentsInChildren<Collider>(), worldPosition))
				{
					button = candidate;
					return buttonAction;
				}
			}
			return null;
		}

		private bool IsInputEnabled(string childName)
		{
			bool enabled;
			return !mInputStates.TryGetValue(childName, out enabled) || enabled;
		}

		private static GameObject FindChild(Transform parent, string childName)
		{
			foreach (Transform child in parent)
			{
				if (child.name == childName)
				{
					return child.gameObject;
				}
				GameObject found = FindChild(child, childName);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static bool Contains(Collider[] colliders, Vector3 worldPosition)
		{
			foreach (Collider targetCollider in colliders)
			{
				Bounds bounds = targetCollider.bounds;
				if (targetCollider.enabled && worldPosition.x >= bounds.min.x && worldPosition.x <= bounds.max.x && worldPosition.y >= bounds.min.y && worldPosition.y <= bounds.max.y)
				{
					return true;
				}
			}
			return false;
		}

		private Vector3 ScreenToWorldPoint(Vector3 screenPosition)
		{
			return gameObject.GetParentCamera().ScreenToWorldPoint(screenPosition);
		}
	}
}
