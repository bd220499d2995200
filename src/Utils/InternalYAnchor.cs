namespace peldador.Utils
{
	/// <summary>
	/// Represents anchor position relative to some field of definition by its vertical size.
	/// 
	/// For example, center means the center of the duck and is equivalent to require an anchor free with Vector2 (child, 0.5f);
	/// right means anchored at top equivalent to Vector2 (child, 1) and left means anchored at bottom equivalente to Vector2 (child, 0).
	/// 
	/// It considers as Vector2.Y = 1 the anchor top and Vector2.Y = 0 the anchor at bottom.
	/// </summary>
    public enum InternalYAnchor
    {
        /// <summary>
        /// The integers follow declaration order (Top = 0, Bottom = 2), not the anchor fractions
        /// above, so do not cast them to get a fraction.
        /// </summary>
        Top,
        Middle,
        Bottom
    }
}
