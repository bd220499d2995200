/*
 * Keeps a priority-ordered queue of messages and delivers them one at a time. Add inserts each
 * message by priority, and DeliverAllMessagesAndClear starts the chain. Each message then either
 * calls TryDeliverNextMessage back when it is done, or returns false from Deliver so the central
 * moves on at once. The started and finished events bracket a run, and _mIsDeliveringMessages
 * records whether a run is in progress. Messages added during a run join the same queue and are
 * delivered in that run.
 */
using System.Collections.Generic;
using peldador.Utils;

namespace peldador.NewToyWars.Messaging
{
    public abstract class BaseMessageCentral
    {
        /// <summary>
        /// Set to true by the first message actually delivered in a run and cleared when the queue
        /// empties, so the started event is raised once per run.
        /// </summary>
        private bool _mIsDeliveringMessages;

        ///<summary>Try do not directly change this property, otherwise the inner methods or your code could have undefined behavior.</summary>
        private List<MessageWithPriority> mMessagesAndPrioritiesToDeliver = new List<MessageWithPriority>();

        public BaseMessageCentral()
        {
            this._mIsDeliveringMessages = false;
        }

        #region Eventos
        public delegate void BaseMessageCentralHandler(BaseMessageCentral messageCentral);

        public event BaseMessageCentralHandler OnStartedDeliveringMessages;
        public event BaseMessageCentralHandler OnFinishedDeliveringMessages;

        #endregion Eventos

        #region Métodos e Funções

        /// <summary>
        /// Scans for the first entry with a strictly lower priority, so equal priorities keep
        /// first-in, first-out order. Starting from [5,3,3], a new 3 gets insertPos 3 and a new 4
        /// gets insertPos 1. An empty list gives 0.
        /// </summary>
        public void Add(BaseMessage baseMessage)
        {
            var newMessagePriority = baseMessage.Priority;
            var insertPos = 0;

            for (int i = 0; i < this.mMessagesAndPrioritiesToDeliver.Count; i++)
            {
                var messageAndPriority = this.mMessagesAndPrioritiesToDeliver[i];
                var messagePriority = messageAndPriority.Priority;

                if (newMessagePriority > messagePriority)
                {
                    insertPos = i;
                    break;
                }
                else
                {
                    insertPos = i + 1;
                }
            }

            // The priority is read once here, so a later change to the message's Priority does not
            // reorder it.
            this.mMessagesAndPrioritiesToDeliver.Insert(insertPos, new MessageWithPriority(baseMessage, newMessagePriority));
        }

        /// <summary>
        /// BaseMessage does not overload ==, so this compares references and removes every entry
        /// holding this exact object, including duplicates.
        /// </summary>
        public void Remove(BaseMessage baseMessage)
        {
            this.mMessagesAndPrioritiesToDeliver.RemoveAll((MessageWithPriority messageWithPriority) =>
                {
                    return messageWithPriority.Message == baseMessage;
                });
        }

        public void Remove(System.Predicate<BaseMessage> filter)
        {
            // ToArray collects the matches first, because removing from the list while the Get
            // iterator is still walking it would make the enumeration throw.
            var messagesRemoved = this.Get(filter).ToArray();

            foreach (var message in messagesRemoved)
            {
                this.Remove(message);
            }
        }

        public bool ContainsAny(System.Predicate<BaseMessage> filter)
        {
            // Count() relies on the peldador.Utils import, since System.Linq is not used here.
            return this.Get(filter).Count() > 0;
        }

        /// <summary>
        /// Lazy iterator over the live list in priority order; the list must not be changed while a
        /// caller is still enumerating it.
        /// </summary>
        public IEnumerable<BaseMessage> Get(System.Predicate<BaseMessage> filter)
        {
            foreach (var messageWithPriority in this.mMessagesAndPrioritiesToDeliver)
            {
                var message = messageWithPriority.Message;

                if (filter(message))
                {
                    yield return message;
                }
            }
        }

        /// <summary>
        /// Does nothing on an empty queue, so no event is raised.
        /// </summary>
        public void DeliverAllMessagesAndClear()
        {
            if (this.mMessagesAndPrioritiesToDeliver.Count > 0)
            {
                DeliverActualMessage();
            }
        }

        /// <summary>
        /// Passed to every delivered message as its callback. On an empty queue it ends the run and
        /// raises the finished event; otherwise it delivers the message now at the front.
        /// </summary>
        private void TryDeliverNextMessage()
        {
            if (this.mMessagesAndPrioritiesToDeliver.Count == 0)
            {
                this._mIsDeliveringMessages = false;
                InvokeFinishedEvent();
            }
            else
            {
                DeliverActualMessage();
            }
        }

        private void DeliverActualMessage()
        {
            // The message is taken off the queue before delivery, so a Remove during delivery
            // cannot affect it.
            var baseMessage = this.mMessagesAndPrioritiesToDeliver[0].Message;
            this.mMessagesAndPrioritiesToDeliver.RemoveAt(0);

            // Messages that do not need delivery are dropped without raising the started event.
            // When every queued message is dropped this way, the finished event is still raised
            // when the queue empties.
            if (baseMessage.NeedsToDeliver)
            {
                if (!this._mIsDeliveringMessages)
                {
                    this._mIsDeliveringMessages = true;
                    InvokeStartedEvent();
                }

                // True hands control to the message until it calls TryDeliverNextMessage; false
                // makes the central continue itself. Messages that return false in a row recurse,
                // so stack depth grows with their number.
                if (!baseMessage.Deliver(TryDeliverNextMessage))
                {
                    TryDeliverNextMessage();
                }
            }
            else
            {
                TryDeliverNextMessage();
            }
        }

        private void InvokeStartedEvent()
        {
            // Checks for null so that raising an event with no subscribers does nothing.
            if (OnStartedDeliveringMessages != null)
            {
                OnStartedDeliveringMessages.Invoke(this);
            }
        }

        private void InvokeFinishedEvent()
        {
            if (OnFinishedDeliveringMessages != null)
            {
                OnFinishedDeliveringMessages.Invoke(this);
            }
        }

        #endregion Métodos e Funções

        #region Propriedades

        public bool HasMessages
        {
            get { return this.mMessagesAndPrioritiesToDeliver.Count > 0; }
        }

        public bool IsDelivering
        {
            get { return this._mIsDeliveringMessages; }
        }

        #endregion Propriedades

        #region Classes Internas

        /// <summary>
        /// Pairs a message with the priority read when it was added.
        /// </summary>
        private class MessageWithPriority
        {
            private BaseMessage _mMessage;
            private int _mPriority;

            public MessageWithPriority(BaseMessage message, int priority)
            {
                this._mMessage = message;
                this._mPriority = priority;
            }

            public MessageWithPriority(BaseMessage message) :
                this(message, 0)
            {
            }

            public BaseMessage Message
            {
                get { return this._mMessage; }
            }

            public int Priority
            {
                get { return this._mPriority; }
            }
        }

        #endregion Classes Internas
    }
}
