/*
 * Owns every bag on the conveyor. Awake creates one bag per sprite under the "Track" child and
 * stops each of them. It marks four bags as belonging to family members, shuffles the list and
 * keeps a looping enumerator over it. Play drops a bag right away and starts a coroutine that
 * drops another every three seconds. A bag can be dropped only while it is in the transporter and
 * not already in _bagsOnScene, the list of bags currently on the belt. GetBag and
 * DropBagFromTransporter remove entries from that list, and AddBag puts them back. A bag that
 * finishes its path raises OnComplete, which stops it and frees it to be dispatched again.
 */
namespace Assets._Scripts.Games.G6Delivery
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using All;
    using G1Sort;
    using UnityEngine;

    public class Transporter : MonoBehaviour
    {
        public List<Sprite> BagSprites;

        public GameObject BagPrefab;
        public Transform[] Marks;
        private List<Bag> _bags;
        private List<Bag> _bagsOnScene;
        private float _trackPartWidth;
        private Transform _bagsTransform;
        private IEnumerator<Bag> _bagsEnumerator;
        private bool _isMove = true;
        private bool _isPlay;

        private void Awake()
        {
            BagsInit();
        }

        private void Start()
        {
            Play();
        }

        private void OnDestroy()
        {
        }

        /// <summary>
        /// Returns the first unmarked bag on the belt within 3 units (x and y only), or null. The
        /// bag is taken off the scene list and paused.
        /// </summary>
        public Bag GetNotPeppasBag(Vector3 pos)
        {
            var bag = _bagsOnScene
                .FirstOrDefault(b => Vector2.Distance(pos, b.transform.position) < 3 && b.Persons == Persons.Null && b.IsInTransporter);

            if (bag != null)
            {
                _bagsOnScene.Remove(bag);
                bag.Stop();
            }
            return bag;
        }

        /// <summary>
        /// Same as GetNotPeppasBag, but any owner is allowed and the reach is 2.2 units.
        /// </summary>
        public Bag GetPeppasBag(Vector3 pos)
        {
            var bag = _bagsOnScene
                .FirstOrDefault(b => Vector2.Distance(pos, b.transform.position) < 2.2f && b.IsInTransporter);

            if (bag != null)
            {
                _bagsOnScene.Remove(bag);
                bag.Stop();
            }
            return bag;
        }

        /// <summary>
        /// Clearing IsInTransporter makes GetNextBag skip this bag until AddBag restores it.
        /// </summary>
        public void GetBag(Bag bag)
        {
            _bagsOnScene.Remove(bag);
            bag.transform.parent = null;
            bag.IsInTransporter = false;
        }

        /// <summary>
        /// Bags still flying are ignored. The Contains check stops duplicates in the scene list.
        /// Bag.UnSelect re-enables the collider right after this call.
        /// </summary>
        public void AddBag(Bag bag)
        {
            if (bag.IsMove)
            {
                return;
            }
            if (!_bagsOnScene.Contains(bag))
            {
                _bagsOnScene.Add(bag);
            }
            bag.IsInTransporter = true;
            bag.transform.parent = _bagsTransform;
            var boxCollider = bag.GetComponent<BoxCollider>();
            boxCollider.enabled = false;
            bag.IsMove = false;
        }

        public void Stop()
        {
            _isPlay = false;
        }

        public void Play()
        {
            _isPlay = true;
            DropBagOnTransporter();
            StartCoroutine(_Play());
        }

        public void DropBagFromTransporter(Bag bag)
        {
            bag.Stop();
            _bagsOnScene.Remove(bag);
        }

        private Transform GetCloserTape(Bag bag)
        {
            return null;
        }


        private void BagsInit()
        {
            _bagsTransform = transform.FindChild("Track");
            _bags = new List<Bag>();
            _bagsOnScene = new List<Bag>();
            // SizeIndex cycles 0, 1, 2, 3, 0, and so on. For example, the sixth sprite gets 1,
            // which then picks its outline sprite.
            var sizeIndex = 0;
            foreach (var sprite in BagSprites)
            {
                var gObj = Instantiate(BagPrefab) as GameObject;
                gObj.transform.parent = _bagsTransform;
                gObj.transform.localPosition = Vector3.zero;
                var bag = gObj.GetComponent<Bag>();
                bag.SizeIndex = sizeIndex++;
                if (sizeIndex == 4)
                {
                    sizeIndex = 0;
                }
                bag.SpriteRenderer.sprite = sprite;
                _bags.Add(bag);
                bag.IsInTransporter = true;
                gObj.transform.localPosition = Vector3.zero;
                // Paused until DropBagOnTransporter calls Play on it.
                bag.Stop();
                bag.OnComplete += DropBagFromTransporter;
            }
            //Evdavio
            foreach (var bagItem in _bags)
            {
                bagItem.Persons = Persons.Null;
            }
#region BAGS
            // Needs at least 15 sprites and 4 Marks. Each mark becomes a child just in front of
            // its bag so it travels with it. Owners are set before Shuffle, so each owner stays
            // tied to the same sprite.
            _bags[1].Persons = Persons.Father;
            Marks[0].transform.parent = _bags[1].transform;
            Marks[0].transform.localPosition = new Vector3(0, 0, -0.002f);
            _bags[4].Persons = Persons.Mother;
            Marks[1].transform.parent = _bags[4].transform;
            Marks[1].transform.localPosition = new Vector3(0, 0, -0.002f);
            _bags[11].Persons = Persons.Evdavio;
            Marks[2].transform.parent = _bags[11].transform;
            Marks[2].transform.localPosition = new Vector3(0, 0, -0.002f);
            _bags[14].Persons = Persons.Henry;
            Marks[3].transform.parent = _bags[14].transform;
            Marks[3].transform.localPosition = new Vector3(0, 0, -0.002f);
#endregion
            _bags.Shuffle();
            _bagsEnumerator = _bags.GetEnumerator();
        }

        private void DropBagOnTransporter()
        {
            // Null means no bag is eligible, so nothing drops this tick.
            var bag = GetNextBag();
            if (bag == null)
            {
                return;
            }
            _bagsOnScene.Add(bag);
            bag.Play();
        }

        private Bag GetNextBag()
        {
            while (true)
            {
                // Checking up front that at least one bag is eligible keeps the loop from spinning
                // forever.
                if (_bags.Count(bag => bag.IsInTransporter && !_bagsOnScene.Contains(bag)) == 0)
                {
                    return null;
                }
                if (_bagsEnumerator.MoveNext())
                {
                    if (_bagsEnumerator.Current.IsInTransporter && !_bagsOnScene.Contains(_bagsEnumerator.Current))
                    {
                        return _bagsEnumerator.Current;
                    }
                }
                else
                {
                    // When the enumerator runs out, a new one starts from the head. For example,
                    // if only the first bag is eligible and the walk is at the end, the next pass
                    // returns it.
                    _bagsEnumerator.Dispose();
                    _bagsEnumerator = _bags.GetEnumerator();
                }
            }
        }

        private IEnumerator _Play()
        {
            // The first timed drop comes three seconds after Play. The loop ends once Stop clears
            // _isPlay.
            var time = Time.time + 3;
            while (_isPlay)
            {
                if (time < Time.time)
                {
                    time = Time.time + 3;
                    DropBagOnTransporter();
                }
                yield return null;
            }
        }
    }
}
