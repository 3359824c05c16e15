/*
 * Builds a pyramid mesh drawn as thin borders when the component starts, in edit mode too, with
 * the apex at the local origin and a square base at z = 1. Each face becomes a rim of strips from
 * a getEdges overload, one for triangles and one for quads. Each overload returns unshared
 * vertices in triangle order, with every triangle repeated in reverse winding so the rim shows
 * from both sides. Start joins the five faces into one array, indexes it sequentially and gives it
 * to a new Mesh on the object's MeshFilter.
 */
using UnityEngine;

[ExecuteInEditMode]
public class edgesFromScript : MonoBehaviour
{
    Mesh mesh;
    /// <summary>
    /// Fraction of the way each corner moves inward to form the inner rim, not a world-space
    /// distance.
    /// </summary>
    float width = 0.02f;

    /// <summary>
    /// Triangle version returns 36 vertices: three edge strips of two triangles each (18 vertices),
    /// then the same 18 mirrored.
    /// </summary>
    Vector3[] getEdges(float width, Vector3 A_vect3, Vector3 B_vect3, Vector3 C_vect3)
    {
        Vector3[] vertices;
        vertices = new Vector3[6 * 6];

        // Each inner corner moves the fraction width from its corner toward the midpoint of the
        // opposite side. Example: width 0.02, A (0,0,0), B (0.5,0.5,1), C (-0.5,0.5,1); the
        // midpoint of BC is (0,0.5,1), so A' is (0,0.01,0.02).
        Vector3 A_prime_vect3 = A_vect3 + width * ((B_vect3 + C_vect3) / 2.0f - A_vect3);
        Vector3 B_prime_vect3 = B_vect3 + width * ((A_vect3 + C_vect3) / 2.0f - B_vect3);
        Vector3 C_prime_vect3 = C_vect3 + width * ((A_vect3 + B_vect3) / 2.0f - C_vect3);

        // 000 A
        vertices[0] = A_vect3;
        // The strip along AB is the quad A, A', B', B split into two triangles that share the A–B'
        // diagonal.
        vertices[1] = A_prime_vect3;
        vertices[2] = B_prime_vect3;

        vertices[3] = A_vect3;
        vertices[4] = B_prime_vect3;
        vertices[5] = B_vect3;

        // 001 B
        vertices[6] = B_vect3;
        vertices[7] = B_prime_vect3;
        vertices[8] = C_prime_vect3;

        vertices[9] = B_vect3;
        vertices[10] = C_prime_vect3;
        vertices[11] = C_vect3;

        // 002 C
        vertices[12] = C_vect3;
        vertices[13] = C_prime_vect3;
        vertices[14] = A_prime_vect3;

        vertices[15] = C_vect3;
        vertices[16] = A_prime_vect3;
        vertices[17] = A_vect3;

        // 010 A
        vertices[35] = A_vect3;
        // Indices 18 to 35 hold indices 17 down to 0 in reverse, so each triangle reappears with
        // opposite winding and renders from the other side when back faces are culled.
        vertices[34] = A_prime_vect3;
        vertices[33] = B_prime_vect3;

        vertices[32] = A_vect3;
        vertices[31] = B_prime_vect3;
        vertices[30] = B_vect3;

        // 011 B
        vertices[29] = B_vect3;
        vertices[28] = B_prime_vect3;
        vertices[27] = C_prime_vect3;

        vertices[26] = B_vect3;
        vertices[25] = C_prime_vect3;
        vertices[24] = C_vect3;

        // 012 C
        vertices[23] = C_vect3;
        vertices[22] = C_prime_vect3;
        vertices[21] = A_prime_vect3;

        vertices[20] = C_vect3;
        vertices[19] = A_prime_vect3;
        vertices[18] = A_vect3;

        return vertices;
    }

