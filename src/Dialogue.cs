/*
 * Singleton typewriter that writes a dialogue line into a text field one character every 0.05
 * seconds, so a 20-character line takes about a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Dialogue : MonoBehaviour
{
	public static Dialogue DLG;
	public string curDlg;
	public Text dlgTxt;
	AudioSource source;

	public void Awake ()
	{
		if (DLG == null) {
			DLG = this;
		}
	}

	public void UpdateDlg ()
	{
		// Stops the line being typed so two lines never interleave.
		StopAllCoroutines ();
		StartCoroutine (WriteDlg (curDlg));
	}

	public void UpdateDlg (string newDlg)
	{
		curDlg = string.Empty;
		curDlg = newDlg;
		StopAllCoroutines ();
		StartCoroutine (WriteDlg (curDlg));
	}

	IEnumerator WriteDlg (string dlg)
	{
		dlgTxt.text = string.Empty;
		for (int i = 0; i < dlg.Length; i++) {
			dlgTxt.text += dlg [i];
			yield return new WaitForSeconds (0.05f);
		}
	}
   
}
