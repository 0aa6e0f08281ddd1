/*
 * Collects the Bag components of this object's children at start and offers a dropped item to the
 * bags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets._Scripts.Games.G1Sort
{
    class Bags : MonoBehaviour
    {
        private readonly List<Bag> _bags = new List<Bag>();
        public List<Bag> BagList { get { return _bags; } }

        private void Start()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                _bags.Add(transform.GetChild(i).GetComponent<Bag>());
            }
        }

        public bool AddItem(Item item)
        {
            // Count walks the whole list, so every bag is offered the item; true means at least
            // one accepted it.
            return _bags.Count(b => b.AddItem(item)) > 0;
        }
    }
}
