using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sauce : MonoBehaviour
{
    public string Name;
    public bool Pouring;
    public float Quantity;
    public float EjectionSpeed;
    [Range(0, 1f)]
    public float viscosity;
    public GameObject StreamParticles;
    public Transform SauceObject;
    public Color SauceColor;
    bool leveling;
    Coroutine processing;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Turning pouring on starts a new processing loop in place of any running one.
    /// </summary>
    public void PourSauce(bool status)
    {
        Pouring = status;
        if (Pouring)
        {
            StreamParticles.SetActive(true);
            if (processing != null)
                StopCoroutine(processing);
            processing = StartCoroutine(PourSauceProcessing());
        }
        else
        {
            StreamParticles.SetActive(false);
        }

    }


    IEnumerator PourSauceProcessing()
    {
        while (Pouring)
        {
            SauceObject.localScale = new Vector3(SauceObject.localScale.x, SauceObject.localScale.y,
                                        SauceObject.localScale.z + EjectionSpeed * Time.deltaTime);

            // Quantity and stream length both change by EjectionSpeed per second.
            Quantity -= EjectionSpeed * Time.deltaTime;

            // Warns once when the bottle runs dry; PourSauce(false) clears Pouring, so the loop
            // ends.
            if (Quantity < 0.01f)
            {
                if (Pouring)
                    WarningText.warning.ShowWarning("Bottle Is Empty", 3f);
                PourSauce(false);
            }

            // Starts leveling when the depth exceeds the mean width by more than 0.1; the leveling
            // flag stops a second leveler starting.
            if (((SauceObject.localScale.z - ((SauceObject.localScale.x + SauceObject.localScale.y) / 2)) > 0.1f) && !leveling)
            {
                StartCoroutine(LevelTheSurface());
            }

            yield return null;
        }
    }

    /// <summary>
    /// Moves the depth excess into x and y at a rate set by viscosity until it is under 0.01: x and
    /// y each grow and z shrinks by the same step.
    /// </summary>
    IEnumerator LevelTheSurface()
    {
        leveling = true;

        Vector3 scale = SauceObject.localScale;
        float variation = SauceObject.localScale.z - ((SauceObject.localScale.x + SauceObject.localScale.y) / 2);

        while (variation > 0.01f)
        {
            SauceObject.localScale = new Vector3(SauceObject.localScale.x + variation * viscosity * Time.deltaTime,
                                                 SauceObject.localScale.y + variation * viscosity * Time.deltaTime,
                                                SauceObject.localScale.z - variation * viscosity * Time.deltaTime);
            variation = SauceObject.localScale.z - ((SauceObject.localScale.x + SauceObject.localScale.y) / 2);
            yield return null;
        }
        leveling = false;
    }

}
