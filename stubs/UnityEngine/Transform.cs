// Stand-in for the Unity engine's Transform: parent and children, local and world position,
// rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public Transform transform
		{
			get { return this; }
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
				newParent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			bool isActive = gameObject.activeInHierarchy;
			if (wasActive != isActive)
				EngineHost.HierarchyActivationChanged(gameObject, isActive);
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform current = this;
			foreach (string part in parts)
			{
				current = current.m_Children.Find(c => c.gameObject.name == part);
				if (current == null)
					return null;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Divide(unrotated.x, m_LocalScale.x), Divide(unrotated.y, m_LocalScale.y), Divide(unrotated.z, m_LocalScale.z));
		}
	}
}
