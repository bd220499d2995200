// Stand-in for 2D Toolkit's tk2dSpriteDefinition: the description of one sprite of a collection.
using UnityEngine;

public class tk2dSpriteDefinition
{
	/// <summary>
	/// World units per texel: a 640 pixels tall screen shown by an orthographic camera of size 1
	/// (2 units tall) gives 2 / 640.
	/// </summary>
	internal const float DEFAULT_TEXEL_SIZE = 2F / 640F;

	public string name;
	public Vector2 texelSize = new Vector2(DEFAULT_TEXEL_SIZE, DEFAULT_TEXEL_SIZE);
	internal Bounds untrimmedBounds;

	public Bounds GetUntrimmedBounds()
	{
		return untrimmedBounds;
	}
}
