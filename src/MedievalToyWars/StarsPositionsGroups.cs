/*
 * Star position groups for a win with one, two or three stars.
 */
namespace peldador.MedievalToyWars
{
	public enum StarsPositionsGroups
	{ 
		_1StarWin, 
		_2StarsWin,
		_3StarsWin
	}
}
