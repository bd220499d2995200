/*
 * Consumable that replaces the aim listener's trajectory delimiter with a complete one and plays a
 * target sound.
 */
using peldador.MedievalToyWars.Levels;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Consumables
{
    public class CompleteProjectileTrajectoryGood : BaseConsumableGood
    {
        protected override void InternalDoEffect()
        {
            // Expects an AimListener in the loaded scene; the first one found is changed.
            AimListener aimListener = Object.FindObjectOfType<AimListener>();
            aimListener.TrajectoryDelimiter = new CompleteTrajectoryDelimiter();
            SoundController.PlayTargetSound();
        }
    }
}
