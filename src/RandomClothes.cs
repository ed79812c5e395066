/*
 * At Start, gives one material of the first child SkinnedMeshRenderer a random main texture and a
 * random emission texture.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RandomClothes : MonoBehaviour
{
    public int matInd;
    public Texture[] textures;

    // Use this for initialization
    void Start()
    {
        // The two picks are separate, so main and emission can differ; matInd must be a valid
        // material index.
        GetComponentInChildren<SkinnedMeshRenderer>().materials[matInd].SetTexture("_MainTex",
                                                        textures[Random.Range(0, textures.Length)]);
        GetComponentInChildren<SkinnedMeshRenderer>().materials[matInd].SetTexture("_EmissionMap",
                                                        textures[Random.Range(0, textures.Length)]);
    }
}
