namespace peldador.NewToyWars
{
	/// <summary>
	/// A list of animations provided by the level flag animator.
	/// The names ending with "Appearance" means that the animation
	/// is the first one to be called when the flag is accomplished with star(s).
	/// On the other hand, the rest of them with names ending with "Upgrade" indicate
	/// that the flag has been already appeared and only upgrades its drawing.
	/// It's important to notice that upgrading animations are ALWAYS the second ones to run
	/// (Because there is never a case where a flag has more than 1 star and all have skipped 
	/// the StarAnimations).
	/// </summary>
	public enum FlagAnimations
	{
		/// <summary>
		/// The Upgrade members exist only for 2 and 3 stars, since a single star is always an
		/// appearance.
		/// </summary>
		AvailableFlagAppearance,
		BlockedFlagAppearance,
		Star1FlagAppearance,
		Star2FlagAppearance,
		Star3FlagAppearance,
		Star2FlagUpgrade,
		Star3FlagUpgrade
	}
}
