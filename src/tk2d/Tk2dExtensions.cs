using UnityEngine;

namespace peldador.tk2d
{
	/// <summary>
	/// Sizes of 2D Toolkit objects in world units (pixels times texel size times sprite scale).
	/// </summary>
	public static class Tk2dExtensions
	{
		public static Vector2 GetWorldDimensions(this tk2dSlicedSprite sprite)
		{
			Vector2 texelSize = sprite.GetCurrentSpriteDef().texelSize;
			return new Vector2(sprite.dimensions.x * texelSize.x * sprite.scale.x, sprite.dimensions.y * texelSize.y * sprite.scale.y);
		}

		/// <summary>
		/// The borders are fractions of the sprite's own size.
		/// </summary>
		public static void GetWorldBordersSizes(this tk2dSlicedSprite sprite, out float left, out float right, out float top, out float bottom)
		{
			Vector3 spriteSize = sprite.GetUntrimmedBounds().size;
			left = sprite.borderLeft * spriteSize.x;
			right = sprite.borderRight * spriteSize.x;
			top = sprite.borderTop * spriteSize.y;
			bottom = sprite.borderBottom * spriteSize.y;
		}

		public static void SetWorldDimensionWidth(this tk2dSlicedSprite sprite, float worldWidth)
		{
			float texelWidth = sprite.GetCurrentSpriteDef().texelSize.x;
			sprite.dimensions = new Vector2(worldWidth / texelWidth / sprite.scale.x, sprite.dimensions.y);
		}

		/// <summary>
		/// World box of the sliced sprite as sized by its dimensions, centred on its position.
		/// </summary>
		public static Bounds GetRealBounds(this tk2dSlicedSprite sprite)
		{
			return new Bounds(sprite.transform.position, sprite.GetWorldDimensions());
		}

		/// <summary>
		/// World size of the whole map.
		/// </summary>
		public static Vector3 GetSize(this tk2dTileMap tileMap)
		{
			Vector3 tileSize = tileMap.GetScaledTileSize();
			return new Vector3(tileMap.width * tileSize.x, tileMap.height * tileSize.y, tileSize.z);
		}

		/// <summary>
		/// World size of one tile.
		/// </summary>
		public static Vector3 GetScaledTileSize(this tk2dTileMap tileMap)
		{
			return Vector3.Scale(tileMap.tileSize, tileMap.transform.lossyScale);
		}

		/// <summary>
		/// Seconds the clip takes to play once.
		/// </summary>
		public static float GetTotalTime(this tk2dSpriteAnimationClip clip)
		{
			return clip.frames.Length / clip.fps;
		}
	}
}
