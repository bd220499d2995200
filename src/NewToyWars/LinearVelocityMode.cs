namespace peldador.NewToyWars
{
	/// <summary>
	/// Defines which value will be used to calculate the velocity in a linear movement of an animated object.
	/// </summary>
	public enum LinearVelocityMode
	{
        /// <summary>
        /// Sets whether speed is a distance per second or a fixed duration for the whole path.
        /// </summary>
        PixelPerSecond, //Considers the number of pixels to walk inside the scene independently time elapsed
        Time, //Considers the played time independently of the distance traveled
        VelocityPerUnitPerSecond = PixelPerSecond
	}
}
