/*
 * Types the current level's objective into the attached Text when enabled and writes the whole
 * objective back when disabled. The text "O" acts as a marker: only then is the Text cleared and
 * the typing started. ObjectiveDialogues is read with a 1-based level, so Global.Level 1 reads the
 * first entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveTextPrint : MonoBehaviour
{
    Text objectiveText;
    /// <summary>
    /// Holds 17 entries, and GetString and OnDisable read entry n - 1, so the level must lie
    /// between 1 and 17.
    /// </summary>
    string[] ObjectiveDialogues = new string[]{
        "Provide Fuel Services In City.",
        "A Flight Needs Refill. Provide Refueling Service.\nHint: Flight Location is Shown In Map.",
        "A Navy Ship in Sea Needs Two Fuel Barrels. Fuel Barrel are Lying in Navy Headquarter. Provide Your Services.\nHint: Barrels Location is Shown In Map.",
        "City Goes Under Petrolium Strike. You Are to Porvide Refueling Services To People.",
        "An Air Force Fighter Jet Needs Refuel. Provide Your Service So That He Can Return to His Mission As Quickly As Possible.",
        "Each Navy Ship In Sea Around City Needs A Fuel Barrel Collection. Provide Your Service.\nHint: Barrels Location is Shown In Map.",
        "Provide Refueling Services In City.",
        "Two Planes Need Refueling. Refuel Both Planes One By One.\nHint: Use Map To Track There Locations.",
        "Pick Barrels From Navy HeadQuarter And  Provide One Collection Of Fuel Barrels On Each Ship In Sea Around Sea. \nHint: Barrels Location is Shown In Map.",
        "Provide Refueling Services In City.",
        "Level 11 Objective.",
        "Plane engines have stopped workin",
        "Level Objectives\n1: Take Off.\n2: Pass Through The Rings.\n 3: Landing.",
        "Level Objectives\n1: Take Off.\n2: Stunt.\n3: Landing.",
        "Level Objectives\n1: Take Off.\n2: Hijack.\n3: Landing.",
        "Level Objectives\n1: Take Off.\n2: Engine Failure.\n3: Eject.",
        "Level Objectives\n1: Control Plane.\n2: Weather Situation.\n3: Safe Landing."
                    };
                
    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        // The Text is fetched here rather than in Start because OnEnable runs before Start and
        // needs it at once.
        objectiveText = GetComponent<Text>();

        if (objectiveText.text.Equals("O"))
        {
            objectiveText.text = string.Empty;
            GetString(Global.Level);
        }
    }

    /// <summary>
    /// strIndex is 1-based, so passing 3 types the third entry.
    /// </summary>
    public void GetString(int strIndex)
    {
        StartCoroutine(PrintText(ObjectiveDialogues[strIndex-1],objectiveText));
    } 

    IEnumerator PrintText(string str,Text objectiveText)
    {
        for (int i = 0; i < str.Length; i++)
        {
            // A zero wait still suspends until a later frame, so the text grows by one character
            // at a time.
            yield return new WaitForSeconds(0f);
            objectiveText.text += str[i];
        }

    }

    void OnDisable()
    {
        // Sets the full objective, so on the next enable the text is no longer "O" and is not
        // typed again.
        objectiveText.text = string.Empty;
        objectiveText.text = ObjectiveDialogues[Global.Level - 1];
    }
}
