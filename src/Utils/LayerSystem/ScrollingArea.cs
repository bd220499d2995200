using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	/// <summary>
	/// Content that the layer above it drags. Each axis along which the children are spread
	/// scrolls between the positions that bring the first and the last child to the area's
	/// origin; after a drag the content glides on and slows down.
	/// </summary>
	public class ScrollingArea : MonoBehaviour
	{
		/// <summary>
		/// Share of the glide velocity kept after each second.
		/// </summary>
		private const float GLIDE_VELOCITY_KEPT_PER_SECOND = 0.05f;

		private const float MINIMUM_GLIDE_VELOCITY = 0.01f;

		private bool mIsInitialized;
		private Vector2 mMinPosition;
		private Vector2 mMaxPosition;
		private bool mScrollsX;
		private bool mScrollsY;

		private bool mIsDragging;
		private Vector3 mLastDragPosition;
		private Vector3 mVelocity;

		/// <summary>
		/// Sets the scroll limits from the children placed under the area; runs by itself on
		/// Start if nobody called it before.
		/// </summary>
		public void Initialize()
		{
			mIsInitialized = true;
			bool hasChildren = false;
			Vector2 childrenMin = Vector2.zero;
			Vector2 childrenMax = Vector2.zero;
			foreach (Transform child in transform)
			{
				Vector3 childPosition = child.localPosition;
				if (!hasChildren)
				{
					childrenMin = childPosition;
					childrenMax = childPosition;
					hasChildren = true;
				}
				childrenMin = new Vector2(Mathf.Min(childrenMin.x, childPosition.x), Mathf.Min(childrenMin.y, childPosition.y));
				childrenMax = new Vector2(Mathf.Max(childrenMax.x, childPosition.x), Mathf.Max(childrenMax.y, childPosition.y));
			}
			mScrollsX = childrenMax.x > childrenMin.x;
			mScrollsY = childrenMax.y > childrenMin.y;
			mMinPosition = -childrenMax;
			mMaxPosition = -childrenMin;
		}

		/// <summary>
		/// Brings the given local position of the content to the area's origin, as far as the
		/// limits allow.
		/// </summary>
		public void ScrollTo(Vector3 localPosition)
		{
			StopScroll();
			MoveTo(new Vector3(-localPosition.x, -localPosition.y, transform.localPosition.z));
		}

		public void StopScroll()
		{
			mIsDragging = false;
			mVelocity = Vector3.zero;
		}

		internal void BeginDrag(Vector3 worldPosition)
		{
			StopScroll();
			mIsDragging = true;
			mLastDragPosition = worldPosition;
		}

		internal void Drag(Vector3 worldPosition)
		{
			if (!mIsDragging)
			{
				return;
			}
			Vector3 delta = worldPosition - mLastDragPosition;
			mLastDragPosition = worldPosition;
			MoveTo(transform.localPosition + new Vector3(delta.x, delta.y, 0f));
			if (Time.deltaTime > 0f)
			{
				mVelocity = new Vector3(delta.x, delta.y, 0f) / Time.deltaTime;
			}
		}

		internal void EndDrag()
		{
			mIsDragging = false;
		}

		private void Start()
		{
			if (!mIsInitialized)
			{
				Initialize();
			}
		}

		private void Update()
		{
			if (mIsDragging || mVelocity == Vector3.zero)
			{
				return;
			}
			MoveTo(transform.localPosition + mVelocity * Time.deltaTime);
			mVelocity = mVelocity * Mathf.Pow(GLIDE_VELOCITY_KEPT_PER_SECOND, Time.deltaTime);
			if (mVelocity.magnitude < MINIMUM_GLIDE_VELOCITY)
			{
				mVelocity = Vector3.zero;
			}
		}

		private void MoveTo(Vector3 localPosition)
		{
			Vector3 currentPosition = transform.localPosition;
			transform.localPosition = new Vector3(
				mScrollsX ? Mathf.Clamp(localPosition.x, mMinPosition.x, mMaxPosition.x) : currentPosition.x,
				mScrollsY ? Mathf.Clamp(localPosition.y, mMinPosition.y, mMaxPosition.y) : currentPosition.y,
				localPosition.z);
		}
	}
}
