/*
 * Extends OpenGroupAction so that a successful run also queues a ShowInterstitialMessage. It does
 * not add one when one is already queued.
 */
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class OpenGroupAndShowInterstitialAction : OpenGroupAction
    {
        protected override bool TryRun(LevelIdentification currentLevelIdentification)
        {
            bool result = base.TryRun(currentLevelIdentification);
            if (result)
            {
                ShowInterstitialMessage message = new ShowInterstitialMessage();
                // Skipping the add when any ShowInterstitialMessage is already queued stops
                // several group openings from stacking interstitials.
                if (!MapMessageCentral.Instance.ContainsAny(queuedMessage => queuedMessage is ShowInterstitialMessage))
                {
                    MapMessageCentral.Instance.Add(message);
                }
            }
            // The base result is returned unchanged, so queuing the message never affects whether
            // the run counts as successful.
            return result;
        }
    }
}
