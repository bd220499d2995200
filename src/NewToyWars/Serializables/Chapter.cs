/*
 * Builds and queries the level layout of one chapter asset. Each serialized group gives how many
 * levels it holds and an optional constraint index. Initialize turns these into a table of level
 * identifications keyed by group index. Initialize must run first: GetAllLevelsFromGroup,
 * TryGetNextLevel, GetAllLevels and GetLastAvailableLevel read that table, and every method that
 * builds identifications reads the Identification it sets. GetLastAvailableLevel walks all levels
 * in table order and checks each saved state through SaveManager.
 */
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using System.Collections.Generic;
using FullInspector;
using peldador.NewToyWars.Attributes;
using peldador.Utils;

namespace peldador.NewToyWars.Serializables
{
	public class Chapter : BaseScriptableObject
	{
		private string _mName;
		private Dictionary<int, LevelIdentification[]> _mLevels;
		private ChapterIdentification _mIdentification;


		[SerializeField]
		private string _friendlyName;

		[SerializeField]
		private Group[] _groups;

		//Atributos para uso interno

		[HideInInspector]
		public string FriendlyName
		{
			get
			{ return _friendlyName; }
		}

		[HideInInspector]
		public Group[] Groups
		{
			get
			{ return _groups; }
		}

		[HideInInspector]
		public ChapterIdentification Identification
		{
			get
			{ return _mIdentification; }
		}

		[HideInInspector]
		public int QuantityOfGroups
		{
			get
			{ return _groups.Length; }
		}

		public void Initialize()
		{
			// The asset's name must parse as an integer, or int.Parse throws a FormatException.
			// For example, an asset named "3" builds the chapter identification from 3.
			_mIdentification = new ChapterIdentification (int.Parse (name));
			// The table is recreated on each call, so calling Initialize again rebuilds it instead
			// of hitting duplicate keys in Add.
			_mLevels = new Dictionary<int, LevelIdentification[]> ();

			for (int iGroup = 0; iGroup < QuantityOfGroups; iGroup++)
			{
				List<LevelIdentification> levelsInGroup = new List<LevelIdentification> ();
				int quantityOfLevelsPerGroup = GetQuantityOfLevelsPerGroup (iGroup);

				for (int iLevel = 0; iLevel < quantityOfLevelsPerGroup; iLevel++)
				{
					// Level indices run from 0 to QuantityOfLevels - 1 within each group, so a
					// group with 3 levels yields indices 0, 1 and 2.
					LevelIdentification levelIdentification = new LevelIdentification (Identification.ChapterId, iGroup, iLevel);
					levelsInGroup.Add (levelIdentification);
				}

				_mLevels.Add (iGroup, levelsInGroup.ToArray ());
			}
		}

		private Group GetGroup (int groupIdentifier)
		{
			return _groups [groupIdentifier];
		}

		private int GetQuantityOfLevelsPerGroup (int groupIdentifier)
		{
			Group group = GetGroup (groupIdentifier);
			int quantityOfLevels = group.QuantityOfLevels;

			return quantityOfLevels;
		}

		public LevelIdentification GetGroupConstraint (int groupId)
		{
			Group group = GetGroup (groupId);
            
			// Returns null when the group has no constraint index. A groupId outside the groups
			// array throws on the array access.
			if (group.LevelIndexConstraint.HasValue)
			{
				return new LevelIdentification (Identification.ChapterId, groupId, group.LevelIndexConstraint.Value);
			}

			return null;
		}

		public LevelIdentification[] GetAllLevelsFromGroup (int groupIdentifier)
		{
			return _mLevels [groupIdentifier];
		}

		public IEnumerable<LevelIdentification> GetAllConstraints ()
		{
			for (int iGroup = 0; iGroup < QuantityOfGroups; iGroup++)
			{
				Group group = Groups [iGroup];

				if (group.LevelIndexConstraint.HasValue)
				{
					yield return new LevelIdentification (Identification.ChapterId, iGroup, group.LevelIndexConstraint.Value);
				}
			}
		}

		public LevelIdentification GetLastAvailableLevel (bool includingAccomplished)
		{
			// This starts as null, so null comes back when the first level is already locked, or
			// when includingAccomplished is false and no Available level comes before the first
			// locked one.
			LevelIdentification lastAvailabeLevelIdentification = default(LevelIdentification);

			foreach (LevelIdentification levelIdentification in GetAllLevels	())
			{
				LevelStateContainer levelStateContainer = SaveManager.GetLevelState (levelIdentification);

				// Stops at the first level whose state compares at or below Locked, so levels
				// after it are never considered, whatever their saved state.
				if (levelStateContainer.LevelState <= LevelStates.Locked)
					break;

				// With includingAccomplished true, any level before the first locked one counts;
				// otherwise only Available ones do.
				if (includingAccomplished || levelStateContainer.LevelState == LevelStates.Available)
					lastAvailabeLevelIdentification = levelIdentification;
			}

			return lastAvailabeLevelIdentification;
		}

		public LevelIdentification TryGetNextLevel (LevelIdentification levelIdentification)
		{
			LevelIdentification[] levelIdentifications = GetAllLevelsFromGroup (levelIdentification.GroupId);

			// With 3 levels in group 0, level 1 gives level 2 of the same group. Level 2 is last,
			// so the result is the first level of group 1, or null if group 0 is the last group.
			int lastLevelIndex = levelIdentifications.IndexOf (levelIdentification);

			if (lastLevelIndex < (levelIdentifications.Length - 1))
			{
				return levelIdentifications [lastLevelIndex + 1];
			} else
			{
				int nextGroupIndex = levelIdentification.GroupId + 1;

				if (nextGroupIndex <= (QuantityOfGroups - 1))
				{
					levelIdentifications = GetAllLevelsFromGroup (nextGroupIndex);

					return levelIdentifications.FirstOrDefault ();
				}
			}

			return null;
		}

		public IEnumerable<LevelIdentification> GetAllLevels ()
		{
			// Flattens the table group by group in the dictionary's enumeration order.
			foreach (LevelIdentification[] levelIdentification in _mLevels.Values)
			{
				foreach (LevelIdentification identification in levelIdentification)
				{
					yield return identification;
				}
			}
		}
	}
}
