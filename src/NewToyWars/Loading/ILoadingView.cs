/*
 * Loading view contract exposing its GameObject and a Close call.
 */
using UnityEngine;
using peldador.Utils.StateMachine;

namespace peldador.NewToyWars.Loading
{
	public interface ILoadingView
	{
		void Close ();

		GameObject GameObject{ get; }
	}
}
