/*
 * Always yields a single CongratulateEndGameMessage for the current level with its flag set to
 * true, skipping the animation and group checks that AdvertiseChapterEndGameAction applies.
 */
using System.Collections.Generic;

using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
	public class CongratulateEndGameAction : BaseAddMessageWhenUnlockLevelAction
	{
		#region Overriden methods
		
		protected override IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification)
		{
			yield return new CongratulateEndGameMessage(currentLevelIdentification, true);
		}

		#endregion
	}
}
