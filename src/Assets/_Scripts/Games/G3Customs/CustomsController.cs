/*
 * Runs the customs game. It builds four quests, one per person's bag shape, shuffles them and
 * plays them one after another. Each quest has the family set up for its shape and then hands the
 * quest to the officer. The transporter's completion event moves on to the next quest, and after
 * the last one airport_dep loads. Dragged items are drawn above other sprites and are either taken
 * by the officer or sent back to where they were picked up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets._Scripts.All;
using Assets._Scripts.All.Abstract.Interfaces;
using static Assets._Scripts.All.CrossSerings;
using Assets._Scripts.All.Sound;
using Assets._Scripts.All.Sounds;
using Assets._Scripts.Games.G1Sort;
using UnityEngine;
using Effect = Assets._Scripts.All.Sound.Effect;

namespace Assets._Scripts.Games.G3Customs
{
    class CustomsController : MonoBehaviour
    {
        public Interface Interface;

        public ItemContainer[] ItemsPrefabs;

        /// <summary>
        /// Static copy of ItemsPrefabs so prefabs can be looked up by item; cleared in OnDestroy so
        /// it does not outlive the scene.
        /// </summary>
        public static ItemContainer[] ItemContainers;

        public List<Quest> Quests;

        private Vector3 _pos;
        private MoveSelectable<Item> _moveItem;

        private IEnumerator<Quest> _questsEnumerator;

        public void Start()
        {
            InitMoveItem();
            ItemContainers = ItemsPrefabs;
            Music.Volume = 0.2f;
            // InitQuest must run before the enumerator is taken, because it replaces the Quests
            // list.
            InitQuest();
            _questsEnumerator = Quests.GetEnumerator();
            NewLevel();

            Interface.Transporter.OnQuestCompleted += NewLevel;

			GoogleAnalytics.Instance.LogScreen("G3Customs");
        }

        public void OnDestroy()
        {
            ItemContainers = null;
        }

        private void NewLevel()
        {
            if (_questsEnumerator.MoveNext())
            {
                var quest = _questsEnumerator.Current;
                Interface.PeppasFamily.StartInit(quest.Shape, () => Interface.Officer.InitQuest(quest));
            }
            else
            {
                StartCoroutine(_Win());
            }
        }

        private IEnumerator _Win()
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            yield return Application.LoadLevelAsync("airport_dep");
        }

        private void Update()
        {
            _moveItem.MoveItem();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ManagerGoogle.Instance.ShowFullscreenBanner();
                Application.LoadLevel("Menu");
            }
        }

        private void InitQuest()
        {
            Quests = new List<Quest>();
            for (int i = 0; i < 4; i++)
            {
                // Casts 0 to 3 to Persons, so the first four Persons values each get one quest.
                Quests.Add(new Quest(CrossBags.GetBagShape((Persons) i)));
            }

            Quests.Shuffle();
            // After the shuffle, the quest that plays last is the bugged one.
            Quests.Last().IsBugged = true;
        }

        private void InitMoveItem()
        {
            _moveItem = new MoveSelectable<Item>();
            _moveItem.OnMouseButtonDown += item =>
                {
                    _pos = item.transform.position;
                    var render = item.GetComponent<SpriteRenderer>();
                    render.sortingLayerName = "Default";
                    // Order 11 keeps the picked item above the scene while dragging; a rejected
                    // drop restores order 0, but an accepted one keeps 11.
                    render.sortingOrder = 11;

                };

            _moveItem.OnMouseButtonUp += item =>
                {
                    if (!Interface.Officer.PutItem(item))
                    {
                        Effects.Play(Effect.back_bag);
                        item.GoTo(_pos);
                        var render = item.GetComponent<SpriteRenderer>();
                        render.sortingLayerName = "Default";
                        render.sortingOrder = 0;
                    }
                    else
                    {
                        Effects.Play(Effect.bag);
                    }
                };
        }

        public void Menu()
        {
            Application.LoadLevel("Menu");
        }

        [Serializable]
        public class ItemContainer
        {
            public Items Item;
            public GameObject Prefab;
        }
    }
}
