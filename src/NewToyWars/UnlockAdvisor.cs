/*
 * Holds one global flag that any code can set and read.
 */
namespace peldador.NewToyWars
{
	public static class UnlockAdvisor
	{
		public static bool IsPending {get;set;}
	}
}
