/*
 * Base for durable goods: the sealed DoEffect runs the subclass effect, then re-enables the video
 * reward, so subclasses cannot bypass it.
 */
using peldador.NewToyWars.Finance.Shopping;

namespace peldador.MedievalToyWars.Finance.Shopping.Durables
{
    public abstract class BaseDurableGood : DurableGood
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
