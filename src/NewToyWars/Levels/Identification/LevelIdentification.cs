using System;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Identification
{
	/// <summary>
	/// Level of a group of a chapter; its ToString form ("chapter-group-level") is part of the
	/// save keys.
	/// </summary>
	[Serializable]
	public class LevelIdentification : GroupIdentification, IComparable<LevelIdentification>
	{
		[HideInInspector]
		public int LevelId
		{
			get
			{
				return this._levelId;
			}
		}

		[SerializeField]
		private int _levelId;

		public LevelIdentification()
		{

		}

		public LevelIdentification(int chapterId, int groupId, int levelId) : base(chapterId, groupId)
		{
			this._levelId = levelId;
		}

		/// <summary>
		/// The group's value followed by 100 + LevelId: level (5, 2, 3) gives 105102103, so the
		/// order is chapter, then group, then level.
		/// </summary>
		protected override int GetComparableValue()
		{
			return int.Parse(base.GetComparableValue().ToString() + (100 + LevelId).ToString());
		}

		public override bool Equals(System.Object obj)
		{
			return obj is LevelIdentification && base.Equals(obj) && ((LevelIdentification)obj).LevelId == this.LevelId;
		}

		public override int GetHashCode()
		{
			return GetComparableValue();
		}

		public int CompareTo(LevelIdentification other)
		{
			return GetComparableValue() - other.GetComparableValue();
		}

		public override string ToString()
		{
			return string.Format("{0}-{1}-{2}", ChapterId, GroupId, LevelId);
		}

		/// <summary>
		/// Name part used by the analytics events: level (1, 2, 3) gives "1_2_3".
		/// </summary>
		public string ToUnderscoreString()
		{
			return string.Format("{0}_{1}_{2}", ChapterId, GroupId, LevelId);
		}

		/// <summary>
		/// Inverse of ToString; int.Parse throws on text that is not in that form.
		/// </summary>
		public static new LevelIdentification FromStringValue(string stringLevelIdentification)
		{
			string[] parts = stringLevelIdentification.Split('-');
			return new LevelIdentification(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
		}
	}
}
