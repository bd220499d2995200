using System;
using System.Collections.Generic;

namespace peldador.MedievalToyWars.Levels
{
	/// <summary>
	/// The textures the aiming line of one ammunition type cycles through.
	/// </summary>
	public class TrajectoryAnimationConfiguration
	{
		private Type _mAmmunitionType;

		private int _mNumberOfFrames;

		/// <summary>
		/// What the three numbers after the frame count stand for is not shown anywhere, and nothing
		/// reads them, so they are not kept.
		/// </summary>
		public TrajectoryAnimationConfiguration(Type ammunitionType, int numberOfFrames, int animationParameter1, int animationParameter2, float animationParameter3)
		{
			_mAmmunitionType = ammunitionType;
			_mNumberOfFrames = numberOfFrames;
		}

		/// <summary>
		/// One asset id per frame, in frame order, unique across ammunition types: the type name and
		/// the frame number in two digits, e.g. "RockAmmunition00" to "RockAmmunition04".
		/// </summary>
		public IEnumerable<string> GetTexturesNames()
		{
			for (int i = 0; i < _mNumberOfFrames; i++)
			{
				yield return _mAmmunitionType.Name + i.ToString("D2");
			}
		}
	}
}
