/*
 * Unity component holding only a category id, set in the Inspector.
 */
using UnityEngine;

public class InboxTabButton : MonoBehaviour
{
    public int cateId;
}
