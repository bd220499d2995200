// Stand-in for the FullInspector plugin's runtime base classes and attributes (inspector-only
// metadata; the engine stand-in reads the serialized fields of these assets from JSON).
using System;
using UnityEngine;

namespace FullInspector
{
	public class BaseScriptableObject : ScriptableObject
	{
	}

	public class BaseBehavior : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorHeaderAttribute : Attribute
	{
		public InspectorHeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorMarginAttribute : Attribute
	{
		public InspectorMarginAttribute(int margin)
		{
		}
	}
}
