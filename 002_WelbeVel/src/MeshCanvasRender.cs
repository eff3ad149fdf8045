/*
 * Draws a Mesh asset as a UI Graphic: OnPopulateMesh turns a prefix of the mesh's triangle list
 * into UI vertices, centered on the mesh bounds and scaled by lol. UpdateScale separately returns
 * a scaled copy of the mesh.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


[ExecuteInEditMode]
[RequireComponent(typeof(CanvasRenderer))]
public class MeshCanvasRender : Graphic {
    public Mesh mesh;

    public int hoi;
    public Vector3 Scale = Vector3.one;
    public float lol = 1;

    /// <summary>
    /// Returns a new clone with each vertex scaled by Scale about the origin, e.g. Scale (2,1,1)
    /// maps (1,1,0) to (2,1,0); the assigned mesh is left unchanged.
    /// </summary>
    public Mesh UpdateScale() {
        Mesh workMesh = Instantiate(mesh);
        Vector3[] vertices = new Vector3[workMesh.vertices.Length];
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Scale);

        for (int i = 0; i < vertices.Length; ++i) {
            Vector3 vector = mesh.vertices[i];
            vector = matrix.MultiplyPoint3x4(vector);
            vertices[i] = vector;
        }

        workMesh.vertices = vertices;
        workMesh.RecalculateBounds();
        return workMesh;
    }


    protected override void OnPopulateMesh(VertexHelper vh) {
        vh.Clear();
        var vertices = mesh.vertices;
        var indices = mesh.triangles;
        var normals = mesh.normals;
        var uvs = mesh.uv;
        var vList = new List<UIVertex>(indices.Length);
        UIVertex v;

        // Only the first hoi triangle indices are emitted, one vertex per index, each three
        // making a triangle; hoi must not exceed indices.Length.
        for (int i = 0; i < hoi; i++) {
            v = new UIVertex();
            var index = indices[i];

            // Centering on the bounds puts the mesh's middle at the pivot; e.g. center (0,1,0),
            // vertex (1,2,0) and lol 100 give (100,100,0).
            v.position = (vertices[index] - mesh.bounds.center) * lol;
            v.uv0 = uvs[index];
            v.normal = normals[index];
            vh.AddVert(v);
            // Each index gets its own vertex, so vertex numbers equal i and every third one closes
            // a triangle from the last three.
            if (i % 3 == 2)
                vh.AddTriangle(i - 2, i - 1, i);
        }
    }

    protected override void Awake() {
        base.Awake();

        GetComponent<CanvasRenderer>().SetMaterial(material, null);
    }
}
