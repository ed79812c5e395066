/*
 * At Start, registers parent with the level indicator manager: ind 0, 1 or 2 chooses the zero, one
 * or two replacing indicator, and any other value adds nothing.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Testing : MonoBehaviour
{
    public Vector3 pos;
    public bool position;
    public bool localPosition;
    public Transform parent;
    public Transform child;
    public int ind;
    public FirstPersonController fps;
    public Quaternion rot;

    // Use this for initialization
    void Start()
    {

        switch (ind)
        {
            case 0:
                LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(parent);
                break;
            case 1:
                LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(parent);
                break;
            case 2:
                LevelIndicatorManager.lvlIndMgr.AddTwoReplacingIndicator(parent);
                break;
        }
    }

}
