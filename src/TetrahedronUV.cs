/*
 * Rebuilds the MeshFilter's shared mesh as a four-faced solid when Rebuild is called; Start and
 * Update are empty, so nothing else changes the mesh. sharedVertices chooses between four corners
 * used by every face, so recalculated normals are averaged and shading looks smooth, and twelve
 * vertices, three per face, which give flat faces and a separate UV triangle per face.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshFilter))]
public class TetrahedronUV : MonoBehaviour
{
    public bool sharedVertices;

    public void Rebuild()
    {
        MeshFilter meshFilter;
        Mesh sharedMesh;

        meshFilter = GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            Debug.LogError("MeshFilter not found!");
            return;
        }

        // Create the vertices.
        Vector3 p0 = new Vector3(0f, 0f, 0.0f);
        Vector3 p1 = new Vector3(1f, 0f, 0.0f);
        Vector3 p2 = new Vector3(0.5f, 0f, Mathf.Sqrt(0.75f));
        // The base p0, p1, p2 is a unit equilateral triangle in y = 0, and p3 sits above its
        // centroid (z = 0.866 / 3 ≈ 0.289) at height √0.75 ≈ 0.866.
        Vector3 p3 = new Vector3(0.5f, Mathf.Sqrt(0.75f), Mathf.Sqrt(0.75f) * 1.0f / 3.0f);

        // Get the mesh referenced by the MeshFilter.
        sharedMesh = meshFilter.sharedMesh;
        // With no mesh assigned, a new one is set through mesh and then read back through
        // sharedMesh, so the rest of the method works on one object.
        if (sharedMesh == null)
        {
            meshFilter.mesh = new Mesh();
            sharedMesh = meshFilter.sharedMesh;
        }

        // Make sure we are starting from scratch.
        sharedMesh.Clear();

        if (this.sharedVertices)
        {
            // Setup the mesh.
            sharedMesh.vertices = new Vector3[] { p0, p1, p2, p3 };
            sharedMesh.triangles = new int[] {0, 1, 2, 0, 2, 3, 2, 1, 3, 
                                              0, 3, 1 };
            sharedMesh.uv = new Vector2[] { new Vector2(0f, 0f), 
                                            new Vector2(1f, 0f),
                                            new Vector2(0f, 1f), 
                                            new Vector2(1f, 1f) };
        }
        else
        {   // Separate vertices per face
            // Setup the mesh.
            sharedMesh.vertices = new Vector3[] { p0, p1, p2, p0, p2, p3, 
                                                  p2, p1, p3, p0, p3, p1 };
            sharedMesh.triangles = new int[] { 0, 1, 2, 3, 4, 5,
                                               6, 7, 8, 9, 10, 11 };

            Vector2 u0 = new Vector2(0.0f, 0.0f);
            Vector2 u1 = new Vector2(0.5f, 0.0f);
            Vector2 u2 = new Vector2(0.25f, Mathf.Sqrt(0.75f) / 2.0f);
            Vector2 u3 = new Vector2(0.75f, Mathf.Sqrt(0.75f) / 2.0f);
            Vector2 u4 = new Vector2(0.5f, Mathf.Sqrt(0.75f));
            Vector2 u5 = new Vector2(1.0f, 0.0f);

            // The UVs lie on a net about 1 wide and 0.866 tall; u1, u2 and u3 form the centre
            // triangle, and each face uses three of u0 to u5.
            sharedMesh.uv = new Vector2[] { u2, u1, u3, u2, u3, u4, 
                                            u2, u1, u0, u1, u3, u5 };
        }
            sharedMesh.RecalculateNormals();
        sharedMesh.RecalculateBounds();

        sharedMesh.Optimize();
    }

    private void Start()
    {
    }

    private void Update()
    {

    }
}
