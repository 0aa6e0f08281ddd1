// Stand-in for the DOTween library (DG.Tweening): fades, punches and looping sequences that really run over frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart
    }

    public class Tween
    {
        internal Object Target;
        internal float Duration;
        internal float Elapsed;
        internal Action Begin;
        internal Action<float> Apply;
        internal bool Killed;

        /// <summary>
        /// Takes no complete argument here; DOTween's Kill(bool complete = false) can first jump
        /// the tween to its end.
        /// </summary>
        public void Kill()
        {
            Killed = true;
        }

        internal virtual bool Update(float delta)
        {
            if (Elapsed == 0 && Begin != null) Begin();
            Elapsed += delta;
            Apply(Duration <= 0 ? 1 : Mathf.Clamp01(Elapsed / Duration));
            return Elapsed >= Duration;
        }

        internal virtual void Rewind()
        {
            Elapsed = 0;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();
        private int _loops = 1;
        private int _current;

        public Sequence Append(Tween tween)
        {
            DOTween.Playing.Remove(tween);
            _tweens.Add(tween);
            return this;
        }

        /// <summary>
        /// loopType is ignored, and LoopType has only Restart here, while DOTween also supports
        /// Yoyo and Incremental loops.
        /// </summary>
        public Sequence SetLoops(int loops, LoopType loopType)
        {
            _loops = loops;
            return this;
        }

        internal override bool Update(float delta)
        {
            while (_current < _tweens.Count)
            {
                if (_tweens[_current].Target == null) return true;
                if (!_tweens[_current].Update(delta)) return false;
                delta = 0;
                _current++;
            }
            if (_loops > 0 && --_loops == 0) return true;
            Rewind();
            return false;
        }

        internal override void Rewind()
        {
            _current = 0;
            foreach (var tween in _tweens) tween.Rewind();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Playing = new List<Tween>();
        private static Runner _runner;

        public static Sequence Sequence()
        {
            return (Sequence) Start(new Sequence());
        }

        internal static Tween Play(Object target, float duration, Action begin, Action<float> apply)
        {
            return Start(new Tween {Target = target, Duration = duration, Begin = begin, Apply = apply});
        }

        private static Tween Start(Tween tween)
        {
            if (!_runner)
            {
                Playing.Clear();
                var runnerObject = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(runnerObject);
                _runner = runnerObject.AddComponent<Runner>();
            }
            Playing.Add(tween);
            return tween;
        }

        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                foreach (var tween in Playing.ToList())
                {
                    if (tween.Killed || (tween.Target == null && !(tween is Sequence)) || tween.Update(Time.deltaTime)) Playing.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            var start = 0f;
            return DOTween.Play(target, duration, () => start = target.color.a, t =>
            {
                var color = target.color;
                color.a = Mathf.Lerp(start, endValue, t);
                target.color = color;
            });
        }

        /// <summary>
        /// elasticity is ignored here and in DOPunchRotation; in DOTween it sets how far the punch
        /// swings back past the start.
        /// </summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity = 1)
        {
            var start = Vector3.zero;
            return DOTween.Play(target, duration, () => start = target.localScale,
                t => target.localScale = start + punch * (Mathf.Sin(t * vibrato * Mathf.PI) * (1 - t)));
        }

        public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity = 1)
        {
            var start = Vector3.zero;
            return DOTween.Play(target, duration, () => start = target.localEulerAngles,
                t => target.localEulerAngles = start + punch * (Mathf.Sin(t * vibrato * Mathf.PI) * (1 - t)));
        }
    }
}
