/*
 * Handles dragging of T objects; MoveItem must be called every frame. A press raycasts through the
 * main camera to find a T. While the button is held, the selected object follows the finger and
 * OnMouseButton fires each frame; on release, OnMouseButtonUp fires and the object is unselected.
 * Each instance tracks its own selection and its own last press.
 */
using System;
using Assets._Scripts.All.Abstract.Interfaces;
using UnityEngine;

namespace Assets._Scripts.All
{
    /// <summary>
    /// Drags a T pressed through its 3D collider with the finger, keeping its z; where T is marked
    /// [Selectable(DoubleClicked = true)], a second press on it soon after is a double click instead.
    /// </summary>
    public class MoveSelectable<T> where T : MonoBehaviour, ISelectable
    {
        private const float DoubleClickTime = 0.5f;
        /// <summary>
        /// Read once per closed type from T's attribute.
        /// </summary>
        private static readonly bool DoubleClicked = IsDoubleClicked();

        private T _selected;
        private T _lastPressed;
        private float _lastPressTime;

        public event Action<T> OnMouseButtonDown;
        public event Action<T> OnMouseButton;
        public event Action<T> OnMouseButtonUp;
        public event Action<T> OnDoubleClick;

        public void MoveItem()
        {
            if (Input.GetMouseButtonDown(0)) Press();
            if (_selected == null) return;

            if (Input.GetMouseButton(0))
            {
                var finger = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Follows the finger in x and y, keeping its own depth.
                _selected.transform.position = new Vector3(finger.x, finger.y, _selected.transform.position.z);
                Raise(OnMouseButton, _selected);
            }
            else
            {
                var released = _selected;
                // Cleared before the event and UnSelect run, so the next frame starts with nothing
                // selected.
                _selected = null;
                Raise(OnMouseButtonUp, released);
                released.UnSelect();
            }
        }

        private void Press()
        {
            RaycastHit hit;
            // Only 3D colliders within 500 units are hit.
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 500)) return;
            var pressed = hit.collider.GetComponent<T>();
            if (pressed == null) return;

            pressed.Select();
            // Select runs on every press; presses on the same object at 1.0 s and 1.3 s make a
            // double click, which starts no drag and clears _lastPressed, so a third press becomes
            // a fresh press.
            if (DoubleClicked && pressed == _lastPressed && Time.time - _lastPressTime < DoubleClickTime)
            {
                _lastPressed = null;
                Raise(OnDoubleClick, pressed);
                return;
            }
            _lastPressed = pressed;
            _lastPressTime = Time.time;
            _selected = pressed;
            Raise(OnMouseButtonDown, pressed);
        }

        private static void Raise(Action<T> handler, T selectable)
        {
            if (handler != null) handler(selectable);
        }

        private static bool IsDoubleClicked()
        {
            var attributes = typeof(T).GetCustomAttributes(typeof(SelectableAttribute), true);
            return attributes.Length > 0 && ((SelectableAttribute) attributes[0]).DoubleClicked;
        }
    }
}
