using UnityEngine;

/// <summary>
/// This component has no behaviour; only its presence on an object can matter.
/// </summary>
public class Knife : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	

}
