// Stand-in for UnityEngine (Unity engine core): Material, Shader.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader, known by name only.</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();

        Shader()
        {
        }

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!_byName.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                _byName[name] = shader;
            }
            return shader;
        }
    }

    /// <summary>A material as state: a shader and its values by property name.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        /// <summary>A material with that shader and no values set.</summary>
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        /// <summary>A copy of another material's shader and values.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, float> pair in source._floats) _floats[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Color> pair in source._colors) _colors[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Vector4> pair in source._vectors) _vectors[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Texture> pair in source._textures) _textures[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Vector2> pair in source._offsets) _offsets[pair.Key] = pair.Value;
        }

        /// <summary>The shader.</summary>
        public Shader shader { get; set; }

        /// <summary>The "_Color" value.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>The "_MainTex" texture.</summary>
        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>Sets a float value.</summary>
        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        /// <summary>A float value (0 when unset).</summary>
        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>Sets a colour value.</summary>
        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        /// <summary>A colour value (clear black when unset).</summary>
        public Color GetColor(string name)
        {
            Color value;
            return _colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        /// <summary>Sets a texture.</summary>
        public void SetTexture(string name, Texture value)
        {
            _textures[name] = value;
        }

        /// <summary>A texture (null when unset).</summary>
        public Texture GetTexture(string name)
        {
            Texture value;
            return _textures.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>Sets a texture's offset.</summary>
        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }

    }
}
