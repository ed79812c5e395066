/*
 * Loads the current level's order when enabled and plays it out: after 2 seconds it eases the
 * scrollbar to each item's slider value, swaps that item's check image to the check sprite and
 * plays a sound. When every item is done it shows the kitchen dialogue, asks the manager to spawn
 * the level manager after levelManagerSpawnDelay and hides itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Order
{
    public MenuInfo[] orderItems;
}
public class MenuControl : MonoBehaviour
{
    public Order order;
    public Scrollbar scrolbar;
    public Sprite check;
    public float levelManagerSpawnDelay;
    public AudioSource globalSource;
    public AudioClip OrderCheckClip;
    private void OnEnable()
    {
        // LevelNum is read as 1-based, so level 1 uses LevelOrders[0].
        order = Manager.manager.LevelOrders[Manager.manager.LevelNum - 1];
        StartCoroutine(placeOrder());
    }
    IEnumerator placeOrder()
    {
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < order.orderItems.Length; i++)
        {
            yield return StartCoroutine(ScrolValue(order.orderItems[i].sliderValue));
            yield return new WaitForSeconds(0.5f);
            order.orderItems[i].check.sprite = check;
            globalSource.PlayOneShot(OrderCheckClip);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(1f);
        Dialogue.DLG.UpdateDlg("Go To Kitchen & Get The Order Done");
        Manager.manager.SpawnLevelManager(levelManagerSpawnDelay);
        gameObject.SetActive(false);
    }
    IEnumerator ScrolValue(float target)
    {
        // Lerp with t = Time.deltaTime closes about 1/60 of the remaining gap per frame at 60 fps,
        // so the bar slows as it nears the target; it stops when GeneralMethods.SharpApproximation
        // with 0.01 returns true.
        while (!GeneralMethods.SharpApproximation(scrolbar.value, target, 0.01f))
        {
            scrolbar.value = Mathf.Lerp(scrolbar.value, target, Time.deltaTime);
            yield return null;
        }
    }
    public void SetLevelSpawnerDelay(float value)
    {
        levelManagerSpawnDelay = value;
    }
}
