/*
 * Two modes with implicit values, Global at 0 and Local at 1, so Global is the type's default.
 */
using UnityEngine;
namespace UnityEngine.UI.Extensions
{
    public enum GradientMode {
	    Global,
	    Local
    }
}
