/*
 * An empty `MonoBehaviour` for the lottery game, with no fields or methods.
 */
using Assets._Scripts.All;
using Assets._Scripts.All.Sounds;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Scripts.Games.G0Lottery
{
    internal class Interface : MonoBehaviour
    {
    }
}
