/*
 * Shows a purchased diamond reward and animates it into the player's diamond counter.
 * OnDataPackReceived runs first: it reads the reward and the current balance, and it sets the
 * counter to the balance minus the reward. Pressing the collect button schedules a series of
 * SpawnDiamond calls. Each call lowers the remaining-amount text and flies a pooled DiamondEffect
 * to the counter icon, and each arrival raises the counter by one share. When a counter animation
 * ends, the layer's removal is scheduled. The layer-effect callbacks hold a lowered sound volume
 * while the view is shown, then refresh every diamond counter and raise OnClose as it is removed.
 */
using System;
using UnityEngine;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;

namespace peldador.MedievalToyWars.Views
{
	[RestrictNumberOfUsedCollections(collectionLimit: 3)]
	public class DiamondRewardView : IInputReceivable
	{
		#region SerializeField

		[SerializeField]
		private OuterAura _outerAura;

		[SerializeField]
		private CurrencyCounter _diamondCounter;

		[SerializeField]
		private tk2dTextMesh _diamoundCounterText;

		[SerializeField]
		private tk2dTextMesh _rewardTitle;

		[SerializeField]
		private tk2dBaseSprite _rewardSprite;

		[SerializeField]
		private tk2dTextMesh _rewardAmountText;

		[SerializeField]
		private tk2dBaseSprite _diamondIcon;

		[SerializeField]
		private GameObject _collectButton;

		#endregion SerializeField

		#region Variables

		/// <summary>
		/// Diamond balance read from CurrencyManager when the data pack arrives. It is treated as
		/// the total that already includes the reward, and it caps mCurrentQuantity.
		/// </summary>
		private float mQuantityAfterReward;

		/// <summary>
		/// Amount still shown as not yet collected; each SpawnDiamond subtracts one share from it.
		/// </summary>
		private float mRemainingRewardAmount;

		/// <summary>
		/// Value the counter is animating toward. It starts at balance minus reward and grows by
		/// one share per arrived diamond.
		/// </summary>
		private float mCurrentQuantity;

		/// <summary>
		/// One diamond's share of the reward: the reward divided by NUMBER_OF_DIAMONDS_TO_SPAWN.
		/// </summary>
		private float mDiamondQuantityIncrement;

		#endregion Variables

		#region Events

		public event DiamondRewardViewHandler OnClose;

		public delegate void DiamondRewardViewHandler(DiamondRewardView diamondRewardView);

		#endregion Events

		#region Unity methods

		private void Awake()
		{
			// The button hides itself on release, so it can't be pressed a second time to schedule
			// another full round of spawns.
			RegisterButtonAction(_collectButton.name, onDown: x => { }, onUp: x =>
			{
				StartCollecting();
				_collectButton.SetActive(false);
			});
		}

		#endregion Unity methods

		#region Override methods

		public override void OnStart()
		{
		}

		#endregion Override methods

		#region Private methods

		private void StartCollecting()
		{
			// Calls SpawnDiamond NUMBER_OF_DIAMONDS_TO_SPAWN times, 0.08 apart, on the normal
			// game-time schedule.
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, new Action(SpawnDiamond), GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN, 0.08f);
		}

		private void SetRemainingRewardAmount(float amount)
		{
			// The float amount is rounded for display, so fractional shares appear as whole
			// numbers.
			_rewardAmountText.text = Mathf.RoundToInt(amount).ToString();
		}

