/*
 * Routes each message to the handlers registered for its type: Register adds a receiver and
 * handler to a shared static dictionary keyed by T, Send calls every handler under the same T in
 * registration order, and Unregister drops a receiver's entries. Lookup uses the compile-time T,
 * so a message sent as a base type reaches only base-type handlers.
 */
using System;
using System.Collections.Generic;

namespace UmlDiagramDesigner.Core
{
    public static class Messenger
    {
        static Messenger()
        {
            RegisteredRecipients = new Dictionary<Type, IList<ReceiverAction>>();
        }

        private static readonly Dictionary<Type, IList<ReceiverAction>> RegisteredRecipients;

        public static void Register<T>(object receiver, Action<T> action)
        {
            IList<ReceiverAction> recipients;
            if (RegisteredRecipients.TryGetValue(typeof (T), out recipients))
            {
                // The wrapper casts back to T, which holds because Send only passes values of the
                // key type.
                recipients.Add(new ReceiverAction(receiver, o => action((T) o)));
            }
            else
            {
                var list = new List<ReceiverAction>();
                list.Add(new ReceiverAction(receiver, o => action((T) o)));
                RegisteredRecipients.Add(typeof (T), list);
            }
        }

        public static void Unregister<T>(object receiver, Action<T> action)
        {
            IList<ReceiverAction> recipients;
            if (RegisteredRecipients.TryGetValue(typeof (T), out recipients))
            {
                // Walks backwards so RemoveAt never shifts entries not yet checked; every entry
                // with the same receiver reference goes, whatever action it holds.
                for (var i = recipients.Count - 1; i >= 0; i--)
                {
                    if (recipients[i].Receiver == receiver)
                    {
                        recipients.RemoveAt(i);
                    }
                }
            }
        }

        public static void Send<T>(T message)
        {
            IList<ReceiverAction> recipients;
            if (RegisteredRecipients.TryGetValue(typeof (T), out recipients))
            {
                // Handlers must not register or unregister for this T while running, since
                // changing the list mid-loop makes the enumerator throw.
                foreach (var action in recipients)
                {
                    action.Action(message);
                }
            }
        }

        private class ReceiverAction
        {
            public ReceiverAction(object receiver, Action<object> action)
            {
                Receiver = receiver;
                Action = action;
            }

            public object Receiver { get; set; }
            public Action<object> Action { get; set; }
        }
    }
}
