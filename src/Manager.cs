using System.Collections;
using UnityEngine;

/// <summary>
/// One in the kitchen scene: knows the running level, holds each level's order and level manager
/// object, and hands indicator and customer calls on.
/// </summary>
public class Manager : MonoBehaviour
{
    public static Manager manager;
    public int LevelNum;
    public Order[] LevelOrders;
    [Tooltip("One Level Manager Object Per Level, Inactive Until Spawned")]
    public GameObject[] LevelManagers;
    public Transform generalOrderPlacingPositions;
    public GameObject OrderPlace;
    public OrderPlacing customersOrderPlacing;
    [Tooltip("Started If Set")]
    public RecipeInfo recipe;

    void Awake()
    {
        // First instance wins; later ones do not replace the static reference.
        if (manager == null) {
            manager = this;
        }
        LevelNum = Global.Level;
    }

    void Start()
    {
        if (recipe != null && recipe.Plat != null) {
            StartCoroutine(recipe.DishProgression());
        }
    }

    public void SpawnLevelManager(float delay)
    {
        StartCoroutine(Spawning(delay));
    }

    IEnumerator Spawning(float delay)
    {
        yield return new WaitForSeconds(delay);
        LevelManagers[LevelNum - 1].SetActive(true);
    }

    public void OrderPlacing()
    {
        // OrderPlacing waits in its Start, which runs once it is enabled.
        customersOrderPlacing.enabled = true;
    }

    public void AddIndicatorTarget(Transform target, int ind)
    {
        LevelIndicatorManager.lvlIndMgr.ReplaceIndicator(ind, target);
    }

    public void RemoveAllIndicators()
    {
        LevelIndicatorManager.lvlIndMgr.ClearIndicators();
    }
}
