using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	/// <summary>
	/// The stack of view layers and of the other input receivers. A new layer gets its datapack,
	/// then OnStart, then its show effect; each layer's camera draws above the ones below.
	/// Touches and the escape key go from the top of the stack down until a receiver uses them.
	/// The root view of each scene becomes the bottom layer when it starts.
	/// </summary>
	public class LayerManager : MonoBehaviour
	{
		/// <summary>
		/// Unscaled seconds between the start and the end of a layer effect.
		/// </summary>
		private const float LAYER_EFFECT_DURATION = 0.25f;

		private class Layer
		{
			public GameObject Root;
			public IInputReceivable InputReceivable;
			/// <summary>
			/// False for a receiver registered by RegisterInputReceivableOnTop.
			/// </summary>
			public bool IsLayer;
		}

		private static LayerManager _sInstance = null;

		private readonly List<Layer> mLayers = new List<Layer>();

		private IInputReceivable mSceneRootLayer;

		private bool mListenInputs = true;

		public static LayerManager Instance
		{
			get { return _sInstance; }
		}

		/// <summary>
		/// Instance is null until this runs.
		/// </summary>
		public static void Initialize()
		{
			GameObject managerObject = new GameObject(typeof(LayerManager).Name);
			UnityEngine.Object.DontDestroyOnLoad(managerObject);
			_sInstance = managerObject.AddComponent<LayerManager>();
		}

		/// <summary>
		/// While false, touches and the escape key reach no layer.
		/// </summary>
		public bool ListenInputs
		{
			get { return mListenInputs; }
			set { mListenInputs = value; }
		}

		/// <param name="withEffect">Plays the show effect over LAYER_EFFECT_DURATION instead of at once.</param>
		/// <param name="dataPack">Given to OnDataPackReceived before OnStart; none is given when null.</param>
		/// <param name="unused4">Every caller passes false; it changes nothing.</param>
		/// <param name="unused5">Every caller passes false; it changes nothing.</param>
		public void AddLayerOnTop(GameObject layer, bool withEffect = false, object dataPack = null, bool unused4 = false, bool unused5 = false)
		{
			Camera layerCamera = layer.GetComponent<Camera>();
			if (layerCamera != null)
			{
				layerCamera.depth = GetCurrentMaxDepth() + 1;
			}
			layer.SetActive(true);
			OpenLayer(layer, layer.GetComponent<IInputReceivable>(), false, withEffect, dataPack);
		}

		/// <param name="withEffect">Plays the hide effect over LAYER_EFFECT_DURATION instead of at once.</param>
		/// <param name="destroy">Destroys the layer once the effect is finished; else hides it then, unless it was added again.</param>
		public void RemoveLayer(GameObject layer, bool withEffect = true, bool destroy = false)
		{
			PurgeDestroyedLayers();
			Layer removedLayer = mLayers.Find(candidate => candidate.IsLayer && candidate.Root == layer);
			if (removedLayer == null)
			{
				return;
			}
			mLayers.Remove(removedLayer);
			IInputReceivable inputReceivable = removedLayer.InputReceivable;
			if (inputReceivable != null)
			{
				inputReceivable.CancelTouch();
			}
			PlayEffect(inputReceivable, true, withEffect, () =>
			{
				if (destroy)
				{
					if (inputReceivable != null)
					{
						inputReceivable.OnBeforeLayerDestroyed();
					}
					Destroy(layer);
				}
				else if (layer != null && !mLayers.Exists(candidate => candidate.Root == layer))
				{
					layer.SetActive(false);
				}
			});
		}

		public GameObject GetCurrentTopLayer()
		{
			PurgeDestroyedLayers();
			Layer topLayer = mLayers.FindLast(layer => layer.IsLayer);
			return topLayer != null ? topLayer.Root : null;
		}

		/// <summary>
		/// The highest depth among the cameras of the layers; 0 when none has a camera.
		/// </summary>
		public float GetCurrentMaxDepth()
		{
			PurgeDestroyedLayers();
			float maxDepth = 0f;
			foreach (Layer layer in mLayers)
			{
				Camera layerCamera = layer.Root.GetComponent<Camera>();
				if (layerCamera != null && layerCamera.depth > maxDepth)
				{
					maxDepth = layerCamera.depth;
				}
			}
			return maxDepth;
		}

		/// <summary>
		/// Puts a receiver that is not a layer of its own on top, so it gets input before the
		/// layers below it. It gets no datapack, OnStart or effects.
		/// </summary>
		public void RegisterInputReceivableOnTop(IInputReceivable inputReceivable)
		{
			PurgeDestroyedLayers();
			CancelTouches();
			mLayers.Add(new Layer { Root = inputReceivable.gameObject, InputReceivable = inputReceivable });
		}

		/// <summary>
		/// Takes the receiver out of the stack, whether it was registered or added as a layer,
		/// with no callbacks.
		/// </summary>
		public void UnregisterInputReceivable(IInputReceivable inputReceivable)
		{
			mLayers.RemoveAll(layer => ReferenceEquals(layer.InputReceivable, inputReceivable));
		}

		/// <summary>
		/// Called when a receiver starts: while the loaded scene has no root layer, the first
		/// active receiver on a top-level object that is not in the stack yet becomes it, at the
		/// bottom of the stack.
		/// </summary>
		internal void AddSceneRootLayerIfMissing()
		{
			if (mSceneRootLayer != null)
			{
				return;
			}
			PurgeDestroyedLayers();
			foreach (IInputReceivable candidate in FindObjectsOfType<IInputReceivable>())
			{
				if (candidate.transform.parent == null && !mLayers.Exists(layer => layer.Root == candidate.gameObject))
				{
					mSceneRootLayer = candidate;
					OpenLayer(candidate.gameObject, candidate, true, false, null);
					return;
				}
			}
		}

		internal void DispatchTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase, int fingerId)
		{
			if (!mListenInputs)
			{
				return;
			}
			foreach (IInputReceivable inputReceivable in GetReceiversFromTop())
			{
				if (inputReceivable.OnTouch(screenPosition, touchPhase, fingerId))
				{
					return;
				}
			}
		}

		internal void DispatchEscapeKeyDown()
		{
			if (!mListenInputs)
			{
				return;
			}
			foreach (IInputReceivable inputReceivable in GetReceiversFromTop())
			{
				if (inputReceivable.OnEscapeKeyDown())
				{
					return;
				}
			}
		}

		private void OpenLayer(GameObject layer, IInputReceivable inputReceivable, bool atBottom, bool withEffect, object dataPack)
		{
			PurgeDestroyedLayers();
			CancelTouches();
			mLayers.Insert(atBottom ? 0 : mLayers.Count, new Layer { Root = layer, InputReceivable = inputReceivable, IsLayer = true });
			if (inputReceivable != null)
			{
				if (dataPack != null)
				{
					inputReceivable.OnDataPackReceived(dataPack);
				}
				inputReceivable.OnStart();
			}
			PlayEffect(inputReceivable, false, withEffect, null);
		}

		private void PlayEffect(IInputReceivable inputReceivable, bool removing, bool withEffect, Action onFinished)
		{
			if (inputReceivable != null)
			{
				inputReceivable.OnLayerEffectStarted(removing);
			}
			if (withEffect)
			{
				StartCoroutine(FinishEffectLater(inputReceivable, removing, onFinished));
			}
			else
			{
				FinishEffect(inputReceivable, removing, onFinished);
			}
		}

		private IEnumerator FinishEffectLater(IInputReceivable inputReceivable, bool removing, Action onFinished)
		{
			float elapsedTime = 0f;
			while (elapsedTime < LAYER_EFFECT_DURATION)
			{
				yield return null;
				elapsedTime += Time.unscaledDeltaTime;
			}
			FinishEffect(inputReceivable, removing, onFinished);
		}

		private static void FinishEffect(IInputReceivable inputReceivable, bool removing, Action onFinished)
		{
			// A layer destroyed during its effect, as by a scene change, gets no more calls.
			if (inputReceivable != null)
			{
				inputReceivable.OnLayerEffectFinished(removing);
			}
			if (onFinished != null)
			{
				onFinished();
			}
		}

		private void CancelTouches()
		{
			foreach (Layer layer in mLayers)
			{
				if (layer.InputReceivable != null)
				{
					layer.InputReceivable.CancelTouch();
				}
			}
		}

		private List<IInputReceivable> GetReceiversFromTop()
		{
			PurgeDestroyedLayers();
			List<IInputReceivable> receivers = new List<IInputReceivable>();
			for (int i = mLayers.Count - 1; i >= 0; i--)
			{
				IInputReceivable inputReceivable = mLayers[i].InputReceivable;
				if (inputReceivable != null && inputReceivable.isActiveAndEnabled)
				{
					receivers.Add(inputReceivable);
				}
			}
			return receivers;
		}

		/// <summary>
		/// Layers of an unloaded scene are destroyed with it and leave the stack here.
		/// </summary>
		private void PurgeDestroyedLayers()
		{
			mLayers.RemoveAll(layer => layer.Root == null || (!ReferenceEquals(layer.InputReceivable, null) && layer.InputReceivable == null));
		}
	}
}
