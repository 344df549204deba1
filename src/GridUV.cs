/*
 * Generates planar UV coordinates for the mesh on this object once at start, so that a texture
 * repeats every 8 units of the mesh's local coordinates. Each triangle is checked for an axis on
 * which its three vertices agree, and the matching helper projects the other two coordinates into
 * a UV. A triangle that is constant in neither x nor z falls back to the z/x projection.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GridUV : UnityEngine.MonoBehaviour
{
    public virtual Vector2 noYUV(int[] tris, int i, Vector3[] vertices)
    {
        // Dividing by 8 makes one texture tile span 8 units; e.g. a vertex at z 4 and x 16 gets
        // the UV (0.5, 2).
        return new Vector2(vertices[tris[i]].z / 8, vertices[tris[i]].x / 8);
    }

    public virtual Vector2 noXUV(int[] tris, int i, Vector3[] vertices)
    {
        return new Vector2(vertices[tris[i]].z / 8, vertices[tris[i]].y / 8);
    }
    
    public virtual Vector2 noZUV(int[] tris, int i, Vector3[] vertices)
    {
        return new Vector2(vertices[tris[i]].y / 8, vertices[tris[i]].x / 8);
    }
    
    public virtual void Start()
    {
        Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        Vector3[] vertices = mesh.vertices;
        // Sized to the vertex count because mesh.uv needs one entry per vertex.
        Vector2[] uvs = new Vector2[vertices.Length];
        int[] tris = mesh.triangles;
        
        for (int i = 0; i < tris.Length; i = checked(i + 3))
        {
            Vector3 p1 = vertices[tris[i]];
            Vector3 p2 = vertices[tris[checked(i + 1)]];
            Vector3 p3 = vertices[tris[checked(i + 2)]];
            // Each flag is true when the triangle's vertices differ on that axis, so !noX means
            // all three share one x and the triangle lies in a plane of constant x.
            bool noX = p1.x != p2.x || p1.x != p3.x;
            bool noY = p1.y != p2.y || p1.y != p3.y;
            bool noZ = p1.z != p2.z || p1.z != p3.z;
            if (!noX)
            {
                // A vertex shared by several triangles keeps the UV written by the last triangle
                // that uses it, and a vertex that no triangle references stays at (0, 0).
                uvs[tris[i]] = noXUV(tris, i, vertices);
                uvs[tris[checked(i + 1)]] = noXUV(tris, checked(i + 1), vertices);
                uvs[tris[checked(i + 2)]] = noXUV(tris, checked(i + 2), vertices);
            }
            else
            {
                // Reached only when x varies. A triangle with constant z is projected onto y and
                // x, and every other triangle, sloped ones included, onto z and x.
                if (!noZ)
                {
                    uvs[tris[i]] = noZUV(tris, i, vertices);
                    uvs[tris[checked(i + 1)]] = noZUV(tris, checked(i + 1), vertices);
                    uvs[tris[checked(i + 2)]] = noZUV(tris, checked(i + 2), vertices);
                }
                else
                {
                    uvs[tris[i]] = noYUV(tris, i, vertices);
                    uvs[tris[checked(i + 1)]] = noYUV(tris, checked(i + 1), vertices);
                    uvs[tris[checked(i + 2)]] = noYUV(tris, checked(i + 2), vertices);
                }
            }
        }
        mesh.uv = uvs;
    }
    
    public virtual void Main()
    {
    }
}
