/*
 * Moves the menu's transform with DOTween to the coordinate of the effect being played, switching
 * the object on or off at start and end as the effect says.
 */
using DG.Tweening;
using UnityEngine;

namespace WelbeVel.UI {
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    public class MenuEffectLocation : MenuEffectTransform {
        protected Tweener tweener;

        protected override void IniEffect() {
            base.IniEffect();

            // Starting at the close position means the first open tween moves in from there.
            if (CloseEffect.enable) {
                if (CloseEffect.CoordinateType == CoordinateType.Local)
                    myTransform.localPosition = CloseEffect.Coordinate;
                else
                    myTransform.position = CloseEffect.Coordinate;
            }
        }

        public override void PlayEffect(TransformEffect transformEffect) {
            // A disabled effect is not waited on, whatever the last played one asked.
            if (!transformEffect.enable) {
                waitforEffectToFinish = false;
                return;
            }

            SetActiveState(transformEffect.BeginState);

            // Killing the previous tween stops an interrupted move from fighting the new one or
            // firing its completion later.
            if (tweener != null)
                tweener.Kill();

            if (transformEffect.CoordinateType == CoordinateType.Local)
                tweener = myTransform.DOLocalMove(transformEffect.Coordinate, transformEffect.Duration);
            else
                tweener = myTransform.DOMove(transformEffect.Coordinate, transformEffect.Duration);

            tweener.SetEase(transformEffect.Ease);
            // Runs independently of Time.timeScale.
            tweener.SetUpdate(true);
            tweener.SetDelay(transformEffect.Delay);


            // Completion applies FinishState and raises OnEffectFinish.
            tweener.OnComplete(() => {
                TransformEffectFinish(transformEffect);
            });

            waitforEffectToFinish = transformEffect.WaitToFinish;
        }
    }
}
