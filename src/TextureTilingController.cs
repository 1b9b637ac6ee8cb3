/*
 * Runs in the editor too. It puts the chosen texture on the renderer's material and sets tiling
 * from the object's world scale. For example, a 512×256 texture (aspect 2) with textureToMeshZ 1
 * on a 4×2 object gives a tiling of 4/2 by 2/1, which is 2×2, so the texture keeps its
 * proportions.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureTilingController : MonoBehaviour {
    public Texture texture;
    public float textureToMeshZ = 1;
    Vector3 prevScale = Vector3.one;
    float prevTextureToMeshZ = -1;
	// Use this for initialization
	void Start ()
    {
        prevScale = gameObject.transform.lossyScale;
        prevTextureToMeshZ = textureToMeshZ;
        GetComponent<Renderer>().material.SetTexture("_MainTex", texture);

        UpdateTiling();
	}

    [ContextMenu("UpdateTiling")]
    public void UpdateTiling()
    {
        GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
        float aspectRatio = (float)texture.width / texture.height;
        float textureScaling = aspectRatio * textureToMeshZ;
        GetComponent<Renderer>().material.mainTextureScale = new Vector2(gameObject.transform.lossyScale.x / textureScaling, gameObject.transform.lossyScale.y / textureToMeshZ);
        
       
    }
}
