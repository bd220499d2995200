namespace peldador.NewToyWars
{
    /// <summary>
    /// Defines all possible states for a character, not at all related to Finite State Machine.
    /// </summary>
    public enum CharacterState
    {
        /// <summary>
        /// Alive = 0, so an unset character counts as alive.
        /// </summary>
        Alive,
        Dead
    }
}
