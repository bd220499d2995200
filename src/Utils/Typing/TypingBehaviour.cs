using System;
using peldador.Utils.Text;
using UnityEngine;

namespace peldador.Utils.Typing
{
	/// <summary>
	/// A typewriter: feeds the fragments of a text to its typing method one at a time, a fixed
	/// delay of game time apart.
	/// </summary>
	public class TypingBehaviour : MonoBehaviour
	{
		private ITypingMethod mTypingMethod;
		private ITextInterpreter mTextInterpreter;
		private string mText;
		private float mDelayPerFragment;
		private float mElapsed;

		/// <summary>
		/// Raised when typing ends: true when the whole text was typed, false when End cut it short.
		/// </summary>
		public event Action<bool> FinishedTyping;

		public ITypingMethod TypingMethod
		{
			set { mTypingMethod = value; }
		}

		public ITextInterpreter TextInterpreter
		{
			set { mTextInterpreter = value; }
		}

		public bool IsTyping { get; private set; }

		/// <summary>
		/// Starts typing the text, one fragment each delayPerFragment seconds.
		/// </summary>
		public void Begin(string text, float delayPerFragment)
		{
			mText = text;
			mDelayPerFragment = delayPerFragment;
			mElapsed = 0F;
			mTextInterpreter.Begin(text);
			IsTyping = true;
		}

		/// <summary>
		/// Stops typing and writes the whole text at once.
		/// </summary>
		/// <param name="completed">Whether the text was typed to its end, passed on to FinishedTyping.</param>
		public void End(bool completed)
		{
			if (!IsTyping)
			{
				return;
			}
			IsTyping = false;
			mTypingMethod.TypeAllString(mText);
			if (FinishedTyping != null)
			{
				FinishedTyping(completed);
			}
		}

		private void Update()
		{
			if (!IsTyping)
			{
				return;
			}
			mElapsed += Time.deltaTime;
			while (mElapsed >= mDelayPerFragment)
			{
				mElapsed -= mDelayPerFragment;
				string fragment = mTextInterpreter.GetNextFragmentToWrite();
				if (fragment == null)
				{
					End(true);
					return;
				}
				foreach (char character in fragment)
				{
					mTypingMethod.Type(character);
				}
			}
		}
	}
}
