using System.Collections;
using System.Collections.Generic;
using Interface;
using UnityEngine;
using Utilities.Custom;

namespace Network
{
    /// <summary>
    /// Hands each push to every handler registered for a prefix of its code ("ATH" gets "ATH0"), each
    /// as a coroutine. The pushes of a sequence code are handled one after another: each handler's
    /// coroutine is awaited before the next push starts.
    /// </summary>
    public class PushManager
    {
        public static readonly PushManager Instance = new PushManager();

        readonly List<KeyValuePair<string, IPushHandler>> handlers = new List<KeyValuePair<string, IPushHandler>>();
        readonly Dictionary<string, Queue<IEnumerator>> sequences = new Dictionary<string, Queue<IEnumerator>>();

        public void RegisterPushHandler(string requestCode, IPushHandler handler)
        {
            var pair = new KeyValuePair<string, IPushHandler>(requestCode, handler);
            if (!handlers.Contains(pair)) handlers.Add(pair);
        }

        public void UnRegisterPushHandler(string requestCode, IPushHandler handler)
        {
            handlers.Remove(new KeyValuePair<string, IPushHandler>(requestCode, handler));
        }

        internal void AddSequenceCode(string requestCode)
        {
            if (!sequences.ContainsKey(requestCode)) sequences[requestCode] = new Queue<IEnumerator>();
        }

        internal void RemoveSequenceCode(string requestCode)
        {
            sequences.Remove(requestCode);
        }

        internal void Dispatch(string coderun, Dictionary<byte, object> data)
        {
            Queue<IEnumerator> sequence = null;
            foreach (var pair in sequences)
            {
                if (coderun.StartsWith(pair.Key)) sequence = pair.Value;
            }
            bool handled = false;
            foreach (var pair in handlers.ToArray())
            {
                if (!coderun.StartsWith(pair.Key) || !handlers.Contains(pair)) continue;
                handled = true;
                IEnumerator push = pair.Value.HandlePush(coderun, data);
                if (sequence == null)
                {
                    MonoInstance.Instance.StartCoroutine(push);
                    continue;
                }
                sequence.Enqueue(push);
                if (sequence.Count == 1) MonoInstance.Instance.StartCoroutine(RunSequence(sequence));
            }
            if (!handled) Debug.Log("PushManager: no handler for " + coderun);
        }

        /// <summary>
        /// Runs the queued pushes in turn; the queue keeps the running one at its head.
        /// </summary>
        IEnumerator RunSequence(Queue<IEnumerator> sequence)
        {
            while (sequence.Count > 0)
            {
                yield return MonoInstance.Instance.StartCoroutine(sequence.Peek());
                if (sequence.Count > 0) sequence.Dequeue();
            }
        }
    }
}
