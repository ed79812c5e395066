/*
 * Shows or hides this transform's child at the given index; an index at or beyond the child count
 * is ignored.
 */
using UnityEngine;

public class TurnOnObjectIndexwise : MonoBehaviour
{
    public void On(int index)
    {
        if (transform.childCount > index)
        {
            transform.GetChild(index).gameObject.SetActive(true);
        }
    }

    public void Off(int index)
    {
        if (transform.childCount > index)
        {
            transform.GetChild(index).gameObject.SetActive(false);
        }
    }
}
