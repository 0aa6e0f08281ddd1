/*
 * A family member that holds at most one bag, either one dropped on it or one it takes itself.
 * AddBag accepts a bag only when it lies within reach, no bag is held yet, the bag is not moving
 * and its Persons matches this member's; it then parents the bag and slides it on top. When
 * Persons is Henry, a coroutine also pulls bags from the Transporter on a random timer. Bag and
 * BagIsAdded are the shared state: AddBag sets both, while Henry's coroutine sets only Bag and
 * clears it through the bag's OnUnselect event.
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
    public class EvdavioFamilyMember : MonoBehaviour
    {
        public Persons Persons;
        public Transporter Transporter;
        [HideInInspector]
        public Bag Bag;

        Animator _animator;

        public bool BagIsAdded
        {
            get;
            private set;
        }

        void Awake()
        {
            this._animator = GetComponent<Animator>();
        }

        void Start()
        {
            if (this.Persons == Persons.Henry)
                StartCoroutine(this._HenryIntellect());
        }

        void OnDestroy()
        {

        }

        public bool AddBag(Bag bag)
        {
            // IsMove rejects a bag still flying, such as one Henry is carrying.
            if (!CanAdd(bag) || bag.IsMove) return false;
            if (bag.Persons != Persons)
                return false;

            this.Bag = bag;
            BagIsAdded = true;

            bag.Stop();
            bag.IsPlay = false;

            var boxCollider = bag.GetComponent<BoxCollider>();
            boxCollider.enabled = false;
            bag.transform.parent = transform;
            // The two-argument Vector3 keeps x and y and sets z to 0.
            bag.transform.position = new Vector3(bag.transform.position.x, bag.transform.position.y);
            // The target sits above this member's pivot by half the sprite height plus 0.1, with z
            // -0.01 so the bag draws in front; speed is 2.
            Feature.MoveTowardsTo(bag.transform, transform.position + new Vector3(0, bag.SpriteRenderer.sprite.bounds.extents.y + 0.1f, -0.01f), 2f, null);

            return true;
        }

        /// <summary>
        /// Adds the bag.
        /// </summary>
        /// <returns>1- add | 0 - can add | -1 - fail</returns>
        /// <param name="bag">Bag.</param>
        public int TryAddBag(Bag bag)
        {
            // AddBag runs first, so after a success Bag is set and CanAdd is false, but 1 is still
            // returned; 0 means in range with an empty slot yet refused, for example a wrong
            // Persons or a moving bag.
            var added = AddBag(bag);
            var can = CanAdd(bag);

            if (added)
                return 1;

            if (can)
                return 0;

            return -1;
        }

        private bool CanAdd(Bag bag)
        {
            // Distance is measured in the XY plane; reach is under 2 units.
            return Vector2.Distance(bag.transform.position, transform.position) < 2 && !BagIsAdded && Bag == null;
        }

        IEnumerator _HenryIntellect()
        {
            while (true)
            {
                // Each cycle waits a random 3 to 15 seconds, checking once per frame.
                var time = Time.time + UnityEngine.Random.Range(3f, 15f);
                while (time > Time.time)
                    yield return null;

                if (Bag != null)
                    continue;

                var bag = Transporter.GetNotPeppasBag(transform.position);
                if (bag == null || bag.IsMove)
                    continue;

                Effects.Play(Effect.win_baggage);

                this._animator.Play(AnimState.take_bag.ToString());

                // Marks the bag as moving until the slide ends, so AddBag on any member refuses it
                // meanwhile.
                bag.IsMove = true;
                this.Bag = bag;

                bag.RedOutline();

                // The handler is what frees Henry for the next take.
                this.Bag.OnUnselect += () =>
                {
                    Bag = null;
                };

                Transporter.GetBag(bag);
                bag.transform.parent = transform;
                Feature.MoveTowardsTo(bag.transform, transform.position, 7, () => {
                    bag.IsMove = false;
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
