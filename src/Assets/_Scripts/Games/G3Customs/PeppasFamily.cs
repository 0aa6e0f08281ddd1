/*
 * Remembers the bag's starting position in Awake. Each StartInit sets the bag's sprite from the
 * shape and puts the bag back at that position. It then hands the bag's movement toward the
 * scanner, with the onScanner callback, to Feature.MoveTowardsTo.
 */
using System;
using Assets._Scripts.All;
using UnityEngine;

namespace Assets._Scripts.Games.G3Customs
{
    /// <summary>
    /// Brings each bag from where it starts onto the scanner.
    /// </summary>
    class PeppasFamily : MonoBehaviour
    {
        public SpriteRenderer Bag;
        public Transform Scanner;
        public float Speed = 5;
        private Vector3 _start;

        private void Awake()
        {
            _start = Bag.transform.position;
        }

        public void StartInit(CrossSerings.CrossBags.Shape shape, Action onScanner)
        {
            Bag.sprite = shape.Sprite;
            Bag.transform.position = _start;
            Feature.MoveTowardsTo(Bag.transform, Scanner.position, Speed, onScanner);
        }
    }
}
