/*
 * Base for consumable goods: the sealed DoEffect runs the subclass effect and then re-enables the
 * video reward, so no subclass can skip that step.
 */
using peldador.NewToyWars.Finance.Shopping;

namespace peldador.MedievalToyWars.Finance.Shopping.Consumables
{
    public abstract class BaseConsumableGood : BuyableGood
    {
        #region Publics

        public sealed override void DoEffect()
        {
            InternalDoEffect();

            VideoRewardManager.SetCanShowVideoReward(true);
        }

        #endregion

        #region Abstracts

        protected abstract void InternalDoEffect();

        #endregion
    }
}
