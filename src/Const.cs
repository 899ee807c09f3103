/*
 * Fixed tuning values: move sizes and speeds, button zoom, Japanese dialog texts, the five lane X
 * positions and the vehicle ids each of the four stages draws from.
 */
using UnityEngine;
using System.Collections.Generic;

public class Const
{

    public const float MOVE_SIZE_X = 0.5f;
    public const float MOVE_SIZE_Y = 1.6625f;
    public const float MOVING_SIZE_Y = 0.554f;

    public const float MOVE_SPEED_2 = 1.2f;
    public static float MOVE_SPEED = 0.15f;
    public static float MOVE_SPEED_3 = 0.15f;

    public const float ZOOM_BUTTON_SIZE_IN = 0.9f;
    public const float ZOOM_BUTTON_SPEED = 0.1f;

    public static int LEVEL = 0;

    public const string TEXT_STAGE = "Stage";
    public const string TEXT_ENERGY = "ENERGY";

    public static Vector3 thumbBtnPosition_Shop = Vector3.zero;
    public static Vector3 scrollPosition_Shop = Vector3.zero;

    public static Vector3 thumbBtnPosition_Album = Vector3.zero;
    public static Vector3 scrollPosition_Album = Vector3.zero;

    public const int TONG_LANXE = 9;

    public static int SO_LAN_XE_CHAY_DAU = 3;

    /// <summary>
    /// Stays zero until ImobileAdBanner creates the banner and stores its view id here.
    /// </summary>
    public static int adViewId;

    // txt   

    public static string TEXT_BACK_TITLE = "ゲームを終了して\nメインメニューに\n戻りますか？";
    public static string TEXT_RESTART = "ステージの最初から\nやり直しますか？";


    /// <summary>
    /// Indexed by lane number minus one, so lane 1 is −3 and lane 5 is 3.
    /// </summary>
    public static float[] arrLine = { -3.0f, -1.5f, 0f, 1.5f, 3.0f };

    /// <summary>
    /// These are exactly the last three ids of each stage list, 12 ids in all.
    /// </summary>
    public static List<int> listXeHiem = new List<int>() { 20, 21, 39, 16, 15, 25, 19, 34, 18, 30, 31,50 };
    /// <summary>
    /// Computed once, when Const is first used, from the screen size at that moment.
    /// </summary>
    public static float tyleWidth = Screen.height / 1.77f / Screen.width;

    public static int[] LIST_ID_XE_STAGE_1 = { 1, 2, 3, 5, 9, 10, 12, 28, 37, 38, 39, 20, 21};
    public static int[] LIST_ID_XE_STAGE_2 = { 51, 52, 4, 7, 13, 22, 14, 23, 26, 24, 16, 15, 25 };
    public static int[] LIST_ID_XE_STAGE_3 = { 6, 17, 32, 49, 44, 40, 42, 33, 27, 35, 19, 34, 18 };
    public static int[] LIST_ID_XE_STAGE_4 = { 8, 11, 29, 36, 41, 43, 45, 46, 47, 48, 30, 31, 50 };
}
