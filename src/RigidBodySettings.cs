/*
 * A ScriptableObject asset that holds a single Rigidbody reference.
 */
using UnityEngine;

public class RigidBodySettings : ScriptableObject {

    public Rigidbody RGB;
}
