/*
 * Callback telling whether restoring purchases succeeded.
 */
namespace peldador.Purchasing
{
    public delegate void PurchaseRestoreHandler(bool success);
}
