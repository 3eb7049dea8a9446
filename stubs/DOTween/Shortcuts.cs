// Stand-in for DOTween's shortcut extensions (DG.Tweening ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite, DOTweenModuleAudio): tweens on transforms, UI, sprites and audio.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.V(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.V(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.V(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.V(target, () => target.localPosition, v =>
            {
                Vector3 p = target.localPosition;
                p.x = Snap(v, snapping).x;
                target.localPosition = p;
            }, new Vector3(endValue, 0, 0), duration);

        // Fast turns each axis the short way; FastBeyond360 goes to the given angles as they are.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration,
                (a, b, x) => a + (mode == RotateMode.Fast ? new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z)) : b - a) * x);

        // Kills the tweens made from this target (not those inside sequences).
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration) =>
            DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration) =>
            DOTween.C(target, () => target.color, c => target.color = c, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration) =>
            DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.F(target, () => target.alpha, a => target.alpha = a, endValue, duration);
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration) =>
            DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            DOTween.C(target, () => target.color, c => target.color = c, endValue, duration);
    }

    public static class DOTweenModuleAudio
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration) =>
            DOTween.F(target, () => target.volume, v => target.volume = v, endValue, duration);
    }
}