    /// <summary>
    /// Quad version returns 48 vertices: four strips (24), then their mirror. Corners must be given
    /// in order around the quad so that A's opposite corner is C and B's is D.
    /// </summary>
    Vector3[] getEdges(float width, Vector3 A_vect3, Vector3 B_vect3, Vector3 C_vect3, Vector3 D_vect3)
    {
        Vector3[] vertices;
        vertices = new Vector3[8 * 6];

        // Each inner corner moves the fraction width along the diagonal toward the opposite
        // corner. Example on the base: A (0.5,-0.5,1), C (-0.5,0.5,1) and width 0.02 give A'
        // (0.48,-0.48,1).
        Vector3 A_prime_vect3 = A_vect3 + width * (C_vect3 - A_vect3);
        Vector3 B_prime_vect3 = B_vect3 + width * (D_vect3 - B_vect3);

        Vector3 C_prime_vect3 = C_vect3 + width * (A_vect3 - C_vect3);
        Vector3 D_prime_vect3 = D_vect3 + width * (B_vect3 - D_vect3);

        // 000 A
        vertices[0] = A_vect3;
        vertices[1] = A_prime_vect3;
        vertices[2] = B_prime_vect3;

        vertices[3] = A_vect3;
        vertices[4] = B_prime_vect3;
        vertices[5] = B_vect3;

        // 001 B
        vertices[6] = B_vect3;
        vertices[7] = B_prime_vect3;
        vertices[8] = C_prime_vect3;

        vertices[9] = B_vect3;
        vertices[10] = C_prime_vect3;
        vertices[11] = C_vect3;

        // 002 C
        vertices[12] = C_vect3;
        vertices[13] = C_prime_vect3;
        vertices[14] = D_prime_vect3;

        vertices[15] = C_vect3;
        vertices[16] = D_prime_vect3;
        vertices[17] = D_vect3;

        // 003 D
        vertices[18] = D_vect3;
        vertices[19] = D_prime_vect3;
        vertices[20] = A_prime_vect3;

        vertices[21] = D_vect3;
        vertices[22] = A_prime_vect3;
        vertices[23] = A_vect3;

        // 010 A
        vertices[47] = A_vect3;
        vertices[46] = A_prime_vect3;
        vertices[45] = B_prime_vect3;

        vertices[44] = A_vect3;
        vertices[43] = B_prime_vect3;
        vertices[42] = B_vect3;

        // 011 B
        vertices[41] = B_vect3;
        vertices[40] = B_prime_vect3;
        vertices[39] = C_prime_vect3;

        vertices[38] = B_vect3;
        vertices[37] = C_prime_vect3;
        vertices[36] = C_vect3;

        // 012 C
        vertices[35] = C_vect3;
        vertices[34] = C_prime_vect3;
        vertices[33] = D_prime_vect3;

        vertices[32] = C_vect3;
        vertices[31] = D_prime_vect3;
        vertices[30] = D_vect3;

        // 013 D
        vertices[29] = D_vect3;
        vertices[28] = D_prime_vect3;
        vertices[27] = A_prime_vect3;

        vertices[26] = D_vect3;
        vertices[25] = A_prime_vect3;
        vertices[24] = A_vect3;

        return vertices;
    }

    // Use this for initialization
    void Start()
    {
        // The base lies at distance 1, so 0.5 gives a view of 2*atan(0.5), about 53.13 degrees,
        // both ways.
        float halfHeight = 0.5f;
        float halfWidth = 0.5f;

        // one_vect3 is the apex; two to five are base corners going round the square in one
        // direction.
        Vector3 one_vect3 = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 two_vect3 = new Vector3(halfWidth, halfHeight, 1.0f);
        Vector3 three_vect3 = new Vector3(-halfWidth, halfHeight, 1.0f);
        Vector3 four_vect3 = new Vector3(-halfWidth, -halfHeight, 1.0f);
        Vector3 five_vect3 = new Vector3(halfWidth, -halfHeight, 1.0f);

        mesh = new Mesh();
        // Fails if the object has no MeshFilter.
        GetComponent<MeshFilter>().mesh = mesh;

        //Face 1
        Vector3[] edge1 = getEdges(width, one_vect3, two_vect3, three_vect3);

        //Face 2
        Vector3[] edge2 = getEdges(width, one_vect3, three_vect3, four_vect3);

        //Face 3
        Vector3[] edge3 = getEdges(width, one_vect3, four_vect3, five_vect3);

        //Face 4
        Vector3[] edge4 = getEdges(width, one_vect3, five_vect3, two_vect3);

        //Face 5
        Vector3[] edge5 = getEdges(width, five_vect3, four_vect3, three_vect3, two_vect3);

        // verts together
        Vector3[] mesh_verts = new Vector3[edge1.Length * 4 + edge5.Length];
        // Side faces each add 36 vertices and the base 48, so mesh_verts holds 4 * 36 + 48 = 192.
        // This loop relies on all four side arrays having edge1's length.
        for (int i = 0; i < edge1.Length; i++)
        {
            mesh_verts[0 * edge1.Length + i] = edge1[i];
            mesh_verts[1 * edge1.Length + i] = edge2[i];
            mesh_verts[2 * edge1.Length + i] = edge3[i];
            mesh_verts[3 * edge1.Length + i] = edge4[i];
        }
        for (int i = 0; i < (edge5.Length); i++)
        {
            mesh_verts[4 * edge1.Length + i] = edge5[i];
        }

        // Triangles 
        int[] mesh_tris = new int[mesh_verts.Length];
        // The index list is just 0..191, so every three consecutive vertices form one triangle and
        // no vertex is shared. RecalculateNormals then gives flat normals, with each triangle and
        // its mirrored copy facing opposite ways.
        for (int i = 0; i < mesh_verts.Length; i++)
        {
            mesh_tris[i] = i;
        }

        // UVs
        Vector2[] mesh_uvs = new Vector2[mesh_verts.Length];
        for (int i = 0; i < mesh_uvs.Length; i++)
        {
            // Every UV is (0,0), so all vertices sample the same texture point.
            mesh_uvs[i] = new Vector2(0.0f, 0.0f);
        }

        // Fill mesh
        mesh.vertices = mesh_verts;
        // Vertices are assigned before triangles because Unity rejects triangle indices that point
        // past the current vertex array.
        mesh.uv = mesh_uvs;
        mesh.triangles = mesh_tris;
        mesh.RecalculateNormals();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
