/*
 * Identifies a group within a chapter and gives it equality, a hash and a text form built from its
 * chapter and group ids.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Identification
{
	/// <summary>
	/// Group of levels of a chapter.
	/// </summary>
	[Serializable]
	public class GroupIdentification : ChapterIdentification
	{
		[HideInInspector]
		public int GroupId
		{
			get
			{
				return this._groupId;
			}
		}

		[SerializeField]
		private int _groupId;

		/// <summary>
		/// Parameterless form for serialization; the group id stays 0 until deserialized.
		/// </summary>
		public GroupIdentification()
		{

		}

		public GroupIdentification(int chapterId, int groupId) : base(chapterId)
		{
			this._groupId = groupId;
		}

		/// <summary>
		/// The chapter's value followed by 100 + GroupId: chapter 5, group 2 gives 105102.
		/// </summary>
		protected override int GetComparableValue()
		{
			return int.Parse(base.GetComparableValue().ToString() + (100 + GroupId).ToString());
		}

		public override bool Equals(System.Object obj)
		{
			return obj is GroupIdentification && base.Equals(obj) && ((GroupIdentification)obj).GroupId == this.GroupId;
		}

		public override int GetHashCode()
		{
			// Built from the same ids that Equals compares, so equal groups hash alike.
			return GetComparableValue();
		}

		public override string ToString()
		{
			// Chapter 5, group 2 gives "5-2".
			return string.Format("{0}-{1}", ChapterId, GroupId);
		}
	}
}
