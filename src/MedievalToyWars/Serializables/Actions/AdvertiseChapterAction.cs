/*
 * Adds a chapter advertisement to the messages produced when a level unlocks, but only while
 * SaveManager reports that the chapter group named by _constraint is not free.
 */
using System.Collections.Generic;

using UnityEngine;

using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
	public class AdvertiseChapterAction : BaseAddMessageWhenUnlockLevelAction
	{
		#region Attributes

		[LevelConstraint]
		[SerializeField]
		LevelIdentification _constraint = null;
		
		/// <summary>
		/// Passed through as the second AdvertiseChapterMessage argument; the third argument is
		/// always false here.
		/// </summary>
		[SerializeField]
		bool _isAfterFreeText = false;

		#endregion
		
		#region Overriden methods

		/// <summary>
		/// As an iterator, this runs the free check only when the sequence is enumerated, and it
		/// yields either one message or none.
		/// </summary>
		protected override IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification)
		{
			bool isGroupConstraintFree = SaveManager.IsGroupConstraintFree(_constraint);
			if(!isGroupConstraintFree)
			{
				yield return new AdvertiseChapterMessage(_constraint, _isAfterFreeText, false);
			}
		}

		#endregion
	}
}
