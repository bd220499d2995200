/*
 * On level unlock, always emits a CongratulateEndGameMessage for the current level. It then adds a
 * chapter advertisement only when the chapter group is not free and none of its map elements has
 * an animation pending.
 */
using System.Collections.Generic;

using UnityEngine;

using peldador.Utils;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
	public class AdvertiseChapterEndGameAction : BaseAddMessageWhenUnlockLevelAction
	{
		#region Attributes

		[LevelConstraint]
		[SerializeField]
		LevelIdentification _constraint = null;

		#endregion
		
		#region Overriden methods

		protected override IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification)
		{
			bool hasAnimationPending = false;
			
			// Collects the map elements tied to _constraint; the loop below stops at the first one
			// that has an animation pending.
			MapElementIdentification[] mapElements
				= MapElementsDatabase
					.Instance
					.Entries
					.GetMapElementsAssociatedWithConstraint(_constraint)
					.ToArray();
			
			foreach(MapElementIdentification mapElement in mapElements)
			{
				if(MapElementAnimationSetter.Instance.HasAnyAnimationPending(mapElement))
				{
					hasAnimationPending = true;
					break;
				}
			}
			
			// A pending animation counts as free, and the || skips the SaveManager check in that
			// case. With no pending animation and a group that is not free, the value is false, so
			// the congratulation receives false and the advertisement follows.
			bool isGroupConstraintFree = hasAnimationPending || SaveManager.IsGroupConstraintFree(_constraint);
			yield return new CongratulateEndGameMessage(currentLevelIdentification, isGroupConstraintFree);
			if(!isGroupConstraintFree)
			{
				yield return new AdvertiseChapterMessage(_constraint,false,true);
			}
		}

		#endregion
	}
}
