/*
 * Keeps a list of messengers for each MessageCode, with no duplicates. BroadcastMessage calls the
 * messengers synchronously, in the order they were added, and returns nothing. A code with no list
 * is ignored.
 */
using System.Collections.Generic;

namespace Broadcast
{
    /// <summary>
    /// Hands each broadcast, at once, to every messenger added for its code.
    /// </summary>
    public class BroadcastReceiver
    {
        public static readonly BroadcastReceiver Instance = new BroadcastReceiver();

        readonly Dictionary<MessageCode, List<Messenger>> messengers = new Dictionary<MessageCode, List<Messenger>>();

        public void AddMessenger(MessageCode code, Messenger messenger)
        {
            List<Messenger> list;
            if (!messengers.TryGetValue(code, out list))
            {
                list = new List<Messenger>();
                messengers[code] = list;
            }
            // The Contains check makes a repeated add harmless, so one remove is enough to detach
            // a messenger.
            if (!list.Contains(messenger))
            {
                list.Add(messenger);
            }
        }

        public void RemoveMessenger(MessageCode code, Messenger messenger)
        {
            List<Messenger> list;
            if (messengers.TryGetValue(code, out list))
            {
                list.Remove(messenger);
            }
        }

        public void BroadcastMessage(MessageCode code, MessageType type, object msg = null)
        {
            List<Messenger> list;
            if (!messengers.TryGetValue(code, out list))
            {
                return;
            }
            // Looping over a copy lets handlers add or remove messengers mid-dispatch. The
            // Contains check skips one removed earlier in the same broadcast, and one added
            // mid-broadcast waits for the next.
            foreach (Messenger messenger in list.ToArray())
            {
                if (list.Contains(messenger)) messenger.HandleMessage(code, type, msg);
            }
        }
    }
}
