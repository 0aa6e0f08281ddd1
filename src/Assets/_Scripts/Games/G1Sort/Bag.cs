/*
 * A bag that persists across scene loads and belongs to one `Person`. `Awake` fetches the bag
 * shape for that person. `AddItem` accepts a dropped item only when the item's position is inside
 * the bag sprite's bounds and the item targets this person.
 */
using Assets._Scripts.All;
using UnityEngine;

namespace Assets._Scripts.Games.G1Sort
{
    public class Bag : MonoBehaviour
    {
        public Persons Person;
        private CrossSerings.CrossBags.Shape _shape;

        public void Awake()
        {
            _shape = CrossSerings.CrossBags.InitBagShape(Person);
            DontDestroyOnLoad(this);
        }

        public bool AddItem(Item item)
        {
            // Both conditions must hold; otherwise nothing changes. On acceptance the item is
            // flagged as bagged, and both the sprite and the item are stored on the shape.
            if (!GetComponent<SpriteRenderer>().bounds.Contains(item.transform.position) ||
                item.TargetPerson != Person) return false;
            item.IsInBag = true;
            _shape.Sprite = GetComponent<SpriteRenderer>().sprite;
            _shape.Items.Add(item.ThisItem);
            return true;
        }
    }
}
