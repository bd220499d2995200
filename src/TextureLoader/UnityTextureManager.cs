/*
 * Keeps at most one Texture2D from Resources: Load sets the field that IsLoaded and Texture read,
 * and Unload frees the asset and clears the field.
 */
using UnityEngine;

namespace peldador.TextureLoader
{
	/// <summary>
	/// A plain texture read from Resources.
	/// </summary>
	public class UnityTextureManager : BaseTextureManager
	{
		private readonly string mResourcePath;

		private Texture2D mTexture;

		public UnityTextureManager(string resourcePath)
		{
			mResourcePath = resourcePath;
		}

		public override bool IsLoaded
		{
			get { return mTexture != null; }
		}

		public override Object Texture
		{
			get { return mTexture; }
		}

		public override void Load()
		{
			mTexture = Resources.Load<Texture2D>(mResourcePath);
		}

		public override void Unload()
		{
			// A second Unload finds null and does nothing.
			if (mTexture != null)
			{
				Resources.UnloadAsset(mTexture);
				mTexture = null;
			}
		}
	}
}
