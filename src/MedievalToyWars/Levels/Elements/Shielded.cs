using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
	/// <summary>
	/// Lets an element be protected by the shield consumable; the element decides through
	/// CanUseShieldDelegate whether it can raise the shield now, and reacts to the state changes.
	/// </summary>
	[DisallowMultipleComponent]
	public class Shielded : MonoBehaviour
	{
		public delegate void ShieldedHandler(Shielded shielded);

		public event ShieldedHandler OnShieldedStateChanged;

		private Func<bool> mCanUseShieldDelegate;

		private bool _mIsUsingShield;

		/// <summary>
		/// With no delegate the shield can always be raised.
		/// </summary>
		public Func<bool> CanUseShieldDelegate
		{
			set { mCanUseShieldDelegate = value; }
		}

		public bool IsUsingShield
		{
			get { return _mIsUsingShield; }
		}

		public void UseShield()
		{
			if (mCanUseShieldDelegate == null || mCanUseShieldDelegate())
			{
				_mIsUsingShield = true;
				RaiseShieldedStateChanged();
			}
		}

		public void RemoveShield()
		{
			_mIsUsingShield = false;
			RaiseShieldedStateChanged();
		}

		private void RaiseShieldedStateChanged()
		{
			if (OnShieldedStateChanged != null)
			{
				OnShieldedStateChanged(this);
			}
		}
	}
}
