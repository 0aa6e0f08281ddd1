/*
 * An empty `MonoBehaviour` in the lottery game namespace, with no fields or methods.
 */
using System;
using Assets._Scripts.All;
using UnityEngine;
using Random = UnityEngine.Random;
using Assets._Scripts.All.Sounds;

namespace Assets._Scripts.Games.G0Lottery
{
    internal class LotteryController : MonoBehaviour
    {
    }
}
