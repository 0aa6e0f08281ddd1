/*
 * Runs coroutines on one hidden Runner, created on first use and kept across scene loads, so
 * delays and moves outlive the scene that started them. MoveTowardsTo steps a fixed distance per
 * second toward the target. LerpTo closes a share of the remaining distance each frame and snaps
 * to the target once within epsilon. Either move stops if its transform is destroyed, and then
 * skips the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets._Scripts.All
{
    /// <summary>
    /// Delays and moves that run on one kept object, so they go on across scene loads; a move ends
    /// when its transform is destroyed.
    /// </summary>
    public static class Feature
    {
        private static Runner _runner;

        private static Runner Instance
        {
            get
            {
                // Unity's null check is also true after destruction, so a destroyed runner is
                // replaced.
                if (!_runner)
                {
                    var runnerObject = new GameObject("Feature");
                    Object.DontDestroyOnLoad(runnerObject);
                    _runner = runnerObject.AddComponent<Runner>();
                }
                return _runner;
            }
        }

        public static void Invoke(float seconds, Action action)
        {
            // The action runs after the delay even if the scene that scheduled it has gone.
            Instance.StartCoroutine(_Invoke(seconds, action));
        }

        public static void MoveTowardsTo(Transform transform, Vector3 target, float speed, Action onComplete)
        {
            Instance.StartCoroutine(_MoveTowardsTo(transform, target, speed, onComplete));
        }

        public static void LerpTo(Transform transform, Vector3 target, float speed, float epsilon, Action onComplete)
        {
            Instance.StartCoroutine(_LerpTo(transform, target, speed, epsilon, onComplete));
        }

        public static void RecursivelyAction(Transform transform, Action<Transform> action)
        {
            // Visits the parent before its children, depth first.
            action(transform);
            for (var i = 0; i < transform.childCount; i++)
            {
                RecursivelyAction(transform.GetChild(i), action);
            }
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                // j runs from 0 to i inclusive because the integer Random.Range excludes its top;
                // for 3 items, i = 2 swaps with one of 0..2, then i = 1 with 0..1.
                var j = Random.Range(0, i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        private static IEnumerator _Invoke(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        private static IEnumerator _MoveTowardsTo(Transform transform, Vector3 target, float speed, Action onComplete)
        {
            // Exact comparison works because MoveTowards lands exactly on the target once the step
            // covers the distance.
            while (transform && transform.position != target)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
                yield return null;
            }
            if (transform && onComplete != null) onComplete();
        }

        private static IEnumerator _LerpTo(Transform transform, Vector3 target, float speed, float epsilon, Action onComplete)
        {
            while (transform && Vector3.Distance(transform.position, target) > epsilon)
            {
                // Each frame moves speed × deltaTime of the remaining distance, e.g. speed 5 at
                // 0.02 s covers 10%, so the target is only reached through the snap below.
                transform.position = Vector3.Lerp(transform.position, target, speed * Time.deltaTime);
                yield return null;
            }
            if (!transform) yield break;
            transform.position = target;
            if (onComplete != null) onComplete();
        }

        private class Runner : MonoBehaviour
        {
        }
    }
}
