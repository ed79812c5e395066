using UnityEngine;

public class ManualPlateStandIndicatorOn : MonoBehaviour
{

    public LevelIndicatorManager levelIndMgr;
    public Transform target1Ind;
    public Transform target2Ind;
    // Use this for initialization
    void Start()
    {
        // Both targets are registered through the two-replacing slot, in this order, once when the
        // object starts.
        levelIndMgr.AddTwoReplacingIndicator(target1Ind);
        levelIndMgr.AddTwoReplacingIndicator(target2Ind);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
