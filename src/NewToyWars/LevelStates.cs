namespace peldador.NewToyWars
{
	/// <summary>
	/// Represents the level's states in a little more abstract way.
	/// </summary>
	public enum LevelStates
	{
		/// <summary>
		/// States are ordered from least to most reachable.
		/// </summary>
		Invisible, //Level is not able to accept a touch to choose it.
		Blocked, //Level needs completion of the previous one to be accepted.
		Available, //Level needs to be played.
		Accomplished, //Level is already played at least ones.
		Unknown = Invisible,
		Locked = Blocked,
		Unlocked = Available
	}
}
