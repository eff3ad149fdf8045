// Stand-in for UnityEngine.UI (Unity UI package): Graphic, MaskableGraphic, VertexHelper.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the UI visuals: colour, material and raycast target as state. Nothing is drawn.
    /// CrossFadeColor and CrossFadeAlpha fade the CanvasRenderer's colour, as Unity does.
    /// </summary>
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        private Coroutine m_ColorTween;

        /// <summary>The base colour of the graphic.</summary>
        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>Whether the graphic can be the target of pointer raycasts.</summary>
        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        /// <summary>The material set on the graphic, or null for the default UI material.</summary>
        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        /// <summary>Applies the material's values; nothing is drawn here, so the base does nothing.</summary>
        protected virtual void UpdateMaterial()
        {
        }

        /// <summary>The RectTransform of the graphic's object.</summary>
        public RectTransform rectTransform
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                return rt != null ? rt : GetComponent<RectTransform>();
            }
        }

        /// <summary>The CanvasRenderer on the graphic's object, added if missing.</summary>
        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        /// <summary>Fills the vertex buffer for drawing; called by nothing here, as nothing is drawn.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        /// <summary>Fades the CanvasRenderer colour to targetColor over duration seconds.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        /// <summary>Fades the CanvasRenderer colour, its RGB and/or alpha, over duration seconds.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha)
            {
                return;
            }

            CanvasRenderer cr = canvasRenderer;
            Color start = cr.GetColor();
            if (!useRGB)
            {
                targetColor = new Color(start.r, start.g, start.b, targetColor.a);
            }
            else if (!useAlpha)
            {
                targetColor = new Color(targetColor.r, targetColor.g, targetColor.b, start.a);
            }

            if (m_ColorTween != null)
            {
                StopCoroutine(m_ColorTween);
                m_ColorTween = null;
            }

            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                cr.SetColor(targetColor);
                return;
            }

            m_ColorTween = StartCoroutine(FadeColor(cr, start, targetColor, duration, ignoreTimeScale));
        }

        /// <summary>Fades the CanvasRenderer alpha to alpha over duration seconds.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        private IEnumerator FadeColor(CanvasRenderer cr, Color start, Color target, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                cr.SetColor(Color.Lerp(start, target, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }

            cr.SetColor(target);
            m_ColorTween = null;
        }
    }

    /// <summary>A Graphic that a Mask may clip; masking is not simulated.</summary>
    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }
    }

    /// <summary>Collects the vertices a Graphic builds in OnPopulateMesh.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount
        {
            get { return m_Vertices.Count; }
        }

        public int currentIndexCount
        {
            get { return m_Indices.Count; }
        }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void AddVert(UIVertex v)
        {
            m_Vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Vertices[i];
        }
    }
}
