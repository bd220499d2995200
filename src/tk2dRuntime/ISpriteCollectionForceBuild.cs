namespace tk2dRuntime {
    /// <summary>
    /// Lets tk2d rebuild objects that use a given sprite collection.
    /// </summary>
    public interface ISpriteCollectionForceBuild {
        /// <summary>
        /// Returns true if the sprite collection is used by this object.
        /// </summary>
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        /// <summary>
        /// Unconditionally creates meshes, collider data and other data associated with this object.
        /// </summary>
        void ForceBuild();
    }
}
