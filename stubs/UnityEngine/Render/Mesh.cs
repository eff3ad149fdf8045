// Stand-in for UnityEngine (Unity engine core): Mesh.
namespace UnityEngine
{
    /// <summary>A mesh as data: vertices, triangles, normals, uvs and bounds. Array properties return copies, as in Unity.</summary>
    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        int[] _triangles = new int[0];
        Vector3[] _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];

        /// <summary>Vertex positions.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        /// <summary>Vertex indices, three a triangle; setting them recalculates the bounds.</summary>
        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set
            {
                _triangles = value == null ? new int[0] : (int[])value.Clone();
                RecalculateBounds();
            }
        }

        /// <summary>Vertex normals.</summary>
        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
            set { _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        /// <summary>Vertex texture coordinates.</summary>
        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        /// <summary>The local box around the vertices, as last calculated.</summary>
        public Bounds bounds { get; set; }

        /// <summary>Sets the bounds to the box around the vertices.</summary>
        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds box = new Bounds(_vertices[0], Vector3.zero);
            for (int i = 1; i < _vertices.Length; i++)
            {
                box.Encapsulate(_vertices[i]);
            }
            bounds = box;
        }

        /// <summary>A copy of this mesh's data.</summary>
        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name;
            copy._vertices = (Vector3[])_vertices.Clone();
            copy._triangles = (int[])_triangles.Clone();
            copy._normals = (Vector3[])_normals.Clone();
            copy._uv = (Vector2[])_uv.Clone();
            copy.bounds = bounds;
            return copy;
        }
    }
}
