namespace peldador.Utils
{
	/// <summary>
	/// Represents anchor position relative to some field of dimensions using horizontal anchors.
	/// 
	/// It's free not based on the center, left based on left side and right based on right side.
	/// </summary>
    public enum ExternalXAnchor
    {
        /// <summary>
        /// Free = 0 is the default and means no side anchor.
        /// </summary>
        Free,
        Left,
        Right
    }
}
