/*
 * Gathers the active Item components under this object once, in Awake. IsAllInBag and
 * DisableAllItems then work on that fixed array.
 */
using System.Linq;
using UnityEngine;

namespace Assets._Scripts.Games.G1Sort
{
    /// <summary>
    /// Holds the items to pack: every Item under it.
    /// </summary>
    public class ItemSelector : MonoBehaviour
    {
        public Item[] Items { get; private set; }

        public bool IsAllInBag
        {
            // An empty array counts as all in the bag.
            get { return Items.All(item => item.IsInBag); }
        }

        private void Awake()
        {
            Items = GetComponentsInChildren<Item>();
        }

        public void DisableAllItems()
        {
            foreach (var item in Items)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
