/*
 * Shows a short message and hides it after 1.5 real-time seconds; a new message stops the pending
 * hide so the full delay restarts for it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TrenDuoiToast : MonoBehaviour
{
    [SerializeField] private Text textMsg;
    private Coroutine coroutine;

    public void Show(string msg)
    {
        this.gameObject.SetActive(true);
        textMsg.text = msg;

        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(AutoHidden());
    }

    private IEnumerator AutoHidden()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        this.gameObject.SetActive(false);
    }
}
