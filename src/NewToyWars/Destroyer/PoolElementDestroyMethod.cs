using peldador.Utils;

namespace peldador.NewToyWars.Destroyer
{
	/// <summary>
	/// Gives the object back to its pool; the PoolManager puts it on pooled objects that have no
	/// destroy method.
	/// </summary>
	public class PoolElementDestroyMethod : BaseObjectDestroyMethod
	{
		protected override void DestroyObject()
		{
			GetComponent<PoolElement>().OnPoolElementActionFinished();
		}
	}
}
