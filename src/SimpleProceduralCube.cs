using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a unit cube spanning 0..1 on each axis, so its pivot sits at one corner rather than the
/// centre.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SimpleProceduralCube : MonoBehaviour
{
    // Use this for initialization
    void Start() 
    {
        MeshFilter mf = this.gameObject.GetComponent<MeshFilter>();
        Mesh mesh = new Mesh ();
        mf.mesh = mesh;
        
        // Four vertices per face (24 in all) instead of 8 shared corners, so each face gets its
        // own full UV square and RecalculateNormals gives flat per-face normals.
        Vector3[] vertices = new Vector3[] 
        {
            //Front
            new Vector3(0, 0, 0), // Left, Bottom, Front
            new Vector3(1, 0, 0), // Right, Bottom, Front
            new Vector3(1, 1, 0), // Right, Top, Front
            new Vector3(0, 1, 0), // Left, Top, Front
            //Right
            new Vector3(1, 0, 0), // Right, Bottom, Front
            new Vector3(1, 0, 1), // Right, Bottom, Back
            new Vector3(1, 1, 1), // Right, Top, Back
            new Vector3(1, 1, 0), // Right, Top, Front
            //Back
            new Vector3(1, 0, 1), // Right, Bottom, Back
            new Vector3(0, 0, 1), // Left, Bottom, Back
            new Vector3(0, 1, 1), // Left, Top, Back
            new Vector3(1, 1, 1), // Right, Top, Back
            //Left
            new Vector3(0, 0, 1), // Left, Bottom, Back
            new Vector3(0, 0, 0), // Left. Bottom, Front
            new Vector3(0, 1, 0), // Left, Top, Front
            new Vector3(0, 1, 1), // Left, Top Back
            //Top
            new Vector3(0, 1, 0), // Left, Top, Front
            new Vector3(1, 1, 0), // Right, Top, Front
            new Vector3(1, 1, 1), // Right, Top, Back
            new Vector3(0, 1, 1), // Left, Top, Back
            //Bottom
            new Vector3(0, 0, 0), // Left. Bottom, Front
            new Vector3(0, 0, 1), // Left, Bottom, Back
            new Vector3(1, 0, 1), // Right, Bottom, Back
            new Vector3(1, 0, 0), // Right, Bottom, Front
        };
        mesh.vertices = vertices;

        //Create the mesh triangles
        //The order of the vertices is important. The vertices need
        //to be added in a clockwise order.
        //There are two triangles for each side (6 sides) so there will be
        //12 triangles in the triangles array
        int faceCount = 6;
        List<int> triangles = new List<int>();
        List<Vector2> uvvertices = new List<Vector2> ();
            
        for (int i = 0; i < faceCount; i++)
        {
            // Face i owns vertices i*4 .. i*4+3; for example, Back is face 2 and uses vertices 8
            // to 11.
            int firstVertex = i * 4; //0, 4, 8, 12, 16, 20
            // Each quad is split along its corner 0 to corner 2 diagonal into (0,2,1) and (0,3,2).
            triangles.Add(0 + firstVertex);
            triangles.Add(2 + firstVertex);
            triangles.Add(1 + firstVertex);
            triangles.Add(0 + firstVertex);
            triangles.Add(3 + firstVertex);
            triangles.Add(2 + firstVertex);

            // UV corners follow each face's vertex order (bottom-left, bottom-right, top-right,
            // top-left), so the whole texture lands on every face.
            uvvertices.Add (new Vector2 (0, 0));
            uvvertices.Add (new Vector2 (1, 0));
            uvvertices.Add (new Vector2 (1, 1));
            uvvertices.Add (new Vector2 (0, 1));
        }

        // Triangles are set after the vertices because Unity rejects indices past the current
        // vertex count.
        mesh.triangles = triangles.ToArray ();
        mesh.uv = uvvertices.ToArray ();
        GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));

        // Normals need the triangles, so this runs after they are assigned.
        mesh.RecalculateNormals ();
        mesh.RecalculateBounds ();

        mesh.Optimize ();
    }
}
