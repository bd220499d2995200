namespace peldador.TextureLoader
{
	/// <summary>
	/// Loads and frees one streamed texture asset.
	/// </summary>
	public abstract class BaseTextureManager
	{
		public abstract bool IsLoaded { get; }

		/// <summary>
		/// The loaded asset, or null while it is not loaded.
		/// </summary>
		public abstract UnityEngine.Object Texture { get; }

		public abstract void Load();

		public abstract void Unload();
	}
}
