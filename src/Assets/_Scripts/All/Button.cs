using System;
using UnityEngine;

namespace Assets._Scripts.All
{
    /// <summary>
    /// Raises OnClick when tapped through its BoxCollider2D; with the collider off it takes no taps.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public event Action OnClick;

        private void OnMouseUpAsButton()
        {
            if (OnClick != null) OnClick();
        }
    }
}
