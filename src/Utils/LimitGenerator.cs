using System.Collections.Generic;

namespace peldador.Utils
{
	/// <summary>
	/// Sorts numbers into the ranges added to it, for example 0-20, 21-40 and 41+. A value
	/// belongs to the first range added that contains it, bounds included.
	/// </summary>
	public class LimitGenerator
	{
		public class Limit
		{
			public int InitialContainingValue { get; private set; }

			/// <summary>
			/// The last value of the range, or null for a final range with no upper bound.
			/// </summary>
			public int? FinalContainingValue { get; private set; }

			public Limit(int initialContainingValue, int? finalContainingValue)
			{
				InitialContainingValue = initialContainingValue;
				FinalContainingValue = finalContainingValue;
			}
		}

		private List<Limit> mLimits = new List<Limit>();

		public void AddLimit(int from, int to)
		{
			mLimits.Add(new Limit(from, to));
		}

		/// <summary>
		/// Adds a range with no upper bound: every value from <paramref name="from"/> up.
		/// </summary>
		public void AddFinalLimit(int from)
		{
			mLimits.Add(new Limit(from, null));
		}

		/// <summary>
		/// The range containing <paramref name="value"/>, or null when none does.
		/// </summary>
		public Limit GetLimit(int value)
		{
			foreach (Limit limit in mLimits)
			{
				if (value >= limit.InitialContainingValue && (!limit.FinalContainingValue.HasValue || value <= limit.FinalContainingValue.Value))
				{
					return limit;
				}
			}

			return null;
		}
	}
}
