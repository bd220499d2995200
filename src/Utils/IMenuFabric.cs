/*
 * Creates menus of a requested BaseMenuBehaviour type and destroys given menus.
 */
namespace peldador.Utils
{
	public interface IMenuFabric
	{
		T Create<T>() where T : BaseMenuBehaviour;
		void Destroy (BaseMenuBehaviour menu);
	}
}
