/*
 * Response callback with the same string and byte-keyed dictionary shape as
 * IPushHandler.HandlePush, returning an IEnumerator so a handler can yield as a Unity coroutine
 * does.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace Listener
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public delegate IEnumerator HandleResponse(String CodeRun, Dictionary<Byte, Object> Data);
}
