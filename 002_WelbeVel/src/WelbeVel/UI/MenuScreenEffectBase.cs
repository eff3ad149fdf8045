/*
 * Base for full-screen shader effects drawn as a UI Graphic. The material is built from Shader on
 * first use and destroyed when the Graphic is disabled. FillScreen stretches the rect over its
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public abstract class MenuScreenEffectBase : Graphic {
        public Shader Shader;

        public override Material material {
            get {
                if (m_Material == null) {
                    m_Material = new Material(Shader);
                    // DontSave keeps the runtime material out of saved scenes; after OnDisable
                    // destroys it, the next access builds a new one.
                    m_Material.hideFlags = HideFlags.DontSave;
                }

                return m_Material;
            }
        }

        protected override void OnDisable() {
            base.OnDisable();
            if (m_Material != null)
                DestroyImmediate(m_Material);
        }

        public void FillScreen() {
            if (rectTransform == null)
                return;

            rectTransform.localScale = Vector3.one;
            rectTransform.localRotation = Quaternion.identity;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.pivot = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.anchoredPosition3D = Vector3.zero;
        }
    }
}
