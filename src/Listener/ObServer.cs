/*
 * Callback type that hands a single Texture2D to its listener.
 */
using UnityEngine;

namespace Listener
{
    public delegate void ObServer(Texture2D data);
}
