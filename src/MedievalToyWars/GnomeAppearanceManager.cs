/*
 * Decides whether a gnome may appear, by a random roll that is gated by a cooldown saved through
 * SaveManagerAdditions. The static constructor loads the last appearance time, stored as ticks,
 * and the cooldown length. CanAppear checks the cooldown, rolls, and on success records the time,
 * sets the appearance cooldown and flags the current playthrough. SetOnKillCooldown swaps in the
 * kill cooldown length, and Reset clears only the per-playthrough flag.
 */
using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars
{
    public static class GnomeAppearanceManager
    {
        private static bool sSpawnedGnomeInThisPlayThrough;
        private static DateTime? sLastTimeAppeared;
        private static long sCooldownInSeconds;

        static GnomeAppearanceManager()
        {
            long savedLastTimeShown = SaveManagerAdditions.GetGnomeLastTimeShown();

            // Zero saved ticks means no appearance was recorded, so sLastTimeAppeared stays null
            // and IsInCooldown returns false.
            if (savedLastTimeShown != 0)
            {
                sLastTimeAppeared = new DateTime(savedLastTimeShown);
            }

            sCooldownInSeconds = SaveManagerAdditions.GetGnomeCooldownTimeInSeconds();
        }

        public static bool SpawnedGnomeInThisPlayThrough()
        {
            return sSpawnedGnomeInThisPlayThrough;
        }

        public static bool IsInCooldown()
        {
            if (!sLastTimeAppeared.HasValue)
            {
                return false;
            }
            
            // The cooldown counts from the last appearance. For example, an appearance 100 seconds
            // ago with a 300 second cooldown gives 100 < 300, so the gnome is still in cooldown.
            return ((DateTime.Now - sLastTimeAppeared.Value).TotalSeconds) < sCooldownInSeconds;
        }

        private static void UpdateGnomeCooldownTime(long cooldownInSeconds)
        {
            sCooldownInSeconds = cooldownInSeconds;
            SaveManagerAdditions.SetGnomeCooldownTimeInSeconds(cooldownInSeconds);
        }

        private static void UpdateGnomeLastTimeShown()
        {
            sLastTimeAppeared = DateTime.Now;
            SaveManagerAdditions.SetGnomeLastTimeShown(sLastTimeAppeared.Value.Ticks);
        }

        /// <summary>
        /// Only the length changes; the timer still runs from the last appearance, not from the
        /// kill.
        /// </summary>
        public static void SetOnKillCooldown()
        {
            UpdateGnomeCooldownTime(GameConstants.GNOME_COOLDOWN_IN_SECONDS_ON_KILL);
        }

        public static bool CanAppear()
        {
            if (!IsInCooldown())
            {
                float randomValue = UnityEngine.Random.Range(0f, 1f);
                float appearanceProbability = GameConstants.GNOME_MAXIMUM_CHANCE_TO_APPEAR;

                // The roll lies between 0 and 1, so the chance of appearing is roughly the
                // constant, for example 0.25 for about one try in four.
                if (randomValue <= appearanceProbability)
                {
                    UpdateGnomeLastTimeShown();
                    UpdateGnomeCooldownTime(GameConstants.GNOME_COOLDOWN_IN_SECONDS_ON_APPEARANCE);
                    sSpawnedGnomeInThisPlayThrough = true;
                    return true;
                }
            }
            return false;
        }

        public static void Reset()
        {
            sSpawnedGnomeInThisPlayThrough = false;
        }
    }
}
