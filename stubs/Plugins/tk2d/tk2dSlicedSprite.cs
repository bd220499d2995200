// Stand-in for 2D Toolkit's tk2dSlicedSprite: a nine-sliced sprite sized in pixels, its borders
// given as fractions of the sprite.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 _dimensions = new Vector2(50F, 50F);
	public float borderLeft = 0.2F;
	public float borderRight = 0.2F;
	public float borderTop = 0.2F;
	public float borderBottom = 0.2F;

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}
}
