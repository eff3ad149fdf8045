// Stand-in for UnityEngine (Unity UI modules): Canvas, CanvasGroup, CanvasRenderer, UIVertex.
namespace UnityEngine
{
    /// <summary>The root of a UI tree. Nothing is drawn, so there is no layout to bring up to date.</summary>
    public sealed class Canvas : Behaviour
    {
        /// <summary>Brings every canvas's layout up to date; there is no layout here, so nothing changes.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    /// <summary>Alpha, interactability and raycast blocking shared by a UI subtree.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        /// <summary>Opacity of the subtree, from 0 to 1.</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        /// <summary>Whether the Selectables in the subtree accept input.</summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        /// <summary>Whether groups above this one are ignored.</summary>
        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }
    }

    /// <summary>Holds the colour and material a Graphic would be drawn with.</summary>
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private Material m_Material;
        private Texture m_Texture;

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }

        public float GetAlpha()
        {
            return m_Color.a;
        }

        public void SetMaterial(Material material, Texture texture)
        {
            m_Material = material;
            m_Texture = texture;
        }

        public Material GetMaterial()
        {
            return m_Material;
        }
    }

    /// <summary>One vertex of a UI mesh.</summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
    }
}