		private void SpawnDiamond()
		{
			// This decrement happens at spawn time, so the remaining text drops before the diamond
			// reaches the counter.
			this.mRemainingRewardAmount -= this.mDiamondQuantityIncrement;
			this.SetRemainingRewardAmount(mRemainingRewardAmount);

			DiamondEffect diamond = PoolManager.Instance.PopWithoutPoolElement<DiamondEffect>();
			// The effect starts at the diamond icon, offset 0.05 along z from it, and flies for
			// 0.6 toward the counter's currency icon.
			diamond.transform.position = new Vector3(_diamondIcon.transform.position.x, _diamondIcon.transform.position.y, _diamondIcon.transform.position.z - 0.05f);
			diamond.MoveTo(this._diamondCounter.CurrencyIconPosition, 0.6f, new Action<DiamondEffect>(arrivedDiamond =>
			{
				this.mCurrentQuantity += this.mDiamondQuantityIncrement;
				// Clamping keeps repeated float additions from passing the real balance. For
				// example, a balance of 500 with a reward of 100 in 3 shares of 33.33 starts the
				// counter at 400, and the last arrival is capped at exactly 500.
				this.mCurrentQuantity = Mathf.Min(this.mCurrentQuantity, mQuantityAfterReward);
				// OnMarqueeEnded is passed with every arrival, so it runs at the end of each
				// counter animation.
				this._diamondCounter.SetCounterValueAnimated(this.mCurrentQuantity, GameConstants.TIME_TO_UPDATE_DIAMOND_COUNTER, new Action(this.OnMarqueeEnded));
				this._diamondCounter.PlayIconScaleAnimation();
			}));
		}

		private void OnMarqueeEnded()
		{
			// Removes this view's layer once, after DELAY_TO_CLOSE_DIAMOND_REWARD_VIEW.
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, new Action(() =>
			{
				LayerManager.Instance.RemoveLayer(this.gameObject, false, true);
			}), 1, GameConstants.DELAY_TO_CLOSE_DIAMOND_REWARD_VIEW);
		}

		public override void OnLayerEffectStarted(bool removing)
		{
			if (removing)
			{
				// Releases the volume lock added when the layer started appearing, so each show is
				// paired with one release.
				SoundController.RemoveLowerVolumeLock();

				// Every CurrencyCounter in the scene showing diamonds is refreshed, so counters
				// outside this view match the new balance.
				CurrencyCounter[] currencyCounters = UnityEngine.Object.FindObjectsOfType<CurrencyCounter>();
				for (int i = 0; i < currencyCounters.Length; i++)
				{
					CurrencyCounter counter = currencyCounters[i];
					if (counter.Currency == TypeOfCurrencies.Diamonds)
					{
						counter.UpdateValue(true);
					}
				}

				if (OnClose != null)
				{
					OnClose(this);
				}
			}
			else
			{
				// Lowers the sound volume while the reward view is on screen.
				SoundController.AddLowerVolumeLock();
			}
		}

		public override void OnLayerEffectFinished(bool removing)
		{
			if (!removing)
			{
				// The aura is shown only after the appear effect has finished, and never while the
				// view is being removed.
				this._outerAura.Show();
			}
		}

		public override void OnDataPackReceived(object dataPack)
		{
			// The cast throws if the pack is not a DiamondRewardDatapack.
			DiamondRewardDatapack diamondRewardDatapack = (DiamondRewardDatapack)dataPack;

			CoinStoreItem coinStoreItem = diamondRewardDatapack.CoinStoreItem;
			mRemainingRewardAmount = diamondRewardDatapack.RewardingAmount;
			// For example, a reward of 100 with 10 spawns gives a share of 10.
			mDiamondQuantityIncrement = mRemainingRewardAmount / GameConstants.NUMBER_OF_DIAMONDS_TO_SPAWN;
			mQuantityAfterReward = CurrencyManager.Instance.GetValue(TypeOfCurrencies.Diamonds.ToString());
			// Starting the counter at the balance minus the reward lets the arriving diamonds add
			// the reward back one share at a time.
			float counterValue = mQuantityAfterReward - mRemainingRewardAmount;
			this.mCurrentQuantity = counterValue;
			this._diamondCounter.SetCounterValue(counterValue);
			string vanityCaseText = LocalizationManager.GetText("COIN_PACKS", coinStoreItem.LocalizedNameKey).ToUpperInvariant();
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_rewardTitle), vanityCaseText, true);

			_rewardSprite.spriteId = coinStoreItem.SpriteId;
			SetRemainingRewardAmount(mRemainingRewardAmount);
		}

		#endregion Private methods
	}
}
