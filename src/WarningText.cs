using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one warning at a time for the given seconds; a new warning replaces the one showing.
/// </summary>
public class WarningText : MonoBehaviour
{
    public static WarningText warning;
    public Text warningTxt;

    void Awake()
    {
        // First instance wins; later ones do not replace the static reference.
        if (warning == null) {
            warning = this;
        }
    }

    public void ShowWarning(string msg, float time)
    {
        StopAllCoroutines();
        StartCoroutine(Showing(msg, time));
    }

    IEnumerator Showing(string msg, float time)
    {
        warningTxt.text = msg;
        warningTxt.gameObject.SetActive(true);
        yield return new WaitForSeconds(time);
        warningTxt.gameObject.SetActive(false);
    }
}
