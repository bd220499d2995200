/*
 * Consumable that raises the shield of every active Shielded object in the scene and plays the
 * shield sound, even when none are found.
 */
using peldador.MedievalToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Consumables
{
    public class SoldierShieldGood : BaseConsumableGood
    {
        protected override void InternalDoEffect()
        {
            foreach (var shielded in Object.FindObjectsOfType<Shielded>())
            {
                shielded.UseShield();
            }

            SoundController.PlayShieldUpSound();
        }
    }
}
