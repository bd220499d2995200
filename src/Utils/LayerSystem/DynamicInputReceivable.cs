using System;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	/// <summary>
	/// A layer made at run time. Objects join it as clickable objects: they are moved under its
	/// UniqueLayer and their actions are registered on it.
	/// </summary>
	public class DynamicInputReceivable : IInputReceivable
	{
		private LayerSlice mUniqueLayer;

		public LayerSlice UniqueLayer
		{
			get { return mUniqueLayer; }
		}

		public static DynamicInputReceivable Create()
		{
			return Create(typeof(DynamicInputReceivable).Name);
		}

		public static DynamicInputReceivable Create(string name)
		{
			GameObject layerObject = new GameObject(name);
			DynamicInputReceivable dynamicInputReceivable = layerObject.AddComponent<DynamicInputReceivable>();
			GameObject uniqueLayerObject = new GameObject(typeof(LayerSlice).Name);
			uniqueLayerObject.transform.parent = layerObject.transform;
			dynamicInputReceivable.mUniqueLayer = uniqueLayerObject.AddComponent<LayerSlice>();
			return dynamicInputReceivable;
		}

		/// <summary>
		/// The object's name is the one SetInputStateOnComponent takes.
		/// </summary>
		public void AddClickableObject(GameObject clickableObject, Action<GameObject> onDown, Action<GameObject> onUp)
		{
			clickableObject.transform.parent = mUniqueLayer.transform;
			RegisterObjectAction(clickableObject, onDown, onUp);
		}

		/// <summary>
		/// The object stays under the layer; only its actions go.
		/// </summary>
		public void RemoveClickableObject(GameObject clickableObject)
		{
			UnregisterObjectAction(clickableObject);
		}
	}
}
