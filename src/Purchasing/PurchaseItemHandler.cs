/*
 * Callback receiving the identifier of a purchased item.
 */
namespace peldador.Purchasing
{
	public delegate void PurchaseItemHandler(string itemIdentifier);
}
