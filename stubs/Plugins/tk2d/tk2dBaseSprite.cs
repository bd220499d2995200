// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite that shows one sprite of a collection; it keeps
// what is set on it and draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	private tk2dSpriteCollectionData mCollection;
	[SerializeField] private int _spriteId;
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;
	private tk2dSpriteDefinition mDefinition;
	private string mSpriteName;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			_spriteId = value;
			mSpriteName = null;
		}
	}

	public tk2dSpriteCollectionData Collection
	{
		get { return mCollection; }
	}

	/// <summary>
	/// The definition of the sprite shown: named as it was set, or after its id.
	/// </summary>
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (mDefinition == null)
			{
				mDefinition = new tk2dSpriteDefinition();
			}
			mDefinition.name = mSpriteName ?? _spriteId.ToString();
			return mDefinition;
		}
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		return CurrentSprite;
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	/// <summary>
	/// The collection holds no sprite table here, so the sprite keeps its id and takes the name.
	/// </summary>
	public void SetSprite(string spriteName)
	{
		mSpriteName = spriteName;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		if (newCollection != null)
		{
			mCollection = newCollection;
		}
		SetSprite(newSpriteId);
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		if (newCollection != null)
		{
			mCollection = newCollection;
		}
		SetSprite(spriteName);
	}

	/// <summary>
	/// Local bounds of the whole (untrimmed) sprite, with the sprite scale applied.
	/// </summary>
	public Bounds GetUntrimmedBounds()
	{
		Bounds bounds = CurrentSprite.GetUntrimmedBounds();
		return new Bounds(Vector3.Scale(bounds.center, _scale), Vector3.Scale(bounds.size, _scale));
	}
}
