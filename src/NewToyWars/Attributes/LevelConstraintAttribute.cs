using System;
namespace peldador.NewToyWars.Attributes
{
	/// <summary>
	/// Marks a field that holds a level constraint; read by the inspector only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class LevelConstraintAttribute : Attribute
	{
	}
}
