/*
 * Holds static settings, with defaults, shared across the program: the artwork name and id, saved
 * brush colours and numeric brush settings, the background image name and solid colour, the pen
 * transparency, a share mode, and whether work was saved during the current login.
 */
using UnityEngine;

public class Exchange
{
    public static GameObject visibleGO;

    public static string name="dinosaur";//绘画作品名字
    public static int id=1;//作品ID

    public static int drawSaveColorSingle = 4;  //单色
    public static int drawSaveColorSingle2 = 2;//普通笔

    public static Color drawSaveColorDoubleCOuter = Color.yellow;    //双色
    public static int drawSaveColorDouble=4;

    public static int drawSaveColorLight = 7;       //高光

    /// <summary>
    /// Each component is divided by 255 to turn a 0–255 value into Unity's 0–1 colour range.
    /// </summary>
    public static Color drawSaveColorSingleC = new Color(246f/255f, 30f/255f, 9f/255f);
    public static Color drawSaveColorSingle2C = Color.white;
    public static Color drawSaveColorDoubleCIner = new Color(246f/255f, 30f/255f, 9f/255f);
    public static Color drawSaveColorLightC = new Color(22f/255f, 121f/255f, 1f);


    public static string drawSaveBG="Background_1";        //背景图片

    public static Color drawSavePure = Color.black;     //背景纯色

    public static float penPer=0.2f;           //笔的透明度

    public static int shareCreateBy = 1;    //分享的创建方式

    public static bool HaveSave=false;         //登录中是否保存过作品

    public static string qqQun = "0";   //qq群
}
