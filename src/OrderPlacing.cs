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
        // Random.Range with ints excludes the upper bound, so rand is 1 or 2; index 0 is never
        // chosen, and fewer than three CustomerOnOff components throws.
        int rand = Random.Range(1, 3);
        customers[rand].OrderFood();
    }
}
