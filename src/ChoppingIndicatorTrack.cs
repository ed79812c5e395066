/*
 * Guides the player through chopping by adding transforms to a shared level indicator as objects
 * are picked. Each public call starts a coroutine that waits for a condition, then points the
 * indicator at the next place. The chopped item is followed by the dish, the board by its
 * adjusting point once it is picked, and the final dish by the order placement once it is picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChoppingIndicatorTrack : MonoBehaviour
{
    public static ChoppingIndicatorTrack track;
    public Pickable curChopped;
    public Dish curDish;
    public Pickable choppingBoard;
    public Transform choppingBoardAdjustingPoint;

    public Pickable finalDishPickable;
    public Transform OrderPlacement;
    private void Awake() {
        // The first instance becomes the shared track; later instances leave it unchanged.
        if (track == null) {
            track = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void ChoppingElementCheck () {
        StartCoroutine(CheckChoppedItems());
    }

    IEnumerator CheckChoppedItems () {
        yield return new WaitUntil(()=>curChopped != null);
        LevelIndicatorManager.lvlIndMgr.AddToList(curChopped.transform);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();

        // curChopped is cleared at the end, so the next check waits for a newly assigned item.
        yield return new WaitUntil(()=>curChopped != null && curChopped.Picked);
        LevelIndicatorManager.lvlIndMgr.AddToList(curDish.transform);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
        curChopped = null;
    }

    public void ChoppingBoardCall () {
        StartCoroutine(ChoppingBoardFirst());
    }

    IEnumerator ChoppingBoardFirst () {
        yield return new WaitUntil(()=>choppingBoard.Picked);
        LevelIndicatorManager.lvlIndMgr.AddToList(choppingBoardAdjustingPoint);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
    }

    public void StartOnFinalDishPickable (){
        StartCoroutine(OnFinalDishPickable());
    }

    IEnumerator OnFinalDishPickable () {
        // The dish's Pickable is read after one second, so curDish must be set by then.
        yield return new WaitForSeconds(1);
        finalDishPickable = curDish.GetComponent<Pickable>();
        yield return new WaitUntil(()=>finalDishPickable.Picked);
        LevelIndicatorManager.lvlIndMgr.AddToList(OrderPlacement);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
    }
}
