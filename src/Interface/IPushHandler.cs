/*
 * Handles a pushed message given a run code and byte-keyed data, returning an IEnumerator so the
 * work can be stepped over several frames.
 */
namespace Interface
{
    using System.Collections;
    using System.Collections.Generic;

    public interface IPushHandler
    {
        IEnumerator HandlePush(string coderun, Dictionary<byte, object> data);
    }
}
