/*
 * Paints onto the texture of the bg sprite with the mouse. Messenger events set the pen type, its
 * two colors, the radius, the stamp image and a pause flag. calc must run first, since it fills
 * baseTX, scale, r and all. A press inside r makes Update turn the world point into texture texels
 * and either stamp an image at once or start a stroke. While the button is held, each frame draws
 * from the previous texel touchPreEnd to the current one touchEnd with the chosen Drawing routine
 * and uploads the texture. Releasing the button resets the stroke state.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Painter : MonoBehaviour
{
    /// <summary>
    /// Texel position from the previous frame; Vector2.zero means the stroke has no earlier point
    /// yet.
    /// </summary>
    public Vector2 touchPreEnd = Vector2.zero, scale = new Vector2();
    /// <summary>
    /// Step of the seven-color cycle used by the Color and Color2 pens, kept between 0 and 7 and
    /// reset to 0 on release.
    /// </summary>
    public int colorNum;
    private Color colorC1 = new Color(212f / 255f, 49f / 255f, 24f / 255f), colorC2 = Color.white;
    public Texture2D baseTX;
    public GameObject bg;
    public Rect r;
    public Vector4 v4;
    public GameObject p1, p2, p3, p4;
    /// <summary>
    /// After a press, touchStart only serves as a flag: Vector2.zero means no stroke is running, so
    /// the held and release branches do nothing.
    /// </summary>
    public Vector2 touchStart, touchEnd, touchPoint;
    private float penR = 7;
    private string picName = "stamp_1";
    private bool isPause;
    private PenType pt;

    void Start()
    {
        Messenger.AddListener<string>("pic", onChangePic);
        Messenger.AddListener<float>("penR", onPenR);
        Messenger.AddListener<bool>("pause", onPause);
        Messenger.AddListener<PenType, Color, Color>("changeDrawPen", onChangeDrawPen);
    }

    /// <summary>
    /// Static grid with one int per texel of baseTX, created by calc and set back to zero after
    /// every stroke.
    /// </summary>
    public static int[,] all;

    /// <summary>
    /// Makes every texel of the background texture fully transparent while keeping its RGB, then
    /// sizes all to the texture and builds r from marker objects: p3 is the lower-left corner, p4
    /// gives the right edge and p1 the top. For example, p3 at (-2,-1.5), p4.x 2 and p1.y 1.5 give
    /// a 4 by 3 rect. GetPixels needs the texture to be readable.
    /// </summary>
    void calc()
    {
        baseTX = bg.GetComponent<SpriteRenderer>().sprite.texture;

        var a = baseTX.GetPixels();
        for (int i = 0; i <= a.Length - 1; i++)
        {
            a[i].a = 0;
        }
        baseTX.SetPixels(0, 0, baseTX.width, baseTX.height, a);
        baseTX.Apply();
        all = new int[baseTX.width, baseTX.height];
        scale.x = bg.transform.localScale.x;
        scale.y = bg.transform.localScale.y;
        r.x = p3.transform.position.x;
        r.y = p3.transform.position.y;
        r.width = p4.transform.position.x - p3.transform.position.x;
        r.height = p1.transform.position.y - p3.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPause)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                touchPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                if (r.Contains(touchPoint))
                {
                    if (pt == PenType.Pic)
                    {
                        Texture2D t = Resources.Load("stamp/" + picName) as Texture2D;
                        // The world offset from the rect corner is multiplied by 100, divided by
                        // the sprite scale and rounded: 1.5 units right of p3 at scale 1 gives
                        // texel x 150. The stamp keeps y measured upward.
                        touchStart = touchPoint - new Vector2(r.x, r.y);
                        touchStart *= 100;
                        touchStart.y = Mathf.RoundToInt(touchStart.y / scale.y);
                        touchStart.x = Mathf.RoundToInt(touchStart.x / scale.x);

                        Drawing.PaintPic(touchStart, t, baseTX);
                        baseTX.Apply();
                        // Resetting touchStart makes the held and release branches return at once,
                        // so each press places the stamp a single time.
                        touchStart = Vector2.zero;
                    }
                    else
                    {
                        touchStart = touchPoint - new Vector2(r.x, r.y);
                        // Here y is flipped before scaling; the later code compares touchStart
                        // only against Vector2.zero.
                        touchStart.y = r.height - touchStart.y;
                        touchStart *= 100;
                        touchStart.y = Mathf.RoundToInt(touchStart.y / scale.y);
                        touchStart.x = Mathf.RoundToInt(touchStart.x / scale.x);

                        // touchEnd is worked out as in the held branch and clamped into r, so the
                        // first held frame already has a start point.
                        touchEnd = touchPoint - new Vector2(r.x, r.y);
                        touchEnd.x = Mathf.Clamp(touchEnd.x, 0, r.width);
                        touchEnd.y = Mathf.Clamp(touchEnd.y, 0, r.height);
                        touchEnd *= 100;
                        touchEnd.y = Mathf.RoundToInt(touchEnd.y / scale.y);
                        touchEnd.x = Mathf.RoundToInt(touchEnd.x / scale.x);
                    }
                }
                else
                {
                    // A press outside r clears the flag, so dragging into the picture draws
                    // nothing until the next press inside it.
                    touchStart = Vector2.zero;
                }
            }

            if (Input.GetKey(KeyCode.Mouse0))
            {
                // Returning here also skips the touchPreEnd update at the end of Update. A press
                // that maps to texel (0,0) likewise counts as no stroke.
                if (touchStart == Vector2.zero)
                {
                    return;
                }
                touchPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                touchEnd = touchPoint - new Vector2(r.x, r.y);
                // Clamping keeps the stroke on the rect edge when the pointer leaves the rect.
                touchEnd.x = Mathf.Clamp(touchEnd.x, 0, r.width);
                touchEnd.y = Mathf.Clamp(touchEnd.y, 0, r.height);
                touchEnd *= 100;

                touchEnd.y = Mathf.RoundToInt(touchEnd.y / scale.y);
                touchEnd.x = Mathf.RoundToInt(touchEnd.x / scale.x);

                // On the first held frame there is no previous point, so the segment starts and
                // ends on the same texel.
                if (touchPreEnd == Vector2.zero)
                {
                    touchPreEnd = touchEnd;
                }

                if (pt == PenType.Lerp)
                {
                    // The Lerp, Easer and Tran pens use fixed widths and colors. The others use
                    // penR and colorC1/colorC2, and Light draws at penR + 5.
                    Drawing.PaintLineLerp(touchEnd, touchPreEnd, 15, Color.yellow, 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Double)
                {
                    Drawing.PaintLineDouble(touchEnd, touchPreEnd, penR, colorC1, colorC2, 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Easer)
                {
                    Drawing.PaintLineEaser(touchEnd, touchPreEnd, 16, Color.yellow, 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Light)
                {
                    Drawing.PaintLineLight(touchEnd, touchPreEnd, penR + 5, colorC1, 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Single)
                {
                    Drawing.PaintLineSingle(touchEnd, touchPreEnd, penR, colorC1, 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Single2)
                {
                    Drawing.PaintLineSingle2(touchEnd, touchPreEnd, penR, colorC1, 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Tran)
                {
                    Drawing.PaintLineTran(touchEnd, touchPreEnd, 15, new Color(1, 0, 0, 0.1f), 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Color)
                {
                    // Each held frame moves the cycle one step: colorNum runs from 1 to 7, and
                    // step 7 sets it back to 0, so the eighth frame draws color 1 again.
                    colorNum += 1;
                    Color c = new Color();
                    if (colorNum == 1)
                    {
                        c = new Color(128f / 255, 0f, 0f);
                    }
                    else if (colorNum == 2)
                    {
                        c = new Color(255f / 255f, 69f / 255f, 0f);
                    }
                    else if (colorNum == 3)
                    {
                        c = new Color(255f / 255f, 255f / 255f, 0f);
                    }
                    else if (colorNum == 4)
                    {
                        c = new Color(0, 255f / 255f, 0f);
                    }
                    else if (colorNum == 5)
                    {
                        c = new Color(0f, 255f / 255f, 128f / 255f);
                    }
                    else if (colorNum == 6)
                    {
                        c = new Color(0f, 0f, 255f / 255f);
                    }
                    else if (colorNum == 7)
                    {
                        c = new Color(255f / 255f, 0f, 255f / 255f);
                        colorNum = 0;
                    }
                    Drawing.PaintLineColor(touchEnd, touchPreEnd, penR, c, 2, baseTX);
                    baseTX.Apply();
                }
                else if (pt == PenType.Color2)
                {
                    // Same seven-color cycle as the Color pen, passed to PaintLineColor2 instead.
                    colorNum += 1;
                    Color c = new Color();
                    if (colorNum == 1)
                    {
                        c = new Color(128f / 255, 0f, 0f);
                    }
                    else if (colorNum == 2)
                    {
                        c = new Color(255f / 255f, 69f / 255f, 0f);
                    }
                    else if (colorNum == 3)
                    {
                        c = new Color(255f / 255f, 255f / 255f, 0f);
                    }
                    else if (colorNum == 4)
                    {
                        c = new Color(0, 255f / 255f, 0f);
                    }
                    else if (colorNum == 5)
                    {
                        c = new Color(0f, 255f / 255f, 128f / 255f);
                    }
                    else if (colorNum == 6)
                    {
                        c = new Color(0f, 0f, 255f / 255f);
                    }
                    else if (colorNum == 7)
                    {
                        c = new Color(255f / 255f, 0f, 255f / 255f);
                        colorNum = 0;
                    }
                    Drawing.PaintLineColor2(touchEnd, touchPreEnd, penR, c, 2, baseTX);
                    baseTX.Apply();
                }
            }

            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                if (touchStart == Vector2.zero)
                {
                    return;
                }

                // Ending a stroke clears touchStart and touchEnd, restarts the color cycle and
                // zeroes every cell of all, which costs width × height writes per release.
                touchEnd = touchStart = Vector2.zero;
                colorNum = 0;
                for (int i = 0; i < baseTX.width; i++)
                {
                    for (int j = 0; j < baseTX.height; j++)
                    {
                        all[i, j] = 0;
                    }
                }
            }

            // Carrying touchEnd over makes it the start of the next frame's segment. After a
            // release it is zero, which marks the next stroke as fresh.
            touchPreEnd = touchEnd;
        }
    }

    void onPause(bool b)
    {
        // While the flag is true, Update skips all input handling, releases included.
        isPause = b;
    }

    /// <summary>
    /// Switching pens keeps picName; a later pic event switches back to stamping.
    /// </summary>
    void onChangeDrawPen(PenType _pt, Color c1, Color c2)
    {
        pt = _pt;
        colorC1 = c1;
        colorC2 = c2;
    }

    /// <summary>
    /// Choosing a stamp image also switches the pen to Pic.
    /// </summary>
    void onChangePic(string _name)
    {
        pt = PenType.Pic;
        picName = _name;
    }

    void onPenR(float per)
    {
        // Maps per linearly onto 4 to 17 and rounds: per 0 gives 4, per 1 gives 17, and per 0.25
        // gives 7.25, stored as 7.
        penR = Mathf.RoundToInt(4 + per * (17 - 4));
    }
}
