namespace peldador.NewToyWars
{
    /// <summary>
    /// Represents the type of a certain barrier,
    /// whether it has been implemented as a tiny
    /// or a medium one.
    /// </summary>
    public enum BarrierType
    {
        /// <summary>
        /// Barrier sizes, matching PopupSizes Tiny and Medium.
        /// </summary>
        Tiny, 
        Medium
    }
}
