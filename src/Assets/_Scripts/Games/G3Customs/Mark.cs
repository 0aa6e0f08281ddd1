/*
 * Pairs a person with an animator on a scene object.
 */
using Assets._Scripts.Games.G1Sort;
using UnityEngine;

namespace Assets._Scripts.Games.G3Customs
{
    class Mark : MonoBehaviour
    {
        public Persons Person;
        public Animator Animator;
    }
}
