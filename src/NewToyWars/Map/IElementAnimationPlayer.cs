/*
 * Plays animations for one map element known by a comparable identification: prepare with a first
 * animation, then play each animation with a hang-up handler and the count of remaining actions,
 * and query each animation's play time.
 */
using System;

namespace peldador.NewToyWars.Map
{
	public interface IElementAnimationPlayer<TAnimationType, TIdentification>
		where TIdentification : IComparable<TIdentification>
	{
        TIdentification Identification { get; }

        void PrepareForPlayingMapElementAnimation (TAnimationType firstAnimation);		
		bool PlayMapElementAnimation (TAnimationType animation, Action dropHangUpHandler, int remainingNumberOfActions);
		float GetMapElementPlayTime (TAnimationType animation);
	}
}
