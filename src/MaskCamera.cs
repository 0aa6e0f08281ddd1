/*
 * Scratch-off reveal for the dust layer. `Init` captures the dust sprite's world rectangle.
 * `Process` maps the current touch inside that rectangle to a point on a 150×60 grid.
 * `OnPostRender`, a camera callback, draws the eraser there with GL, reads back 150×60 pixels and
 * measures how many have non-zero alpha. When that share reaches `percent_to_show`, `ShowImage`
 * starts fading the dust material's `_Alpha`, and "LivingRoom" loads 2 s later.
 */
using System;
using UnityEngine;
using Assets._Scripts.All;

public class MaskCamera : InputBase
{

    public static MaskCamera Instance;
    public GameObject dust;
    public Material eraser_material;
    /// <summary>
    /// Divides the eraser texture's size; for example, a 100×100 eraser covers 20×20 grid cells.
    /// </summary>
    private float scale = 5;
    private int Width = 150;
    private int Height = 60;

    private float percent_to_show = 0.8f;
    private bool clear_gl;
    private Rect screen_rect;
    private Vector2? newHolePosition;
    private bool image_shown;
    private bool image_showing;

    private float showing_time = 1f;
    private float cur_time;

    public bool IsImageShown
    {
        get { return image_shown; }
    }

    void Awake()
    {
        Instance = this;

    }

    public void Init()
    {

        var screenBounds = dust.GetComponent<SpriteRenderer>().bounds;
        screen_rect.x = screenBounds.min.x;
        screen_rect.y = dust.GetComponent<Renderer>().bounds.min.y;
        screen_rect.width = dust.GetComponent<Renderer>().bounds.size.x;
        screen_rect.height = dust.GetComponent<Renderer>().bounds.size.y;
        // Restores full dust opacity for a new attempt, since the reveal fade leaves `_Alpha` at
        // 0.
        dust.GetComponent<Renderer>().material.SetFloat("_Alpha", 1);

        image_showing = false;
        image_shown = false;
        // Makes the next `OnPostRender` clear the colour buffer to transparent once.
        clear_gl = true;
        newHolePosition = null;

        dust.SetActive(true);
        count = 0;
    }

    public void Release()
    {
        image_showing = false;
        image_shown = false;
    }

    public void SetPercentToShow(float value)
    {
        percent_to_show = value;
    }

    public void ShowImage()
    {
        image_showing = true;
        image_shown = false;
        cur_time = 0;
    }


    public void Process()
    {
        newHolePosition = null;

        if (!image_showing && !image_shown)
        {
            if (Input.GetMouseButton(0))
            {
                var touchPos = InputManager.Instance.GetTouchPosition();
                var rect = screen_rect;
                if (rect.Contains(touchPos))
                {
                    // Grid mapping example: with `rect.xMin` -5 and width 10, a touch at x = 0
                    // gives 150 × 0.5 = 75. Y is mapped onto 0..60 the same way.
                    newHolePosition = new Vector2(
                        Width * ((touchPos.x - rect.xMin) / rect.width),
                        Height * ((touchPos.y - rect.yMin) / rect.height));
                }
            }
        }
        else if (image_showing)
        {
            cur_time += Time.deltaTime;
            // Lerps from 0.5 rather than 1, so alpha drops to 0.5 at once and reaches 0 at
            // `showing_time`. At `cur_time` 0.5 it is 0.25.
            dust.GetComponent<Renderer>().material.SetFloat("_Alpha", Mathf.Lerp(0.5f, 0, cur_time / showing_time));

            if (cur_time >= showing_time)
            {
                image_showing = false;
                image_shown = true;
            }
        }
    }



