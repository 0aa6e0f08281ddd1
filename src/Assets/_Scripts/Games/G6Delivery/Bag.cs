/*
 * Moves a bag along a fixed conveyor path and handles selecting and outlining it. The path has
 * three legs: straight down, across along a downward arc, then straight up, after which the bag
 * raises OnComplete. A coroutine started in Start and restarted by Play once it finishes drives
 * the movement. PlayAnim pauses the movement by pushing the leg's start time forward, so the bag
 * resumes where it stopped. Selecting the bag enlarges it and pauses it; unselecting shrinks it
 * and, while IsPlay, returns it to the transporter and resumes it. The outline sprites sit in
 * static arrays shared by every bag, picked by SizeIndex, and pulse through a looping DOTween
 * fade.
 */
namespace Assets._Scripts.Games.G6Delivery
{
    using System;
    using System.Collections;
    using All.Abstract.Interfaces;
    using All;
    using All.Sound;
    using DG.Tweening;
    using G1Sort;
    using UnityEngine;
    using Effect = Assets._Scripts.All.Sound.Effect;

    [Selectable(DoubleClicked = true)]
    public class Bag : MonoBehaviour, ISelectable
    {
        public Persons Persons;
        public float Speed = 1;
        public float TimeDiametr;
        public float TimeLength;
        /// <summary>
        /// Set true in Awake and never cleared within this class. It decides whether UnSelect puts
        /// the bag back on the belt.
        /// </summary>
        public bool IsPlay { get; set; }
        [HideInInspector] public SpriteRenderer SpriteRenderer;
        [HideInInspector] public bool IsInTransporter;
        public int SizeIndex { get; set; }
        [HideInInspector] public bool IsMove;
        private bool _play = true;
        /// <summary>
        /// Besides pausing the path coroutine, the setter shows or hides the outline renderer.
        /// Before the outline child exists, the setter only stores the flag.
        /// </summary>
        private bool PlayAnim
        {
            get { return _play; }
            set
            {
                _play = value;
                if (_play && Outline)
                {
                    Outline.enabled = true;
                }
                else if (Outline)
                {
                    Outline.enabled = false;
                }
            }
        }
        [HideInInspector]
        private Coroutine _coroutinePlay;
        private Transform _lastParent;
        private float _time;
        private SpriteRenderer Outline;
        private Sequence _sequence;
        /// <summary>
        /// Static, so all bags share the arrays. LoadOutlines fills them once, on the first bag's
        /// Awake.
        /// </summary>
        private static Sprite[] _redOutlines;
        private static Sprite[] _greenOutlines;

        public event Action<Bag> OnComplete;
        public event Action OnUnselect;

        /// <summary>
        /// Reference point for Z. At the path start (-2.5, 5.16) the distance is about 3.04, so z
        /// is about -3.04. At the bottom-left corner z is about -5.87.
        /// </summary>
        private readonly Vector3 _dot = new Vector3(0.31f, 4f);

        /// <summary>
        /// Corners in order: top left, bottom left, bottom right, top right. The first leg drops
        /// 6.314 units.
        /// </summary>
        private readonly Vector3[] _path =
        {
            new Vector3(-2.5f, 5.16f),
            new Vector3(-2.5f, -1.154f),
            new Vector3(3.2f, -1.154f),
            new Vector3(3.2f, 5.16f)
        };

        private void Awake()
        {
            PlayAnim = true;
            LoadOutlines();
          IsPlay = true;
            SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        }

        private void Start()
        {
            // The Transporter stops each bag right after creating it. The coroutine started here
            // therefore holds the bag at the first path point until Play sets PlayAnim.
            gameObject.AddComponent<BoxCollider>();
            _coroutinePlay = StartCoroutine(_Play(_path));
        }

        private void OnDestroy()
        {
        }

        public void Select()
        {
            // UnSelect subtracts the same 0.1, so Select and UnSelect must come in pairs or the
            // scale drifts.
            transform.localScale += new Vector3(0.1f, 0.1f);
            Effects.Play(Effect.tap_bag);
            Stop();
        }

        public void UnSelect()
        {
            transform.localScale -= new Vector3(0.1f, 0.1f);
            // When IsPlay is false, the bag is not re-added to the belt and stays paused.
            if (IsPlay)
            {
                DeliveryController.Instance.Interface.Transporter.AddBag(this);
                Play();
                GetComponent<BoxCollider>().enabled = true;
            }
            if (OnUnselect != null)
            {
                OnUnselect();
            }
        }

        public void Play()
        {
            PlayAnim = true;
            // Bags owned by a person get the pulsing green outline. For unowned bags, SequenceStop
            // only hides the renderer and leaves any tween alive.
            if (Persons != Persons.Null)
            {
                GreenOutline();
            }
            else
            {
                SequenceStop();
            }
            // The coroutine clears this field when it finishes. A pass still running therefore
            // just resumes, while a new pass snaps the bag back to the first path point.
            if (_coroutinePlay == null)
            {
                _coroutinePlay = StartCoroutine(_Play(_path));
            }
        }

        public void Stop()
        {
            PlayAnim = false;
            IsMove = false;
        }

