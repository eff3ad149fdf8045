/*
 * Ties the three menu hooks to serialized transform-effect settings. Open, close and disable each
 * hand their TransformEffect to PlayEffect, which subclasses override to animate.
 * TransformEffectFinish applies the end state and raises the finish event.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public abstract class MenuEffectTransform : MenuEffectBase {
        [Serializable]
        public class TransformEffect {
            public bool enable = true;
            public Ease Ease = Ease.Linear;
            public CoordinateType CoordinateType;
            public float Duration = 1;
            public float Delay;
            public Vector3 Coordinate;
            public ActiveState BeginState = ActiveState.Enable;
            public ActiveState FinishState = ActiveState.Disable;
            public bool WaitToFinish = false;

            public TransformEffect() {
            }

            public TransformEffect(ActiveState finishState) {
                FinishState = finishState;
            }
        }

        /// <summary>
        /// The open effect ends in None so the menu stays as it is once shown, while the default
        /// constructor ends an effect in Disable.
        /// </summary>
        public TransformEffect OpenEffect = new TransformEffect(ActiveState.None);
        public TransformEffect DisableEffect;
        public TransformEffect CloseEffect;
        
        protected bool waitforEffectToFinish;

        public override bool WaitforEffectToFinish {
            get { return waitforEffectToFinish; }
        }

        public override void MenuOpen() {
            PlayEffect(OpenEffect);
        }

        public override void MenuClose() {
            PlayEffect(CloseEffect);
        }

        public override void MenuDisable() {
            PlayEffect(DisableEffect);
        }

        public virtual void PlayEffect(TransformEffect transformEffect) {
        }

        protected virtual void TransformEffectFinish(TransformEffect Effect) {
            SetActiveState(Effect.FinishState);
            EffectFinish();
        }
    }
}
