/*
 * Parameterless void callback for a button press.
 */
using UnityEngine;
using Interface;

namespace View.Popup
{
    public delegate void OnButtonClick();

}
