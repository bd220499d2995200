/*
 * Identifies a chapter by an integer id that Unity serializes through a private field, with
 * equality, hashing and ordering derived from that id. FromStringValue parses an id from text.
 */
using System;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Identification
{
	/// <summary>
	/// Capítulo instanciado e existente no mapa
	/// </summary>
	[Serializable]
	public class ChapterIdentification : IComparable<ChapterIdentification>
	{
		[HideInInspector]
		public int ChapterId
		{
			get
			{
				return this._chapterId;
			}
			private set
			{
				this._chapterId = value;
			}
		}

		[SerializeField]
		private int _chapterId;

		/// <summary>
		/// Leaves ChapterId at 0.
		/// </summary>
		public ChapterIdentification()
		{

		}

		public ChapterIdentification(int chapterId)
		{
			ChapterId = chapterId;
		}

		/// <summary>
		/// Equals 100 plus ChapterId, for example 103 for chapter 3; the string round trip does not
		/// change the number. A subclass may override it, which changes hashing and ordering but
		/// not Equals.
		/// </summary>
		protected virtual int GetComparableValue()
		{
			return int.Parse((100 + ChapterId).ToString());
		}

		/// <summary>
		/// Matches any ChapterIdentification, subclasses included, that has the same ChapterId.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			if (obj is ChapterIdentification)
			{
				ChapterIdentification other = (ChapterIdentification)obj;

				if(other.ChapterId.Equals(this.ChapterId))
				{
					return true;
				}
			}

			return false;
		}

		public override int GetHashCode()
		{
			return GetComparableValue();
		}

		/// <summary>
		/// The sign of the difference orders chapters: chapter 5 against chapter 3 gives 105 - 103
		/// = 2, so 5 sorts after 3.
		/// </summary>
		public int CompareTo(ChapterIdentification other)
		{
			return GetComparableValue() - other.GetComparableValue();
		}

		public override string ToString()
		{
			return ChapterId.ToString();
		}

		/// <summary>
		/// int.Parse throws FormatException for text that is not an integer.
		/// </summary>
		public static ChapterIdentification FromStringValue(string stringChapterIdentification)
		{
			int chapterIdentificationValue = int.Parse(stringChapterIdentification);
			ChapterIdentification chapterIdentification = new ChapterIdentification(chapterIdentificationValue);
			return chapterIdentification;
		}

		public static bool operator >(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			return identification1.CompareTo(identification2) > 0;
		}

		public static bool operator <(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			return identification1.CompareTo(identification2) < 0;
		}

		/// <summary>
		/// Two nulls are equal. A null left side with a non-null right side is unequal, and a
		/// non-null left side defers to Equals.
		/// </summary>
		public static bool operator ==(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			if (identification1 is ChapterIdentification)
			{
				return identification1.Equals(identification2);
			}
			else if ((System.Object)identification1 == null && (System.Object)identification2 == null)
			{
				return true;
			}
			return false;
		}

		public static bool operator !=(ChapterIdentification identification1, ChapterIdentification identification2)
		{
			if (identification1 is ChapterIdentification)
			{
				return !identification1.Equals(identification2);
			}
			else if ((System.Object)identification1 == null && (System.Object)identification2 == null)
			{
				return false;
			}
			return true;
		}
	}
}
