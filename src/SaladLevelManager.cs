/*
 * Runs a salad level. It registers the plate stands with the level indicator, then waits for each
 * listed dish in turn to have its recipe prepared and makes that dish pickable. When all dishes
 * are ready, it puts indicators on the first two dishes and asks the manager to place the order.
 * DishesInfo pairs each dish with its hint object and the indices passed to the new Pickable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class DishesInfo
{
    public Dish Dish;
    public GameObject dishHint;
    public int AnimIndex;
    public int HoldIndex;
}
public class SaladLevelManager : MonoBehaviour
{
    public Transform SaladPlateStands;
    public DishesInfo[] thisLevelDishes;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(LevelProgressing());
        LevelIndicatorManager.lvlIndMgr.AddToList(SaladPlateStands);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
    }

    IEnumerator LevelProgressing()
    {
        for (int i = 0; i < thisLevelDishes.Length; i++)
        {
            // Dishes are awaited in array order, so one prepared early still waits for those
            // before it.
            yield return new WaitUntil(() => thisLevelDishes[i].Dish.recipePrepared);
            MakePickable(thisLevelDishes[i], i);
        }
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(thisLevelDishes[0].Dish.transform);
        if(thisLevelDishes.Length>1)
        LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(thisLevelDishes[1].Dish.transform);
        Manager.manager.OrderPlacing();
    }

    public void MakePickable(DishesInfo obj,int ind)
    {

        var p = obj.Dish.gameObject.AddComponent<Pickable>();
        p.holdAnimationIndex = obj.AnimIndex;
        p.holdChildIndex = obj.HoldIndex;
        obj.Dish.gameObject.layer = LayerMask.NameToLayer("Default");
        obj.Dish.tag = "Pickable";

        BoxCollider initialCollider = obj.Dish.GetComponent<BoxCollider>();
        // Adds a second BoxCollider with the first one's center and size; the first collider stays
        // in place.
        BoxCollider c = obj.Dish.gameObject.AddComponent<BoxCollider>();
        c.center = initialCollider.center;
        c.size = initialCollider.size;
        
        // Picking dish i turns on the hint for dish i + 1; the last dish gets no listener.
        if (ind < thisLevelDishes.Length - 1)
        {
            p.OnPicked = new UnityEvent();
            p.OnPicked.AddListener(() => OnNextHint(thisLevelDishes[ind + 1].dishHint));
        }


    }

    public void OnNextHint(GameObject nextHint)
    {
        nextHint.SetActive(true);
    }
}
