namespace peldador.MedievalToyWars.Levels
{
	/// <summary>
	/// How the aiming line looks for one ammunition type: its width where it leaves the cannon and,
	/// optionally, the textures it cycles through.
	/// </summary>
	public class TrajectoryConfiguration
	{
		private float _mStartingWidth;

		private TrajectoryAnimationConfiguration _mAnimationConfiguration;

		public TrajectoryConfiguration(float startingWidth, TrajectoryAnimationConfiguration animationConfiguration)
		{
			_mStartingWidth = startingWidth;
			_mAnimationConfiguration = animationConfiguration;
		}

		public float StartingWidth
		{
			get { return _mStartingWidth; }
		}

		/// <summary>
		/// False when the configuration was made with no animation.
		/// </summary>
		public bool HasAnimation
		{
			get { return _mAnimationConfiguration != null; }
		}

		public TrajectoryAnimationConfiguration AnimationConfiguration
		{
			get { return _mAnimationConfiguration; }
		}
	}
}
