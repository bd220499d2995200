/*
 * Formats a LimitGenerator range for analytics. A bounded range becomes e.g. "21-40", and one with
 * no final value becomes its start followed by "+", e.g. "101+".
 */
using peldador.Utils;
namespace peldador.MedievalToyWars.Analytics
{
	public static class LimitGeneratorExtensions
	{
		#region Constants
		private const string LIMIT_SEPARATOR = "-";
		private const string INFINITE_LIMIT_FINAL = "+";
		#endregion
		
		#region ExtensionMethods
		public static string ToDefaultString(this LimitGenerator.Limit limit)
		{
			if (limit.FinalContainingValue.HasValue)
			{
				return limit.InitialContainingValue + LIMIT_SEPARATOR + limit.FinalContainingValue;	
			}
			
			return limit.InitialContainingValue + INFINITE_LIMIT_FINAL;
		}
		#endregion
	}
}
