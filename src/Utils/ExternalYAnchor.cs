namespace peldador.Utils
{
    /// <summary>
    /// Represents anchor position relative to some field of dimensions using vertical anchors.
    /// 
	/// It's free not based on the center, bottom based on bottom side and top based on top side.
    /// </summary>
    public enum ExternalYAnchor
    {
        /// <summary>
        /// Free = 0 is the default and means no side anchor.
        /// </summary>
        Free,
        Bottom,
        Top
    }
}
