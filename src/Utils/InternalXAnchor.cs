namespace peldador.Utils
{
	/// <summary>
	/// Represents anchor position relative to some field of definition by its horizontal size.
	/// 
	/// For example, center means the center of the duck and is equivalent to require an anchor free with Vector2 (0.5f, child);
	/// right means anchored at right equivalent to Vector2 (1, child) and left means anchored at left equivalente to Vector2 (0, child).
	/// 
	/// It considers as Vector2.X = 1 the anchor right and Vector2.X = 0 the anchor at left.
	/// </summary>
    public enum InternalXAnchor
    {
        /// <summary>
        /// The integers follow declaration order (Right = 0, Left = 2), not the anchor fractions
        /// above, so do not cast them to get a fraction.
        /// </summary>
        Right,
        Center,
        Left
    }
}
