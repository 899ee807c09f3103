/*
 * Global static state shared across scenes: the current run (stage, energy, distance, speed,
 * invincibility), vehicle data and object pools, shop and album scroll state, share texts, and the
 * DataService opened on first use. It also holds the per-stage random tables for lane timing,
 * safe-lane percentage and the number of CNV vehicles. Static values persist across scene loads
 * until some code assigns them again.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using System;

public class Common
{
    /// <summary>
    /// Rounds to one decimal with Math.Round's default round-half-to-even rule, so 2.46f becomes
    /// 2.5 and 2.25f becomes 2.2.
    /// </summary>
    public static double LamTron(float x)
    {
        return System.Math.Round(x, 1);
    }

    //***************** Chung ***************************

    public static bool isBatTu = false;
    public static int typeItemEnergy = 0;
    public static int stage = 1;
    public static int currentStage = 1;
    public static int quangDuong = 0;
    public static int quangDuongHienThi = 0;
    public static int quangDuongThucTe = 0;
    public static int energy = 25;
    public static int canhHoa = 0;
    /// <summary>
    /// These match the TocDo and Heal values that resetData writes back to Base.
    /// </summary>
    public static float speed = 0.15f;
    public static float heal = 5;
    public static float addTimeBatTu = 0;
    public static bool startGame = false;
    public static int giamEnergy = 1;
    public static bool isShowDebug = false;
    public static int demXemQuangCao;
    public static int amThanh;
    public static List<int> saveIDXe;
    //***************** Share Social ***************************

    public static string LINK_FB_PICTURE_SHARE = "http://share.example/gwdr/gwdr_icon_share.png";
    public static string LINK_FB_SHARE = "http://share.example/gwdr/gwdr.html";
    public static string LINK_FB_NAME_SHARE = "【VIETNAMESE ROAD】渡るのが世界一難しい(?!)ベトナムの道。迫りくるヘンテコバイクをかわして前に前に進むべし！#gamestudio #vietnamese_road http://studio.example/appinfo/";
    public static string LINK_FB_DESCRIPTION_SHARE = "GAME VR";
    public static string TEXT_SHARE = "text share social test";

    public static string TEXT_TWITTER_NOT_INSTALLED = "Twitter \n アプリはまだ設定されていません";
    public static string TEXT_LINE_NOT_INSTALLED = "Line \n アプリはまだ設定されていません";

    /// <summary>
    /// CON_XeScript looks up each vehicle's capture state here by Id, so this list must be loaded
    /// before any vehicle runs.
    /// </summary>
    public static List<Vehicle> listPhuongTien;

    public static string LINK_MORE_GAME_ANDROID = "http://studio.example/appinfo/";
    public static string LINK_MORE_GAME_IOS = "http://studio.example/appinfo/";

    /// <summary>
    /// This is built during static initialisation, so the first use of Common opens the database;
    /// on a device with no saved copy, it copies the file into persistent storage first.
    /// </summary>
    public static DataService ds = new DataService("VietNamRoad_v2_Default.db");

    public static int currentShopIndex = 0;
    public static int currentAlbumIndex = 0;
    public static int oldColorAlbum = -1;
    public static int oldIdAlbum = -1;
    public static int oldColorShop = -1;
    public static int oldIdShop = -1;
    public static int resultManKetQua = 1;
    public static bool isShowDialog = false;

    public static List<Vector3> ds_LuuThuTu = new List<Vector3>();
    public static List<Vector3> ds_LuuPositionContent = new List<Vector3>();
    public static List<int> ds_sttItemShow = new List<int>();
    public static bool isCurrentCapture;
    public static int firstVisibleItem = 0;
    public static int lastVisibleItem = 0;

    public static bool isClickButtonPause;

    public static List<int> listLoaiLan = new List<int>();
    public static List<float> listPosXCanhHoa;

    /// <summary>
    /// Idle pool and running list of vehicle objects; CON_XeScript.OnDisable moves an object from
    /// the second list to the first.
    /// </summary>
    public static List<GameObject> listOBJPhuongTien = new List<GameObject>();
    public static List<GameObject> listOBJPhuongTienDangChay = new List<GameObject>();

    public static float speedXeVaCham;

    public static string nameUI = "UI_Title";

    public static bool isBatTinh = false;
    public static int idXeVaCham = 0;
    public static bool checkLanDangDung = false;

    /// <summary>
    /// Spawn interval for a lane type. Types 2, 4 and 5 reroll on every call with both ends
    /// inclusive, and any other type returns 0.
    /// </summary>
    public static float TanSuatLan(int loaiLan)
    {
        float tanSuatLan = 0;
        if (loaiLan == 1)
        {
            tanSuatLan = 4f;
        }
        else if (loaiLan == 2)
        {
            tanSuatLan = UnityEngine.Random.Range(4f, 5f);
        }
        else if (loaiLan == 3)
        {
            tanSuatLan = 3f;
        }
        else if (loaiLan == 4)
        {
            tanSuatLan = UnityEngine.Random.Range(3f, 4f);
        }
        else if (loaiLan == 5)
        {
            tanSuatLan = UnityEngine.Random.Range(2.5f, 4f);
        }
        return tanSuatLan;
    }

    /// <summary>
    /// The safe-lane percentage rises with the stage, from 20 at stage 1 to 40 at stage 4; any
    /// other stage gives 0.
    /// </summary>
    public static int LanAnToan(int stage)
    {
        int phanTram = 0;
        if (stage == 1)
        {
            phanTram = 20;
        }
        else if (stage == 2)
        {
            phanTram = 25;
        }
        else if (stage == 3)
        {
            phanTram = 30;
        }
        else if (stage == 4)
        {
            phanTram = 40;
        }
        return phanTram;
    }

    //***************** Xe CNV ***************************
    public static int SoCNV(int stage)
    {
        // Stage 1 maps rolls 0–19, 20–89 and 90–99 to 0, 1 and 2 CNV, which is 20%, 70% and 10%;
        // stages 3 and 4 always give at least one.
        int ngauNhien = UnityEngine.Random.Range(0, 100);
        if (stage == 1)
        {
            if (ngauNhien < 20)
            {
                ngauNhien = 0;
            }
            else if (ngauNhien >= 20 && ngauNhien < 90)
            {
                ngauNhien = 1;
            }
            else
            {
                ngauNhien = 2;
            }
        }
        else if (stage == 2)
        {
            if (ngauNhien < 10)
            {
                ngauNhien = 0;
            }
            else if (ngauNhien >= 10 && ngauNhien < 60)
            {
                ngauNhien = 1;
            }
            else
            {
                ngauNhien = 2;
            }
        }
        else if (stage == 3)
        {
            if (ngauNhien < 40)
            {
                ngauNhien = 1;
            }
            else if (ngauNhien >= 40 && ngauNhien < 90)
            {
                ngauNhien = 2;
            }
            else
            {
                ngauNhien = 3;
            }
        }
        else if (stage == 4)
        {
            if (ngauNhien < 20)
            {
                ngauNhien = 1;
            }
            else if (ngauNhien >= 20 && ngauNhien < 60)
            {
                ngauNhien = 2;
            }
            else if (ngauNhien >= 60 && ngauNhien < 90)
            {
                ngauNhien = 3;
            }
            else
            {
                ngauNhien = 4;
            }
        }
        return ngauNhien;
    }
    public static List<float> listObjetIntLan = new List<float>();

    /// <summary>
    /// Five item X positions 1.5 apart, the same values as Const.arrLine.
    /// </summary>
    public static float[] listPositionItem =
        {
        -3f,
        -1.5f,
        0,
        1.5f,
        3f
    };
    //***************** Hien  Ads ***************************

    public static bool canShowAds = false;

    public static bool firtInGame = false;

}
