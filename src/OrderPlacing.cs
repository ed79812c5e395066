using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderPlacing : MonoBehaviour
{
    public CustomerOnOff[] customers;
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        customers = GetComponents<CustomerOnOff>();
        // Random.Range with ints excludes the upper bound, so any of the customers is chosen.
        int rand = Random.Range(0, customers.Length);
        customers[rand].OrderFood();
    }
}
