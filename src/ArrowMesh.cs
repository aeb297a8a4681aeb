/*
 * Builds a flat arrow mesh once at startup and hands it to this object's MeshFilter. The tip sits
 * at the origin and points along +x, and the shape lies in the XY plane. A short triangular head
 * leads back to a rectangular shaft.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))] 
public class ArrowMesh : MonoBehaviour
{
    float width = 0.5f;
    float length = 1.0f;
    float point = 0.1f;

    void Start()
    {
        // Vertex 0 is the tip and vertices 1 and 2 end the head at x = -point. Vertices 3 and 4
        // end the shaft at x = -length. With the default values the head is 0.1 long, the shaft
        // ends at x = -1, and both run from y = -0.25 to 0.25.
        Vector3[] vertices = new Vector3[]
        { 
            new Vector3(0, 0, 0), new Vector3(-point, -0.5f * width, 0),
            new Vector3(-point, 0.5f * width, 0),
            new Vector3(-length, -0.5f * width, 0),
            new Vector3(-length, 0.5f * width, 0)
        };

        Vector2[] uvs = new Vector2[vertices.Length];
        
        for( int q = 0; q < uvs.Length; ++q ) {
        	// The UVs are the raw XY coordinates, so u runs from -length to 0 rather than over
        	// 0..1.
        	uvs[q] = new Vector2(vertices[q].x, vertices[q].y);
        }
        
        Vector3[] normals = new Vector3[vertices.Length];
        
        for( int q = 0; q < normals.Length; ++q) {
        	normals[q] = Vector3.back;
        }
        
        // The first triangle is the head. The next two fill the rectangle between the head base
        // and the shaft end.
        int[] triangles = { 0, 2, 1, 1, 2, 3, 2, 4, 3 };

        Mesh mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;

        // Vertices must be assigned before triangles, because Unity checks the triangle indices
        // against the current vertex count.
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.normals = normals;
    }
}
