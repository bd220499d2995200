/*
 * Debug helpers that kill characters by spawning a small explosion at each matching object found
 * in the scene: every ally, every enemy, or every gnome.
 */
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	public static class Cheats
	{
		#region Initialization
		public static void KillAllAllies()
		{
			// FindObjectsOfType returns only active objects, so inactive characters are left
			// untouched.
			Character[] characters = GameObject.FindObjectsOfType<Character>();
			foreach (Character character in characters)
			{
				if (character.Faction.GetFaction() == Factions.Ally)
				{
					ExplosionManager.Make(character.transform.position, 0.01f);
				}
			}
		}

		public static void KillAllEnemies()
		{
			Character[] characters = GameObject.FindObjectsOfType<Character>();
			foreach (Character character in characters)
			{
				if (character.Faction.GetFaction() == Factions.Enemy)
				{
					ExplosionManager.Make(character.transform.position, 0.01f);
				}
			}
		}
		
		public static void KillAllGnomes()
		{
			// Gnomes are not filtered by faction; every one found is hit.
			Gnome[] gnomes = GameObject.FindObjectsOfType<Gnome>();
			foreach (Gnome gnome in gnomes)
			{
				ExplosionManager.Make(gnome.transform.position, 0.01f);
			}
		}
		#endregion
	}
}
