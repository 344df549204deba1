using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class GridUV : UnityEngine.MonoBehaviour
{
    public virtual Vector2 noYUV(object tris, object i, object vertices)
    {
        return new Vector2(RuntimeServices.UnboxSingle((RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(vertices, "", new object[]{RuntimeServices.GetSlice(tris, "", new object[]{i})}), "z"), 8))), RuntimeServices.UnboxSingle((RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(vertices, "", new object[]{RuntimeServices.GetSlice(tris, "", new object[]{i})}), "x"), 8))));
    }

    public virtual Vector2 noXUV(object tris, object i, object vertices)
    {
        return new Vector2(RuntimeServices.UnboxSingle((RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(vertices, "", new object[]{RuntimeServices.GetSlice(tris, "", new object[]{i})}), "z"), 8))), RuntimeServices.UnboxSingle((RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(vertices, "", new object[]{RuntimeServices.GetSlice(tris, "", new object[]{i})}), "y"), 8))));
    }
    
    public virtual Vector2 noZUV(object tris, object i, object vertices)
    {
        return new Vector2(RuntimeServices.UnboxSingle((RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(vertices, "", new object[]{RuntimeServices.GetSlice(tris, "", new object[]{i})}), "y"), 8))), RuntimeServices.UnboxSingle((RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(vertices, "", new object[]{RuntimeServices.GetSlice(tris, "", new object[]{i})}), "x"), 8))));
    }
    
    public virtual void Start()
    {
        Mesh mesh = ((Mesh)(RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(GetComponent(typeof(MeshFilter)), "mesh"), typeof(Mesh))));
        Vector3[] vertices = mesh.vertices;
        Vector2[] uvs = new Vector2[((System.Array)(vertices)).Length];
        int[] tris = mesh.triangles;
        
        for (int i = 0; i < ((System.Array)(tris)).Length; i = checked(i + 3))
        {
            Vector3 p1 = vertices[tris[i]];
            Vector3 p2 = vertices[tris[checked(i + 1)]];
            Vector3 p3 = vertices[tris[checked(i + 2)]];
            bool noX = !(p1.x == p2.x);
            if (!noX)
            {
                noX = !(p1.x == p3.x);
            }
            bool noY = !(p1.y == p2.y);
            if (!noY)
            {
                noY = !(p1.y == p3.y);
            }
            bool noZ = !(p1.z == p2.z);
            if (!noZ)
            {
                noZ = !(p1.z == p3.z);
            }
            if (!noX)
            {
                ref Vector2 vector = ref uvs[tris[i]];
                vector = noXUV(tris, i, vertices);
                ref Vector2 value = ref uvs[tris[checked(i + 1)]];
                value = noXUV(tris, checked(i + 1), vertices);
                ref Vector2 vector2 = ref uvs[tris[checked(i + 2)]];
                vector2 = noXUV(tris, checked(i + 2), vertices);
            }
            else
            {
                if (!noZ)
                {
                    ref Vector2 value2 = ref uvs[tris[i]];
                    value2 = noZUV(tris, i, vertices);
                    ref Vector2 value3 = ref uvs[tris[checked(i + 1)]];
                    value3 = noZUV(tris, checked(i + 1), vertices);
                    ref Vector2 value4 = ref uvs[tris[checked(i + 2)]];
                    value4 = noZUV(tris, checked(i + 2), vertices);
                }
                else
                {
                    ref Vector2 value5 = ref uvs[tris[i]];
                    value5 = noYUV(tris, i, vertices);
                    ref Vector2 value6 = ref uvs[tris[checked(i + 1)]];
                    value6 = noYUV(tris, checked(i + 1), vertices);
                    ref Vector2 value7 = ref uvs[tris[checked(i + 2)]];
                    value7 = noYUV(tris, checked(i + 2), vertices);
                }
            }
        }
        mesh.uv = uvs;
    }
    
    public virtual void Main()
    {
    }
}
