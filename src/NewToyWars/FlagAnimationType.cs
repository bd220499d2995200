namespace peldador.NewToyWars
{
    //Do not use abbreviations, 
    //Use only extensive words to avoid misinterpretations
    public enum FlagAnimationType
    {
        /// <summary>
        /// Kind of flag animation that is played.
        /// </summary>
        StarAppearance,
        StarUpgrade,
        Blocked,
        Available
    }
}
