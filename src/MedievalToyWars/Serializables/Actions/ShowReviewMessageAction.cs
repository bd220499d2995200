/*
 * Unlock-level action that yields a review prompt for the current level. It yields nothing when
 * saved flags say never to offer a review, or when a review was already offered in this level.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class ShowReviewMessageAction : BaseAddMessageWhenUnlockLevelAction
    {
        /// <summary>
        /// Passed on to the message. It defaults to true when the inspector does not set it.
        /// </summary>
        [SerializeField] private bool _showNeverButton = true;
        
        protected override IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification)
        {
            if (SaveManagerAdditions.ShouldNeverOfferReview() ||
                SaveManagerAdditions.OfferedReviewInLevel(currentLevelIdentification))
            {
                // Yielding nothing means no review message is added for this level.
                yield break;
            }
            
            ShowReviewMessage showReviewMessage = new ShowReviewMessage(currentLevelIdentification, _showNeverButton);
            yield return showReviewMessage;
        }
    }
}
