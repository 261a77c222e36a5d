/*
 * Builds a coloring page out of region sprites and colors or stamps it on mouse release. Start
 * scales the panel and registers Messenger listeners for color, pen style, pause and stamp name.
 * It then calls init, which loads up to 30 region textures for the chosen set and id, one child
 * sprite each, and keeps each texture's pixels as a hit mask. init also picks the matching outline
 * sprite and builds the click rect r. On a release inside r, Update either fills a region whose
 * mask is opaque under the click, falling back to the blank background, or places a stamp sprite,
 * depending on paintType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PanelBan : MonoBehaviour
{
    public Vector2 scale = new Vector2();
    /// <summary>
    /// One sprite collection per picture set; init picks one by set name.
    /// </summary>
    public tk2dSpriteCollectionData dinosaur, car, animal, fruit, cat, dog, kid, girl;
    public GameObject picInstantiate, bg, baseBG;
    /// <summary>
    /// Texture set as _MainTex when the pen style is not Default. init's loop declares its own
    /// local t, so it does not set this field.
    /// </summary>
    public Texture2D t;
    public List<GameObject> picList = new List<GameObject>();
    /// <summary>
    /// Must have room for every region init finds, up to 30.
    /// </summary>
    public GameObject[] piece;
    private GameObject touchGO;
    /// <summary>
    /// Keys are the pixel arrays of the region textures, compared by reference, each mapped to its
    /// piece object.
    /// </summary>
    public Dictionary<Color[], GameObject> arrayColor = new Dictionary<Color[], GameObject>();
    public Color currentColor;
    public colorPenTye currentPt;
    public GameObject pieceInstantiate;
    public GameObject starInstantiate;
    /// <summary>
    /// Number of loaded regions; init lowers it to the count found.
    /// </summary>
    private int maxPiece = 30;
    public Vector2 touchPoint;
    public Rect r;
    public GameObject p1, p2, p3, p4;
    public int yy, xx;
    private bool isPause;

    private string picName = "stamp_1";
    void Start()
    {
        UIAlignment();
        Messenger.AddListener<Color>("color", onChangeColor);
        Messenger.AddListener<colorPenTye>("colorPenTye", onChangePen);
        Messenger.AddListener<bool>("pause", onPause);
        Messenger.AddListener<string>("pic", onChangePic);

        init(Exchange.name, Exchange.id);
    }


    /// <summary>
    /// Multiplies the panel's x and y scale by the same UIadaptation factor and sets z to 1. Start
    /// calls it before init, so the scale read in init includes the factor.
    /// </summary>
    void UIAlignment()
    {
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * UIadaptation.getOnly(),
                gameObject.transform.localScale.y * UIadaptation.getOnly(), 1f);
    }

    /// <summary>
    /// 0 fills regions; any other value places stamps.
    /// </summary>
    private int paintType;


    // Update is called once per frame
    void Update()
    {
        if (!isPause)
        {
            if (Input.GetMouseButtonUp(0))
            {
                touchPoint = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

                if (r.Contains(touchPoint))
                {

                    // The touch sound plays only when EffectSound is at least 1.
                    if (UserData.getInstance().EffectSound >= 1)
                    {
                        AudioManagerScript.getInstance().playTouch();
                    }

                    if (paintType == 0)
                    {
                        // The click offset from p3 in world units, times 100 over the panel scale
                        // and floored, gives the texel: 1.2 right and 0.8 up at scale 1 gives
                        // column 120 and row 80. GetPixels lists rows from the bottom, so with
                        // 512-texel rows the index is 80 * 512 + 120 = 41080.
                        Vector2 xy = touchPoint - new Vector2(r.x, r.y);
                        xy *= 100;
                        long a = Mathf.FloorToInt(xy.y / scale.y);
                        long b = Mathf.FloorToInt(xy.x / scale.x);
                        // The first key in the dictionary's enumeration order whose texel has
                        // non-zero alpha wins. If no mask covers the click, the blank background
                        // gets the color.
                        foreach (Color[] cl in arrayColor.Keys)
                        {
                            if (!cl[a * 512 + b].a.Equals(0))
                            {
                                touchGO = arrayColor[cl];
                                // A star object is spawned at the click at z -3.
                                Instantiate(starInstantiate, new Vector3(touchPoint.x, touchPoint.y, -3), transform.localRotation);
                                setColor();
                                return;
                            }
                        }
                        touchGO = bg;
                        Instantiate(starInstantiate, new Vector3(touchPoint.x, touchPoint.y, -3), transform.localRotation);
                        setColor();
                    }
                    else
                    {
                        // The stamp is parented to the panel and kept in picList so onEaser can
                        // remove it; casting touchPoint gives it z 0.
                        GameObject go = Instantiate(picInstantiate) as GameObject;
                        go.GetComponent<tk2dSprite>().SetSprite(picName);
                        go.transform.parent = transform;
                        go.transform.localScale = new Vector3(1f, 1f, 1f);
                        go.transform.position = (Vector3)touchPoint;
                        picList.Add(go);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates the Blank background piece from the blank texture, drawn over its child (sorting
    /// order 0 over -1). It then loads textures name/id/1 to name/id/30 until one is missing. Each
    /// texture found becomes a piece with the same child layout, and its pixel array is stored in
    /// arrayColor for hit tests. Sprites are cut 512 by 384 from the lower-left corner with a
    /// centered pivot.
    /// </summary>
    void init(string _name, int id)
    {
        Texture2D t4 = Resources.Load("blank") as Texture2D;
        bg = Instantiate(pieceInstantiate) as GameObject;
        bg.name = "Blank";
        bg.transform.parent = transform;
        bg.transform.localPosition = Vector3.zero;
        bg.transform.localScale = new Vector3(1f, 1f, 1f);
        bg.GetComponent<SpriteRenderer>().material.SetTexture("_Mask2", t4);
        Sprite sp4 = Sprite.Create(t4, new Rect(0, 0, 512, 384), new Vector2(0.5f, 0.5f));
        bg.GetComponent<SpriteRenderer>().sprite = sp4;
        bg.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = sp4;
        bg.GetComponent<SpriteRenderer>().sortingOrder = 0;
        bg.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = -1;

        for (int i = 1; i <= 30; i++)
        {
            Texture2D t = Resources.Load(_name + "/" + id.ToString() + "/" + i) as Texture2D;
            if (t == null)
            {
                // With textures 1 to 12 present, loading 13 fails and maxPiece becomes 12; if all
                // 30 exist, it stays 30.
                maxPiece = i - 1;
                break;
            }
            piece[i - 1] = Instantiate(pieceInstantiate) as GameObject;
            piece[i - 1].name = i.ToString();
            piece[i - 1].transform.parent = transform;
            piece[i - 1].transform.localPosition = Vector3.zero;
            piece[i - 1].transform.localScale = new Vector3(1f, 1f, 1f);
            piece[i - 1].GetComponent<SpriteRenderer>().material.SetTexture("_Mask2", t);
            Sprite sp = Sprite.Create(t, new Rect(0, 0, 512, 384), new Vector2(0.5f, 0.5f));
            piece[i - 1].GetComponent<SpriteRenderer>().sprite = sp;
            piece[i - 1].transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = sp;

            Color[] c = t.GetPixels();

            arrayColor.Add(c, piece[i - 1]);
        }

        // The sprite is named x plus the id, such as x3; names outside this list leave baseBG's
        // sprite unchanged.
        if (_name.Equals("dinosaur"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(dinosaur, "x" + id.ToString());
        }
        else if (_name.Equals("cars"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(car, "x" + id.ToString());
        }
        else if (_name.Equals("animals"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(animal, "x" + id.ToString());
        }
        else if (_name.Equals("fruits"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(fruit, "x" + id.ToString());
        }
        else if (_name.Equals("cat"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(cat, "x" + id.ToString());
        }
        else if (_name.Equals("dogs"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(dog, "x" + id.ToString());
        }
        else if (_name.Equals("girls"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(girl, "x" + id.ToString());
        }
        else if (_name.Equals("kids"))
        {
            baseBG.GetComponent<tk2dSprite>().SetSprite(kid, "x" + id.ToString());
        }
        scale.x = transform.localScale.x;
        scale.y = transform.localScale.y;
        // r starts at p3, its width reaches p4 and its height reaches p1, so hits and texel math
        // are measured from p3.
        r.x = p3.transform.position.x;
        r.y = p3.transform.position.y;
        r.width = p4.transform.position.x - p3.transform.position.x;
        r.height = p1.transform.position.y - p3.transform.position.y;
    }

    private void setColor()
    {
        // Both styles tint _Color with currentColor; Default also removes _MainTex, while the
        // other styles set it to t.
        if (currentPt == colorPenTye.Default)
        {
            touchGO.GetComponent<SpriteRenderer>().material.SetColor("_Color", currentColor);
            touchGO.GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", null);
        }
        else
        {
            touchGO.GetComponent<SpriteRenderer>().material.SetColor("_Color", currentColor);
            touchGO.GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", t);
        }
    }

    void onChangeColor(Color c)
    {
        currentColor = c;
    }

    void onChangePen(colorPenTye pt)
    {
        currentPt = pt;
    }

    void onChangePic(string _name)
    {
        picName = _name;
    }

    void onChangePaintType(int t)
    {
        paintType = t;
    }

    void onEaser()
    {
        // Clears in two steps: if stamps exist, it destroys only them; otherwise it resets every
        // loaded piece and the background to white with no texture.
        if (picList.Count > 0)
        {
            for (int i = 0; i <= picList.Count - 1; i++)
            {
                Destroy(picList[i]);
            }
            picList.Clear();
        }
        else
        {
            for (int i = 1; i <= maxPiece; i++)
            {
                piece[i - 1].GetComponent<SpriteRenderer>().material.SetColor("_Color", Color.white);
                piece[i - 1].GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", null);
            }
            bg.GetComponent<SpriteRenderer>().material.SetColor("_Color", Color.white);
            bg.GetComponent<SpriteRenderer>().material.SetTexture("_MainTex", null);
        }
    }

    void onPause(bool b)
    {
        isPause = b;
    }

    void onKeyCode(KeyCode kc)
    {
        // Escape or A loads the colorGame scene.
        if (kc == KeyCode.Escape || kc == KeyCode.A)
        {
            Application.LoadLevel("colorGame");
        }
    }

}
