/*
 * `InputBase` is the base for touchable objects: its handlers return false unless overridden, and
 * a focus flag sets which dispatch path reaches the object. `InputManager` is a scene singleton.
 * `Process` is called each frame by a scene controller after `Init`. It returns to the menu when
 * an "exit"-tagged 3D collider is clicked. Unless locked, it routes the first touch's phase to
 * focused objects and to the `InputBase` under the touch, and tracks the touch's world position
 * and per-frame delta.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputBase : MonoBehaviour
{
    /// <summary>
    /// Set only by subclasses. `Touch` dispatches to an object only when this flag matches the
    /// requested mode. Focused objects therefore hear only from the focus list, and unfocused ones
    /// only from the raycast.
    /// </summary>
    protected bool focus;

    public bool IsFocused()
    {
        return focus;
    }

    public virtual bool OnTouchDown(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchUp(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchMove(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchExit(Vector2 point)
    {
        return false;
    }
}

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    public LayerMask touchInputMask;

    private List<InputBase> focused;
    private Vector2 touchPosition, prevTouchPosition, deltaPosition;
    private bool lockTouchListener;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        focused = new List<InputBase>();
        lockTouchListener = false;
        touchPosition = new Vector2();
        prevTouchPosition = new Vector2();
        deltaPosition = new Vector2();
    }

    public void Release()
    {
        focused.Clear();
        lockTouchListener = false;
    }

    public void LockListener(bool _lock)
    {
        lockTouchListener = _lock;
    }

    public bool IsListenerLocked()
    {
        return lockTouchListener;
    }

    public Vector2 GetTouchPosition()
    {
        return touchPosition;
    }

    public Vector2 GetDeltaPosition()
    {
        return deltaPosition;
    }

    public bool HasFocusedObjects()
    {
        return focused.Count > 0;
    }

    public void SetFocus(InputBase _focus)
    {
        focused.Add(_focus);
    }

    public void RemoveFocus(InputBase _focus)
    {
        focused.Remove(_focus);
    }

    public void ClearFocus()
    {
        focused.Clear();
    }

    void CheckTouch(TouchPhase phase, Vector3 position)
    {
        var cameraPoint = Camera.main.ScreenToWorldPoint(position);
        // A zero direction makes this a point query at the touch's world position, limited to
        // `touchInputMask`.
        var hit = Physics2D.Raycast(cameraPoint, Vector2.zero, 20.0f, touchInputMask);
        if (hit.collider != null)
        {
            var gameObject = hit.transform.gameObject;
            var input = gameObject.GetComponent<InputBase>();
            if (input)
            {
                Touch(input, phase, hit.point);
            }
        }
    }

    bool Touch(InputBase input, TouchPhase phase, Vector2 point, bool focus = false)
    {
        var handled = false;
        // The bool is returned to callers, but the calls in this class ignore it.
        if (input != null && input.IsFocused() == focus)
        {
            if (phase == TouchPhase.Began)
                handled = input.OnTouchDown(point);
            if (phase == TouchPhase.Ended)
                handled = input.OnTouchUp(point);
            // `Stationary` is treated as a move, so a held still finger calls `OnTouchMove` every
            // frame.
            if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
                handled = input.OnTouchMove(point);
            if (phase == TouchPhase.Canceled)
                handled = input.OnTouchExit(point);
        }

        return handled;
    }

    void FocusedItems()
    {
        // With no touch, `phase` stays `Began` and the loop below is skipped. Mouse input
        // therefore never reaches focused objects here.
        var phase = TouchPhase.Began;
        var cameraPoint = new Vector3();
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            phase = touch.phase;
            cameraPoint = touch.position;
        }
        cameraPoint = Camera.main.ScreenToWorldPoint(cameraPoint);
        if (phase != TouchPhase.Began)
        {
            // Iterating backwards lets a handler call `RemoveFocus` on itself without skipping the
            // next element.
            for (var i = focused.Count - 1; i >= 0; i--)
            {
                var input = focused[i];
                Touch(input, phase, cameraPoint, true);
            }
        }
    }

    public void Process()
    {
        // When there is no touch, `touchPosition` stays unchanged, so the delta computed below is
        // zero.
        prevTouchPosition = touchPosition;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Checked before the lock, so the exit works even while the listener is locked.
            if (Physics.Raycast(ray, out hit, 500) && hit.collider.tag == "exit")
            {
                Application.LoadLevel("Menu");
            }
        }

        if (lockTouchListener) return;
        FocusedItems();

        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            CheckTouch(touch.phase, touch.position);

            touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
            // Resetting on `Began` avoids a jump from the previous touch. If the last touch ended
            // at (3,0) and a new one begins at (-1,0), the delta is 0 rather than (-4,0).
            if (touch.phase == TouchPhase.Began)
                prevTouchPosition = touchPosition;
        }

        deltaPosition = touchPosition - prevTouchPosition;
    }
}
