using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class TriggerRigidBody : MonoBehaviour
{
    /// <summary>
    /// Holds no behaviour.
    /// </summary>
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