        /// <summary>
        /// Creates the outline child lazily. SizeIndex must be below the number of loaded red
        /// sprites. Each loop fades to 0 over 0.5 s and back to 1 over 0.5 s, giving an endless
        /// one-second pulse.
        /// </summary>
        public void RedOutline()
        {
            if (!Outline)
            {
                Outline = new GameObject("Outline").AddComponent<SpriteRenderer>();
                Outline.transform.parent = transform;
                Outline.transform.localPosition = Vector3.zero;
            }
            if (_sequence != null)
            {
                _sequence.Kill();
                _sequence = null;
            }
            Outline.enabled = true;
            Outline.sprite = _redOutlines[SizeIndex];
            _sequence = DOTween.Sequence();
            _sequence.Append(Outline.DOFade(0, 0.5f));
            _sequence.Append(Outline.DOFade(1, 0.5f));
            _sequence.SetLoops(-1, LoopType.Restart);
        }

        public void GreenOutline()
        {
            if (!Outline)
            {
                Outline = new GameObject("Outline").AddComponent<SpriteRenderer>();
                Outline.transform.parent = transform;
                // Unlike the red outline, this one sits a hair toward negative z.
                Outline.transform.localPosition = new Vector3(0, 0, -0.00001f);
            }
            Outline.sprite = _greenOutlines[SizeIndex];
            if (_sequence != null)
            {
                _sequence.Kill();
            }
            _sequence = DOTween.Sequence();
            _sequence.Append(Outline.DOFade(0, 0.5f));
            _sequence.Append(Outline.DOFade(1, 0.5f));
            _sequence.SetLoops(-1, LoopType.Restart);
        }

        private void SequenceStop()
        {
            if (Outline)
            {
                Outline.enabled = false;
            }
        }

        private static void LoadOutlines()
        {
            if (_redOutlines == null)
            {
                _redOutlines = Resources.LoadAll<Sprite>("Outlines/Red");
            }
            if (_greenOutlines == null)
            {
                _greenOutlines = Resources.LoadAll<Sprite>("Outlines/Green");
            }
        }

        /// <summary>
        /// Depth shrinks as the bag moves away from _dot, so z changes continuously along the path.
        /// </summary>
        private float Z()
        {
            return -Vector2.Distance(_dot, transform.position);
        }

        private IEnumerator _Play(params Vector3[] dots)
        {
            transform.position = dots[0];

            // Speed is the leg length divided by TimeLength, so the leg lasts TimeLength seconds.
            // For example, 6.314 units with TimeLength 3 gives about 2.1 units per second.
            var tKof = Vector2.Distance(dots[1], dots[0])/TimeLength;
            var startTime = Time.time;
            // Each leg stops at its target, so a long frame cannot carry the bag past it; the leg
            // ends within 0.1 units of the target (squared distance 0.01) and snaps onto the corner.
            while (((Vector2) (dots[1] - transform.position)).sqrMagnitude > 0.01f)
            {
                if (PlayAnim)
                {
                    transform.position = new Vector3(dots[0].x,
                        Mathf.Max(dots[1].y, dots[0].y - (tKof*(Time.time - startTime))), Z());
                }
                else
                {
                    // While paused, each frame's time is added to startTime, so the elapsed time
                    // (Time.time - startTime) stays frozen.
                    startTime += Time.deltaTime;
                }
                yield return null;
            }
            transform.position = dots[1];
            // On this leg x advances at xLength / TimeDiametr. With the default path, xLength is
            // 5.7.
            var xLength = Mathf.Abs(dots[1].x - dots[2].x);
            tKof = xLength/TimeDiametr;
            startTime = Time.time;
            // The circle is centred above the midpoint, so both corners lie on it. With the
            // default path the centre is (0.35, 0.346) and the radius is about 3.22. Taking the
            // negative square root keeps the lower half, which dips to about -2.875, roughly 1.72
            // below the corners.
            var center = new Vector2(dots[2].x - xLength/2, dots[2].y + 1.5f);
            var radiusSqr = Mathf.Pow(Vector2.Distance(center, dots[1]), 2);
            while (((Vector2) (dots[2] - transform.position)).sqrMagnitude > 0.01f)
            {
                if (PlayAnim)
                {
                    float x;
                    transform.position = new Vector3(x = Mathf.Min(dots[2].x, dots[1].x + tKof*(Time.time - startTime)),
                        -Mathf.Sqrt(radiusSqr - Mathf.Pow(x - center.x, 2)) + center.y, Z());
                }
                else
                {
                    startTime += Time.deltaTime;
                }
                yield return null;
            }
            transform.position = dots[2];
            startTime = Time.time;
            // The last leg climbs the same way as the first, using TimeLength, and Mathf.Min caps
            // y at the top corner.
            tKof = Vector2.Distance(dots[2], dots[3])/TimeLength;
            while (((Vector2) (dots[3] - transform.position)).sqrMagnitude > 0.01f)
            {
                if (PlayAnim)
                {
                    transform.position = new Vector3(dots[2].x, Mathf.Min(dots[3].y, dots[2].y + tKof*(Time.time - startTime)), Z());
                }
                else
                {
                    startTime += Time.deltaTime;
                }
                yield return null;
            }
            // Cleared before OnComplete fires, so a later Play can start a fresh pass.
            _coroutinePlay = null;
            if (OnComplete != null)
            {
                OnComplete(this);
            }
        }
    }
}
