/*
 * Creates a UnityEvent with a Ping listener, so any key press logs Ping.
 */
using UnityEngine;
using UnityEngine.Events;

public class ExampleClass : MonoBehaviour
{
	UnityEvent m_MyEvent;

	void Start ()
	{
		if (m_MyEvent == null)
			m_MyEvent = new UnityEvent();

		m_MyEvent.AddListener(Ping);
	}

	void Update ()
	{
		if (Input.anyKeyDown) {
			if (m_MyEvent != null)
				m_MyEvent.Invoke();
		}
	}

	void Ping ()
	{
		Debug.Log("Ping");
	}
}
