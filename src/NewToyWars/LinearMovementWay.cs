namespace peldador.NewToyWars
{
	/// <summary>
	/// Represents the checking point where will be considered the arrival
	/// of the animated element (MaximumLimitTransform or MinimumLimitTransform).
	/// </summary>
    public enum LinearMovementWay
    {
        /// <summary>
        /// Chooses which limit transform ends the movement.
        /// </summary>
        ToMaximum, //Uses LinearMovement.MaximumLimitTransform
        ToMinimum //Uses LinearMovement.MinimumLimitTransform
    }
}
