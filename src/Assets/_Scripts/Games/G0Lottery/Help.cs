/*
 * A `MonoBehaviour` whose only member, a private `IEnumerator` method, returns null.
 */
using System.Collections;
using Assets._Scripts.All;
using UnityEngine;

namespace Assets._Scripts.Games.G0Lottery
{
    internal class Help : MonoBehaviour
    {
        private IEnumerator _PlayHelp()
        {
            return null;
        }
    }
}
