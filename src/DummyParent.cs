/*
 * At start, inserts a DummyParent child at this object's pose as its first child, with a
 * NextParent child under it at the same pose.
 */
using UnityEngine;

public class DummyParent : MonoBehaviour
{
	public GameObject dummyParent;
	public GameObject nextParent;

	// Use this for initialization
	void Start ()
	{
		dummyParent = new GameObject ("DummyParent");
		dummyParent.transform.localScale = Vector3.one;
		dummyParent.transform.position = transform.position;
		dummyParent.transform.rotation = transform.rotation;
		dummyParent.transform.parent = transform;
		dummyParent.transform.SetAsFirstSibling ();
		nextParent = new GameObject ("NextParent");
		nextParent.transform.localScale = Vector3.one;
		// Set before parenting, while local pose equals world pose; parenting keeps the world
		// pose, so NextParent lands on DummyParent.
		nextParent.transform.localPosition = dummyParent.transform.position;
		nextParent.transform.localRotation = dummyParent.transform.rotation;
		nextParent.transform.parent = dummyParent.transform;
		nextParent.transform.SetAsFirstSibling ();
	}
}
