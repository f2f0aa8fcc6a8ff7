/*
 * Builds and caches meshes that hold one triangle per cell of a totalWidth by totalHeight grid,
 * for screen effects. GetMeshes splits the cells into meshes of at most 21666 triangles, builds
 * each with GetMesh, and stores them in the static meshes array. A later call with the same cell
 * count returns that array as long as HasMeshes finds every entry present; any other call destroys
 * the old meshes first. Cleanup destroys the meshes and clears the array, so the next GetMeshes
 * call rebuilds them.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
/** Singleton which handles re-using meshes and allowing resizing of the mesh
 */
public class Triangles : MonoBehaviour {
    /// <summary>
    /// Shared by every caller; null until GetMeshes first runs, and null again after Cleanup.
    /// </summary>
    [System.NonSerialized]
    public static Mesh[] meshes;
    [System.NonSerialized]
    public static int currentTris;
    public static bool HasMeshes()
    {
        // A null array gives false, but an empty array counts as complete, because TrueForAll is
        // true when there are no elements.
        return meshes != null && System.Array.TrueForAll(meshes, mesh => null != mesh);
    }
    
    public static void Cleanup()
    {
        if (meshes == null) return;
        for (int i = 0; i < meshes.Length; i++)
        {
            if (null != meshes[i])
            {
                UnityEngine.Object.DestroyImmediate(meshes[i]);
                meshes[i] = null;
            }
        }
        meshes = null;
    }
    
    public static Mesh[] GetMeshes(int totalWidth, int totalHeight)
    {
        if (HasMeshes() && currentTris == totalWidth * totalHeight) return meshes;
        Cleanup();
        int maxTrisPerMesh = 21666;
        int totalTris = totalWidth * totalHeight;
        currentTris = totalTris;
        // Example: 320 by 240 gives 76800 triangles, so four meshes: three of 21666 triangles and
        // a last one of 11802.
        int totalMeshes = Mathf.CeilToInt(1.0f * totalTris / (1.0f * maxTrisPerMesh));
        meshes = new Mesh[totalMeshes];
        int meshIndex = 0;
        for (int offset = 0; offset < totalTris; offset += maxTrisPerMesh)
        {
            int triCount = Mathf.FloorToInt(Mathf.Clamp(totalTris - offset, 0, maxTrisPerMesh));
            meshes[meshIndex] = GetMesh(triCount, offset, totalWidth, totalHeight);
            meshIndex++;
        }
        return meshes;
    }
    
    public static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight)
    {
        Mesh m = new Mesh();
        m.hideFlags = HideFlags.DontSave;
        // Each triangle has its own three vertices, so a full mesh holds 64998 vertices.
        Vector3[] v = new Vector3[triCount * 3];
        Vector2[] uv = new Vector2[triCount * 3];
        Vector2[] uv2 = new Vector2[triCount * 3];
        int[] triangles = new int[triCount * 3];
        for (int i = 0; i < triCount; i++)
        {
            int offset = i * 3;
            int index = triOffset + i;
            // Cells are numbered row by row. With width 320 and height 240, index 330 gives column
            // 10 (u 0.03125) and row 1 (v1 1/240). index / totalWidth is already integer division.
            float u = Mathf.Floor(index % totalWidth) / totalWidth;
            float v1 = Mathf.Floor(index / totalWidth) / totalHeight;
            // All three corners share one position, the cell's grid point mapped to -1..1 at z 1,
            // so each triangle has no area as built. uv tells the corners apart, and uv2 carries
            // the cell position.
            Vector3 bl = new Vector3(u * 2.0f - 1.0f, v1 * 2.0f - 1.0f, 1.0f);
            v[offset + 0] = bl;
            v[offset + 1] = bl;
            v[offset + 2] = bl;
            uv[offset + 0] = new Vector2(0.0f, 0.0f);
            uv[offset + 1] = new Vector2(1.0f, 0.0f);
            uv[offset + 2] = new Vector2(0.0f, 1.0f);
            uv2[offset + 0] = new Vector2(u, v1);
            uv2[offset + 1] = new Vector2(u, v1);
            uv2[offset + 2] = new Vector2(u, v1);
            triangles[offset + 0] = offset + 0;
            triangles[offset + 1] = offset + 1;
            triangles[offset + 2] = offset + 2;
        }
        m.vertices = v;
        m.triangles = triangles;
        m.uv = uv;
        m.uv2 = uv2;
        return m;
    }
}
