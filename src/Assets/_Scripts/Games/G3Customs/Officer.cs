using System.Collections.Generic;
using System.Linq;
using Assets._Scripts.All.Sound;
using Assets._Scripts.All.Sounds;
using Assets._Scripts.Games.G1Sort;
using UnityEngine;

namespace Assets._Scripts.Games.G3Customs
{
    /// <summary>
    /// Lays the scanned bag's items out on the table for the player to pack back; once all are back,
    /// the transporter carries the bag away. In the bugged quest the bug comes out of the bag.
    /// </summary>
    class Officer : MonoBehaviour
    {
        public SpriteRenderer Bag;
        public Transform Table;
        public float Step = 1.5f;
        public Bug Bug;
        public Transporter Transporter;

        private readonly List<Item> _items = new List<Item>();

        public void InitQuest(Quest quest)
        {
            Effects.Play(Effect.scaner_on);
            VoiceController.Play(Voices.ppLetSeeWhatInsideTheBag);
            for (var i = 0; i < quest.Shape.Items.Count; i++)
            {
                var container = CustomsController.ItemContainers.First(c => c.Item == quest.Shape.Items[i]);
                var item = ((GameObject) Instantiate(container.Prefab)).GetComponent<Item>();
                item.transform.position = Table.position + new Vector3(i * Step, 0);
                _items.Add(item);
            }

            if (!quest.IsBugged) return;
            VoiceController.Play(Voices.mpAhaIfoundAtowaway);
            Bug.gameObject.SetActive(true);
            Bug.transform.position = Bag.transform.position;
            Bug.InitBug();
            Bug.DropFromBag();
        }

        public bool PutItem(Item item)
        {
            if (!_items.Contains(item) || !Bag.bounds.Contains(item.transform.position)) return false;
            _items.Remove(item);
            Destroy(item.gameObject);
            if (_items.Count == 0) Transporter.CarryAway(Bag.transform);
            return true;
        }
    }
}