    /// <summary>
    /// Same as `Process`, but it samples the touch position every frame without requiring the mouse
    /// button to be held.
    /// </summary>
    public void Process2()
    {
        newHolePosition = null;

        if (!image_showing && !image_shown)
        {
            var touchPos = InputManager.Instance.GetTouchPosition();
            var rect = screen_rect;
            if (rect.Contains(touchPos))
            {
                newHolePosition = new Vector2(
                    Width * ((touchPos.x - rect.xMin) / rect.width),
                    Height * ((touchPos.y - rect.yMin) / rect.height));
            }
        }
        else if (image_showing)
        {
            cur_time += Time.deltaTime;
            dust.GetComponent<Renderer>().material.SetFloat("_Alpha", Mathf.Lerp(0.5f, 0, cur_time / showing_time));

            if (cur_time >= showing_time)
            {
                image_showing = false;
                image_shown = true;
            }
        }
    }

    private float CleaningPercent(Texture2D texture)
    {
        float result = 0;
        print(texture);
        for (int i = 0; i < Width; i++)
        {
            for (int j = 0; j < Height; j++)
            {
                // Counts every pixel with any alpha over the 9000 cells. For example, 7200 counted
                // gives 0.8, which meets the default threshold.
                if (texture.GetPixel(i, j).a != 0) result += 1;
            }
        }
        print(result/(Width*Height));
        return result/(Width*Height);   
    }

    int count;

    public void OnPostRender()
    {
        if (!image_shown && !image_showing)
        {
            if (clear_gl)
            {
                clear_gl = false;
                // Clears colour only (depth is left alone), to transparent black.
                GL.Clear(false, true, new Color(0, 0, 0, 0));
            }

            Texture2D renderTexture;
            if (newHolePosition != null)
            {
                renderTexture = CutHole(newHolePosition.Value);
                // `ShowImage` sets `image_showing`, so later frames skip this branch and the load
                // is scheduled only once.
                if (CleaningPercent(renderTexture) >= percent_to_show)
                {
                    ShowImage();
                    Feature.Invoke(2, () => Application.LoadLevel("LivingRoom"));
                }
                // The readback texture is created on every frame that has a hole, so it is
                // destroyed right after measuring.
                Destroy(renderTexture);
            }
        }
    }

    private Texture2D CutHole(Vector2 imageLocalPosition)
    {
        var uv = new Rect(0, 0, 1, 1);
        // Normalised rectangle centred on the hole. For (75,30) with a 100×100 eraser and scale 5:
        // x = (75-10)/150 ≈ 0.433, y = (30-10)/60 ≈ 0.333, width ≈ 0.133, height ≈ 0.333.
        var position = new Rect(
            (imageLocalPosition.x - 0.5f * (eraser_material.mainTexture.width / scale)) / Width,
            (imageLocalPosition.y - 0.5f * (eraser_material.mainTexture.height / scale)) / Height,
            (eraser_material.mainTexture.width / (Width * scale)),
            (eraser_material.mainTexture.height / (Height * scale)));

        GL.PushMatrix();
        // Orthographic 0..1 coordinates, matching the normalised rectangle above.
        GL.LoadOrtho();

        // Draws the quad once per material pass so that every pass of the eraser shader applies.
        for (int i = 0; i < eraser_material.passCount; i++)
        {
            eraser_material.SetPass(i);

            GL.Begin(GL.QUADS);
            GL.Color(Color.white);
            GL.TexCoord2(uv.xMin, uv.yMax);
            GL.Vertex3(position.xMin, position.yMax, 0.0f);

            GL.TexCoord2(uv.xMax, uv.yMax);
            GL.Vertex3(position.xMax, position.yMax, 0.0f);

            GL.TexCoord2(uv.xMax, uv.yMin);
            GL.Vertex3(position.xMax, position.yMin, 0.0f);

            GL.TexCoord2(uv.xMin, uv.yMin);
            GL.Vertex3(position.xMin, position.yMin, 0.0f);
            GL.End();
        }

        GL.PopMatrix();

        Texture2D texture = new Texture2D(Width, Height);
        // Copies the bottom-left 150×60 pixel block of the active render target. `CleaningPercent`
        // measures this block.
        texture.ReadPixels(new Rect(0, 0, Width, Height), 0, 0);
        texture.Apply(false);
        texture.Compress(false);

        // Clears `RenderTexture.active` before the texture is returned.
        RenderTexture.active = null;

        return texture;
    }
}
