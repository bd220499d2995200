/*
 * Produces exactly one ChapterDemoUnlockMessage per unlock. It combines the serialized level
 * constraint with the title, message and sprite index fields inherited from
 * MessageWithImageAction.
 */
using System.Collections.Generic;
using UnityEngine;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;

namespace peldador.MedievalToyWars.Serializables.Actions
{
	public class ChapterDemoUnlockMessageAction : MessageWithImageAction
	{
		#region Attributes
		
		[SerializeField]
		[LevelConstraint]
		LevelIdentification _unlockedLevelConstraint = null;
		
		#endregion
		
		#region Overriden methods
		
		/// <summary>
		/// The message is built only from serialized fields, so every unlock that triggers this
		/// action yields the same content.
		/// </summary>
		protected override IEnumerable<BaseMessage> CreateMessage (LevelIdentification currentLevelIdentification)
		{
			yield return new ChapterDemoUnlockMessage(_unlockedLevelConstraint, _localizedSessionTitle, _localizedKeyTitle,
			                                          _localizedSessionMessage, _localizedKeyMessage,
			                                          _mapOnlyArtorkSpriteIndex);
		}
		
		#endregion
	}
}
