/*
 * Turns on a random set of customer groups at start. On request, it opens an order at a random
 * active group and registers it with the level indicator and Manager.
 */
using UnityEngine;

[System.Serializable]
public class Group
{ 
	public GameObject[] Customers;
	public GameObject orderPlace;
	public bool spawned;

	public void Spawn ()
	{
		for (int i = 0; i < Customers.Length; i++) {
			Customers [i].SetActive (true);
		}
		spawned = true;
	}
}

public class CustomerOnOff : MonoBehaviour
{
	public Group[] groups;
	public int NumOfGroupsToOn;

	void Start ()
	{
		int num = 0;
		// Stops at NumOfGroupsToOn or at the group count, whichever is smaller. A random pick that
		// is already spawned is skipped and not counted.
		while (num < NumOfGroupsToOn && num < groups.Length) {
			int rand = Random.Range (0, groups.Length);
			if (!groups [rand].spawned) {
				groups [rand].Spawn ();
				num++;
			}
		}


	}

	/// <summary>
	/// Keeps drawing random groups until it finds a spawned one, so it needs at least one spawned
	/// group to return.
	/// </summary>
	public void OrderFood()
	{
		bool done = false;
		do {
			
			int rand = Random.Range (0, groups.Length);
			if (groups[rand].spawned) {
				groups [rand].orderPlace.SetActive (true);
				LevelIndicatorManager.lvlIndMgr.AddToList (groups [rand].orderPlace.transform.GetChild (0));
				Manager.manager.OrderPlace = groups [rand].orderPlace;
				done = true;
			}
		} while(!done);

	}
}
