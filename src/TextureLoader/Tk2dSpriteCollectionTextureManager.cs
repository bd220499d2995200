using UnityEngine;

namespace peldador.TextureLoader
{
	/// <summary>
	/// A 2D Toolkit sprite collection read from Resources under its asset id.
	/// </summary>
	public class Tk2dSpriteCollectionTextureManager : BaseTextureManager
	{
		private readonly string mAssetId;

		private tk2dSpriteCollectionData mSpriteCollection;

		public Tk2dSpriteCollectionTextureManager(string assetId)
		{
			mAssetId = assetId;
		}

		public override bool IsLoaded
		{
			get { return mSpriteCollection != null; }
		}

		public override Object Texture
		{
			get { return mSpriteCollection; }
		}

		public override void Load()
		{
			mSpriteCollection = Resources.Load<tk2dSpriteCollectionData>(mAssetId);
		}

		/// <summary>
		/// The collection's textures are freed once nothing refers to the collection any more.
		/// </summary>
		public override void Unload()
		{
			if (mSpriteCollection != null)
			{
				mSpriteCollection = null;
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
