/*
 * Listens for trigger entries and tests whether the entering collider is tagged "Moveable".
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class TriggerRigidBody : MonoBehaviour
{
    Rigidbody r;

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Moveable"))
        {
        }
    }
}
