using System.Collections.Generic;

namespace peldador.TextureLoader
{
	/// <summary>
	/// Keeps texture assets in memory only while they are needed: each asset id is registered once
	/// with the manager that loads it, then loaded and unloaded by id.
	/// </summary>
	public static class TextureLoaderManager
	{
		private static readonly Dictionary<string, BaseTextureManager> sTextureManagers = new Dictionary<string, BaseTextureManager>();

		/// <summary>
		/// Registering an id again replaces its manager.
		/// </summary>
		public static void AddTextureManager(string assetId, BaseTextureManager textureManager)
		{
			sTextureManagers[assetId] = textureManager;
		}

		/// <summary>
		/// An id that was never registered throws KeyNotFoundException here and below.
		/// </summary>
		public static bool IsLoaded(string assetId)
		{
			return sTextureManagers[assetId].IsLoaded;
		}

		public static void Load(string assetId)
		{
			sTextureManagers[assetId].Load();
		}

		public static void Unload(string assetId)
		{
			sTextureManagers[assetId].Unload();
		}

		/// <summary>
		/// Null while the asset is not loaded.
		/// </summary>
		public static T GetTexture<T>(string assetId) where T : UnityEngine.Object
		{
			return (T)sTextureManagers[assetId].Texture;
		}
	}
}
