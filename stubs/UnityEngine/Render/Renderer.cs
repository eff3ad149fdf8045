// Stand-in for UnityEngine (Unity engine core): Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Cloth.
namespace UnityEngine
{
    /// <summary>A renderer as state: its materials, whether it is enabled, and the bounds of its mesh.</summary>
    public class Renderer : Component
    {
        Material[] _sharedMaterials = new Material[0];
        bool _instanced;

        /// <summary>Whether the renderer is enabled (nothing is drawn either way).</summary>
        public bool enabled { get; set; } = true;

        /// <summary>The first material, shared with every renderer that uses it.</summary>
        public Material sharedMaterial
        {
            get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
            set
            {
                if (_sharedMaterials.Length == 0)
                {
                    _sharedMaterials = new Material[1];
                }
                _sharedMaterials[0] = value;
                _instanced = false;
            }
        }

        /// <summary>All materials, shared.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])_sharedMaterials.Clone(); }
            set
            {
                _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
                _instanced = false;
            }
        }

        /// <summary>The first material; reading it gives this renderer its own copy of the shared one.</summary>
        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                _instanced = true;
            }
        }

        /// <summary>All materials; reading them gives this renderer its own copies of the shared ones.</summary>
        public Material[] materials
        {
            get
            {
                Instance();
                return sharedMaterials;
            }
            set
            {
                sharedMaterials = value;
                _instanced = true;
            }
        }

        /// <summary>The world-space box around the renderer's mesh (a point at the position when it has none).</summary>
        public Bounds bounds
        {
            get
            {
                Mesh mesh = GetMesh();
                if (mesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = mesh.bounds;
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        /// <summary>The mesh this renderer shows, if any.</summary>
        internal virtual Mesh GetMesh()
        {
            return null;
        }

        void Instance()
        {
            if (_instanced)
            {
                return;
            }
            for (int i = 0; i < _sharedMaterials.Length; i++)
            {
                if (_sharedMaterials[i] != null)
                {
                    Material copy = new Material(_sharedMaterials[i]);
                    copy.name = _sharedMaterials[i].name + " (Instance)";
                    _sharedMaterials[i] = copy;
                }
            }
            _instanced = true;
        }
    }

    /// <summary>Renders the mesh of the MeshFilter beside it.</summary>
    public class MeshRenderer : Renderer
    {
        internal override Mesh GetMesh()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return filter == null ? null : filter.sharedMesh;
        }
    }

    /// <summary>Renders a skinned mesh (the mesh as state; no bones are posed).</summary>
    public class SkinnedMeshRenderer : Renderer
    {
        /// <summary>The mesh shown.</summary>
        public Mesh sharedMesh { get; set; }

        internal override Mesh GetMesh()
        {
            return sharedMesh;
        }
    }

    /// <summary>Holds the mesh that a MeshRenderer shows.</summary>
    public class MeshFilter : Component
    {
        bool _instanced;

        /// <summary>The mesh, shared with every filter that uses it.</summary>
        public Mesh sharedMesh { get; set; }

        /// <summary>The mesh; reading it gives this filter its own copy of the shared one.</summary>
        public Mesh mesh
        {
            get
            {
                if (!_instanced && sharedMesh != null)
                {
                    Mesh copy = sharedMesh.Copy();
                    copy.name = sharedMesh.name + " Instance";
                    sharedMesh = copy;
                    _instanced = true;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                _instanced = true;
            }
        }
    }

    /// <summary>Cloth simulation on a skinned mesh (a marker here; nothing is simulated).</summary>
    public class Cloth : Component
    {
    }
}
