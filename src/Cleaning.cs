/*
 * Drives a wipe-the-dust scene. `Start` shows the current city's sprite and name, initialises
 * `InputManager` and `MaskCamera`, applies any pending unlock, and schedules a hint finger. Each
 * frame, `Update` runs `InputManager.Process` and then `Process`. `Process` samples the drag and
 * forwards to `MaskCamera` until the hidden image is reported shown. The static
 * `load`/`partForLoad` pair is set through `f_SetLoadParams`, typically before this scene loads,
 * and is consumed once in `Start`.
 */
using System;
using UnityEngine;
using Assets._Scripts.All;
using DG.Tweening;
using UnityEngine.UI;

public class Cleaning : BaseController
{
    public static Cleaning Instance;
    private bool finish;
    private bool animating = false;
    private bool b_continue = true;
    private float time;
    private Vector3 first_pos;
    private bool b_end = false;
    private static bool load;
    private static int partForLoad;

    public Text Text;
    public SpriteRenderer Renderer;
    public Sprite[] CotyesSprites;
    public Transform Finger;

    void Start()
    {
        // `CotyesSprites` is indexed by the city enum's integer value, so its order must follow
        // the enum. A city beyond the array length throws.
        Renderer.sprite = CotyesSprites[(int) CrossSerings.City];
        // Underscores in the enum name display as spaces; for example, a name A_B shows as "A B".
        Text.text = CrossSerings.City.ToString().Replace('_', ' ');
        
        // Must precede the first `InputManager.Process` call, because `Init` creates the focus
        // list that `Process` iterates.
        InputManager.Instance.Init();
        Instance = this;
        Init();

        if (load)
            f_Load();

        Feature.Invoke(0.5f, Help);
    }

    public void f_Load()
    {
        // Adds `partForLoad` to the stored unlock count; a missing key reads as 0. Clearing `load`
        // keeps this from running again on the next `Start`.
        PlayerPrefs.SetInt("CleaningLevelsOpen", PlayerPrefs.GetInt("CleaningLevelsOpen") + partForLoad);
        load = false;
    }

    public override void Init()
    {
        // `Release` clears `MaskCamera`'s shown/showing flags before `MaskCamera.Init` re-reads
        // the dust bounds and resets the alpha.
        Release();
        MaskCamera.Instance.Init();
        // The hidden image is revealed once the ratio computed in `MaskCamera.CleaningPercent`
        // reaches 0.8.
        MaskCamera.Instance.SetPercentToShow(0.8f);
        animating = false;
        finish = false;
        b_end = false;
    }

    public static void f_SetLoadParams(int b)
    {
        partForLoad = b;
        load = true;
    }

    public override void Release()
    {
        MaskCamera.Instance.Release();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("Menu");

        }
        InputManager.Instance.Process();
        Process();
    }

    private void Animating()
    {
        // Setting both flags makes this run only once. It also stops drag sampling and further
        // `MaskCamera.Process` calls.
        animating = true;
        b_end = true;
    }

    public override void Process()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press records the start time and position. If the raycast hits nothing, only the
            // rest of this frame's `Process` is skipped.
            time = Time.time;
            first_pos = Input.mousePosition;
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, 500)) return;
        }

        // While the button is held, positions are compared every 0.2 s. A move under 0.5 screen
        // pixels between samples counts as a still finger and stops coroutines.
        if (Input.GetMouseButton(0) && !b_end && Time.time - time > 0.2f)
        {
            CheckPos(first_pos, Input.mousePosition, 0.5f);
            time = Time.time;
            first_pos = Input.mousePosition;
        }


        if (Input.GetMouseButtonUp(0)) StopAllCoroutines();

        // `IsImageShown` becomes true only after `MaskCamera` finishes its fade.
        if (MaskCamera.Instance.IsImageShown && !animating) Animating();


        if (!b_end) MaskCamera.Instance.Process();
    }

    private void Help()
    {
        Finger.GetComponent<SpriteRenderer>().DOFade(1, 1);
        // The finger traces a Z. It starts at (-2.7, -0.71) once the offset is subtracted, runs
        // right, then diagonally down-left, then right again, and fades out over 2 s. Each leg
        // starts from the previous leg's callback.
        var speed = 6;
        var offset = new Vector3(0.7f, 1.81f);
        Finger.position = new Vector3(-2, 1.1f) - offset;
        Feature.MoveTowardsTo(Finger, new Vector3(2, 1.1f) - offset, speed,
            () => Feature.MoveTowardsTo(Finger, new Vector3(-2f, -.82f) - offset, speed,
                () => Feature.MoveTowardsTo(Finger, new Vector3(2f, -.82f) - offset, speed,
                    () => Finger.GetComponent<SpriteRenderer>().DOFade(0, 2))));
    }

    /// <summary>
    /// The distance is symmetric, so the order of the two positions does not matter.
    /// </summary>
    private void CheckPos(Vector3 newpos, Vector3 lastpos, float delta)
    {
        if (Vector3.Distance(lastpos, newpos) < delta)
        {
            StopAllCoroutines();
            b_continue = false;
        }
        else if (!b_continue)
        {
            b_continue = true;
        }

    }

    public void Menu()
    {
        ManagerGoogle.Instance.ShowFullscreenBanner();
        Application.LoadLevel("Menu");
    }

    /// <summary>
    /// Forces the reveal fade, then shows the banner and loads "LivingRoom" after 2 s.
    /// </summary>
    public void Next()
    {
        MaskCamera.Instance.ShowImage();
        Feature.Invoke(2, () =>
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("LivingRoom");
        });
    }
}
