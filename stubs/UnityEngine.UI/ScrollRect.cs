// Stand-in for UnityEngine.UI (Unity UI package): ScrollRect, CanvasScaler.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scrolls its content inside its viewport: normalizedPosition places the content so that
    /// (0,0) shows its bottom-left and (1,1) its top-right. Dragging and inertia are not simulated.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;

        /// <summary>The scrolled content, a child of the viewport.</summary>
        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        /// <summary>The visible area; the ScrollRect's own RectTransform when unset.</summary>
        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        /// <summary>The scroll position on each axis, from 0 to 1.</summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalizedPosition(0), GetNormalizedPosition(1)); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        private RectTransform viewRect
        {
            get
            {
                if (m_Viewport != null)
                {
                    return m_Viewport;
                }

                RectTransform rt = transform as RectTransform;
                return rt != null ? rt : GetComponent<RectTransform>();
            }
        }

        // Content bounds in the viewport's space, assuming the content is the viewport's child
        // with no rotation or scale.
        private float ContentMin(int axis)
        {
            return m_Content.localPosition[axis] + m_Content.rect.min[axis];
        }

        private float GetNormalizedPosition(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }

            Rect view = viewRect.rect;
            float contentMin = ContentMin(axis);
            float hiddenLength = m_Content.rect.size[axis] - view.size[axis];
            if (hiddenLength <= 0f)
            {
                return view.min[axis] > contentMin ? 1f : 0f;
            }

            return (view.min[axis] - contentMin) / hiddenLength;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }

            Rect view = viewRect.rect;
            float hiddenLength = m_Content.rect.size[axis] - view.size[axis];
            float contentMinPosition = view.min[axis] - value * hiddenLength;
            float offset = contentMinPosition - ContentMin(axis);
            if (Mathf.Abs(offset) > 0.01f)
            {
                Vector2 anchored = m_Content.anchoredPosition;
                anchored[axis] += offset;
                m_Content.anchoredPosition = anchored;
            }
        }
    }

    /// <summary>Scales a canvas to the screen; the scale is the canvas transform's scale, as set.</summary>
    public class CanvasScaler : UIBehaviour
    {
    }
}
