/*
 * Animates a visible water surface each frame: scrolls the main texture, and optionally wobbles
 * UVs on an 11-column vertex grid and bobs vertex heights.
 */
using UnityEngine;

public class WaterController : MonoBehaviour
{
	public MeshRenderer _renderer;
    public MeshFilter _meshFilter;
    public float offset;
    public float speed = 1;
    public Vector2 swimMovement;
    public bool uvAnim;
    public bool vertexAnim;

    float surface;
    bool playerIn;

    void Start()
    {
        // Replaces inspector assignments, so both components must sit on this object.
        _renderer = GetComponent<MeshRenderer>();
        _meshFilter = GetComponent<MeshFilter>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (_renderer.isVisible)
        {
            if (speed != 0)
            {
                // offset grows without bound; speed 1 scrolls one texture height per second.
                offset += speed * Time.deltaTime;
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
            }

            // UVs anim
            if (uvAnim)
            {
                byte quality = 11;
                float quadWidth = transform.localScale.x / quality;
                float quadHeight = transform.localScale.z / quality;

                // how strong the waves will be
                float amount = 0.08f;
                // The array is a copy; edits take effect only when assigned back.
                Vector2[] uv = _meshFilter.mesh.uv;

                for (int i = 0; i < uv.Length; i++)
                {
                    // get computed x and y based on time and index 
                    float computedX = (i % quality + Mathf.Sin(Time.time + i * 2) * amount) * quadWidth;
                    // Integer division gives the row and i%quality the column, so i=13 maps to
                    // column 2, row 1, before scaling.
                    float computedY = (Mathf.FloorToInt(i / quality) + Mathf.Cos(Time.time + i * 2) * amount) * quadHeight;

                    // update instance array
                    uv[i] = new Vector2(computedX, computedY);
                }

                // now set new arrays to the mesh
                _meshFilter.mesh.uv = uv;
            }

            // vertex anim
            if (vertexAnim)
            {
                Vector3[] verts = _meshFilter.mesh.vertices;
                for (int i = 0; i < verts.Length; i++)
                {
                    // Heights are replaced, not added, giving a ±0.2 wave shifted one radian per
                    // vertex index.
                    verts[i].y = Mathf.Sin(Time.time * 2 + i) * 0.2f;
                }

                _meshFilter.mesh.vertices = verts;
            }
        }
	}

  
}
