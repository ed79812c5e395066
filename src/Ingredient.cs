/*
 * Holds an ingredient name and switches its own enabled flag on and off.
 */
using UnityEngine;

public class Ingredient : MonoBehaviour {
    public string name;
	public void EnableMe () {
        enabled = true;
	}
    

    public void DisableMe()
    {
        enabled = false;
    }

    void Start()
    {
        
    }
}
