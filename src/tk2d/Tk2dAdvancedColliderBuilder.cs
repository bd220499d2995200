using UnityEngine;

namespace peldador.tk2d
{
	/// <summary>
	/// Fits the object's box collider to the sprite it shows now, for sprites whose shape changes
	/// while they animate.
	/// </summary>
	[DisallowMultipleComponent]
	public class Tk2dAdvancedColliderBuilder : MonoBehaviour
	{
		/// <summary>
		/// Sizes the box to the current sprite's untrimmed bounds in x and y; its depth is kept. A
		/// box is added when the object has none.
		/// </summary>
		public void RefreshAdvancedColliders()
		{
			Bounds spriteBounds = GetComponent<tk2dBaseSprite>().GetUntrimmedBounds();
			BoxCollider boxCollider = GetComponent<BoxCollider>();

			if (boxCollider == null)
			{
				boxCollider = gameObject.AddComponent<BoxCollider>();
			}

			boxCollider.center = new Vector3(spriteBounds.center.x, spriteBounds.center.y, boxCollider.center.z);
			boxCollider.size = new Vector3(spriteBounds.size.x, spriteBounds.size.y, boxCollider.size.z);
		}
	}
}
