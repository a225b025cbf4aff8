// Stand-in for DOTween: DOTweenAnimation (played, rewound and paused by the game; its onComplete
// event) and the DOMoveX shortcut. Tweens advance with the frames, move or run for their duration,
// then fire their completion.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration, elapsed;
        internal bool playing;
        internal Object target;
        internal System.Action<float> update;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Play(Tween t)
        {
            if (t.elapsed >= t.duration) t.elapsed = 0;
            t.playing = true;
            if (!tweens.Contains(t)) tweens.Add(t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.target || !t.playing)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                // Progress here grows linearly with time, while DOTween's default ease is OutQuad.
                t.update?.Invoke(System.Math.Min(1, t.elapsed / t.duration));
                if (t.elapsed < t.duration) continue;
                t.playing = false;
                tweens.Remove(t);
                if (t.onComplete != null) EngineLoop.Guard(() => t.onComplete());
            }
        }

        internal static void Clear() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.position.x;
            Tweener t = new Tweener { duration = duration, target = target };
            t.update = k =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(start + (endValue - start) * k, p.y, p.z);
            };
            DOTween.Play(t);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1;
        public string id = "";
        public bool autoPlay;
        public UnityEvent onComplete = new UnityEvent();
        Tween tween;

        /// <summary>
        /// This tween has no update, so playing it only counts time and then fires onComplete,
        /// whereas the real component animates its target.
        /// </summary>
        Tween Animation => tween ??= new Tween { duration = duration, target = this, onComplete = () => onComplete.Invoke() };

        void Start()
        {
            if (autoPlay) DOPlay();
        }

        /// <summary>Plays from where it stands, or from the start once it has completed.</summary>
        public void DOPlay() => DOTween.Play(Animation);

        /// <summary>Plays every animation of this object that has this id.</summary>
        public void DOPlayById(string id)
        {
            foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
                if (a.id == id) a.DOPlay();
        }

        public void DORewind()
        {
            Animation.elapsed = 0;
            Animation.playing = false;
        }

        public void DOPause() => Animation.playing = false;
    }
}
