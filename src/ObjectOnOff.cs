/*
 * Shows or hides its own GameObject, for use from UI or event callbacks.
 */
using UnityEngine;

public class ObjectOnOff : MonoBehaviour
{
    public void TurnOnOff(bool state)
    {
        gameObject.SetActive(state);
    }
}
