/*
 * Type-keyed publish/subscribe. Send invokes the handlers registered for the message's exact
 * runtime type, and messages with no registered handler are dropped.
 */
using System;
using System.Collections.Generic;

namespace UmlDiagramDesigner.Models
{
    public static class Messenger
    {
        private static readonly Dictionary<Type, Action<object>> RegisteredRecipients;

        static Messenger()
        {
            RegisteredRecipients = new Dictionary<Type, Action<object>>();
        }

        public static void Register<T>(Action<T> action)
        {
            // Further handlers for the same T are chained with += into one multicast delegate, so
            // they run in registration order.
            if (RegisteredRecipients.ContainsKey(typeof(T)))
                RegisteredRecipients[typeof(T)] += o => action((T)o);
            else
                RegisteredRecipients.Add(typeof(T), o => action((T)o));
        }

        public static void Send(object message)
        {
            if (RegisteredRecipients.ContainsKey(message.GetType()))
                RegisteredRecipients[message.GetType()](message);
        }
    }
}
