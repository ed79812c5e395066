/*
 * Pulses the material's alpha between min and max using PingPong(0.8 × time, max − min); for
 * example, min 0.2 and max 0.6 rises from 0.2 to 0.6 in 0.5 seconds and then falls back.
 */
using UnityEngine;

public class ShaderAlhaAnimation : MonoBehaviour
{
    [Range(0, 1)]
    public float min, max;
    private Material material;
    private Color color;
    private float range;

    // Use this for initialization
    void Start()
    {
        material = GetComponent<MeshRenderer>().material;
        color = material.GetColor("_Color");
        range = max - min;
    }

    void FixedUpdate()
    {
        color.a = min + Mathf.PingPong(0.8f * Time.time, range);
        material.SetColor("_Color", color);
    }
}
