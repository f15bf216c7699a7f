using Prism.Events;

namespace Melvavel.Messages
{
    /// <summary>
    /// Prism event carrying a PushMessage through the event aggregator to subscribers.
    /// </summary>
    public class PushMessageEvent  : PubSubEvent<PushMessage>
    {
    }

    /// <summary>
    /// Push message. This is the base class for a push message, holding
    /// the minimum information required.
    /// </summary>
    public class PushMessage
    {
        /// <summary>
        /// The user tag.
        /// </summary>
        public string UserTag;

        /// <summary>
        /// The push enabled.
        /// </summary>
        public bool PushEnabled;
    }
}
