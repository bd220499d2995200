using System;
namespace peldador.NewToyWars.Attributes
{
	/// <summary>
	/// Marks a field that holds a currency list; read by the inspector only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class CurrencyListAttribute : Attribute
	{
	}
}
