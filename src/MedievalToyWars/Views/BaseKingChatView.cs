/*
 * Base for views that show a KingChat. Each data pack creates a fresh KingChat before the subclass
 * handles the pack with it. Escape cancels the chat while it is typing, defers to the subclass
 * once typing is done, does nothing before typing starts, and always reports the key as handled.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.Views
{
	public abstract class BaseKingChatView : IInputReceivable
	{
		protected KingChat KingChat
		{
			get	{ return _mKingChat; }
		}

		private KingChat _mKingChat;

		public sealed override void OnDataPackReceived(object dataPack) 
		{
			_mKingChat = KingChat.Create();
			OnDataPackReceived(dataPack, _mKingChat);
		}

		protected abstract void OnDataPackReceived(object dataPack, KingChat kingChat);

		public override bool OnEscapeKeyDown()
		{
			if (KingChat.AlreadyStartedTyping)
			{
				if (KingChat.IsTyping)
				{
					KingChat.CancelChat();
				}
				else
				{
					OnEscapeKeyDownWhenNotTyping();
				}
			}

			return true;
		}

		protected abstract void OnEscapeKeyDownWhenNotTyping();
	}
}
