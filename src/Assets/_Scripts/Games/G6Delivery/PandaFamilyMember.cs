/*
 * A panda that, every 3 to 15 seconds, takes a bag from the Transporter through GetPeppasBag,
 * plays a sound and an animation, and slides the bag next to itself. It keeps no reference to the
 * bag, so it can take again on every cycle.
 */
using System;
using System.Collections;
using Assets._Scripts.All;
using Assets._Scripts.All.Sound;
using Assets._Scripts.Games.G1Sort;
using UnityEngine;
using Effect = Assets._Scripts.All.Sound.Effect;

namespace Assets._Scripts.Games.G6Delivery
{
    public class PandaFamilyMember : MonoBehaviour
    {
        public Transporter Transporter;

        Animator _animator;

        void Awake()
        {
            this._animator = GetComponent<Animator>();
        }

        void Start()
        {
            StartCoroutine(this._PandaIntellect());
        }

        void OnDestroy()
        {

        }

        IEnumerator _PandaIntellect()
        {
            while (true)
            {
                var time = Time.time + UnityEngine.Random.Range(3f, 15f);
                while (time > Time.time)
                    yield return null;

                var bag = Transporter.GetPeppasBag(transform.position);
                if (bag == null || bag.IsMove)
                    continue;

                Effects.Play(Effect.win_baggage);

                Transporter.GetBag(bag);

                bag.IsMove = true;

                // Persons.Null means the bag has no owner, so no outline is drawn.
                if (bag.Persons != Persons.Null)
                    bag.RedOutline();

                _animator.Play(AnimState.take_bag.ToString());

                // The collider is off during the slide and is turned back on only when the move
                // finishes.
                bag.GetComponent<BoxCollider>().enabled = false;

                var offset = bag.GetComponent<SpriteRenderer>().sprite.bounds.extents;
                // Negating y puts the bag left of and above the pivot, e.g. extents (0.5, 0.3)
                // give a target of position + (-0.5, 0.3); z becomes 0, so the target keeps the
                // panda's z.
                offset = new Vector3(offset.x, -offset.y);

                Feature.MoveTowardsTo (bag.transform, this.transform.position - offset, 7, () => {
                    bag.IsMove = false;
                    bag.GetComponent<BoxCollider>().enabled = true;
                });
            }
        }

        enum AnimState
        {
            idle,
            take_bag,
        }
    }
}
