/*
 * A bug that drops from a bag to a floor point, then walks left until its x reaches -8.5 and
 * destroys itself. Clicking it flips it over, leaves it for one to three seconds, rights it and
 * sets it walking again. The block flag ignores further clicks until that sequence finishes.
 */
using System.Collections;
using Assets._Scripts.All;
using Assets._Scripts.All.Sound;
using UnityEngine;
using Effect = Assets._Scripts.All.Sound.Effect;

namespace Assets._Scripts.Games.G3Customs
{
    class Bug : MonoBehaviour
    {
        private bool block;
        public Animator Animator;
        private Vector3 floor = new Vector3(4.5f, -3.2f);
        private Vector3 _targetPos = new Vector3(-8.5f, -3.2f);

        public void InitBug()
        {
            Animator.enabled = true;
        }

        public void DropFromBag()
        {
            Feature.MoveTowardsTo(transform, floor, 5f, (() => StartCoroutine(_Run())));
        }

        public void BugDestroy()
        {
            Destroy(gameObject);
        }

        public void OnMouseDown()
        {
            if (block) return;
            block = true;

            
            // Stopping all coroutines halts the walk so the bug stays in place while upside down.
            StopAllCoroutines();
            Animator.Play(AnimState.bug_upside_down.ToString());
            try
            {
                Effects.Play(Effect.bug);
            }
            catch { print("UIIIII"); };
            Feature.Invoke(Random.Range(1f, 3f), (() =>
                {
                    // Unity's null check returns early if the animator or bug was destroyed during
                    // the wait.
                    if (!Animator) return;
                    Animator.Play(AnimState.bug_downside_up.ToString());
                    Feature.Invoke(0.2f, () =>
                        {
                            try
                            {
                                Animator.Play(AnimState.bug_walk.ToString());
                                StartCoroutine(_Run());
                                block = false;
                            }
                            catch
                            {
                            }
                        });
                }));
        }
        

        private IEnumerator _Run()
        {
            // Only x is compared; floor and target share the same y, so the bug moves 4 units per
            // second straight along the floor.
            while (Mathf.Abs(transform.position.x - _targetPos.x) > 0.01f)
            {
                transform.position = Vector2.MoveTowards(transform.position, _targetPos, 4*Time.deltaTime);
                yield return null;
            }

            BugDestroy();
        }

        private enum AnimState
        {
            bug_walk,
            bug_upside_down,
            bug_upside_down_idle,
            bug_downside_up,
        }
    }
}
