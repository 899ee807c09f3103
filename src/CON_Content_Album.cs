/*
 * Runs the album screen, the twin of the shop: Awake clones fifty list rows, one for each vehicle
 * with Id 1 to 50, and fills them from the vehicle table. A captured vehicle shows its name and
 * description, an uncaptured one "? ? ?" and its Hint. Opening the album ends the "current run"
 * state of captures (UpdateAllPhuongTienThanhCu), and rows of captures not yet viewed carry a New
 * mark (SelectPhuongTienIsNew), cleared once the vehicle is shown (UpdateIsNewPhuongTien). When the
 * number of captured vehicles reaches a Bonus row's PicTotal, its Prize in flowers is added once
 * and a popup says so. Back returns to the title through UI_Load. CON_Scroll_Album scrolls the rows
 * in listPositionContent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class CON_Content_Album : MonoBehaviour
{
    //UI Information
    public TextMesh textName;
    public TextMesh textDescription;
    public TextMesh textSoLuongHoaHienCo;
    public TextMesh textBonus;
    public GameObject buttonBack;
    public GameObject buttonOK;
    public GameObject popUpBonus;
    public GameObject BG3;
    public GameObject itemContent;

    //Customize Table
    private List<Vehicle> listVehicle;
    private int limitContent = 50;
    /// <summary>
    /// Y position of the next row, lowered by 1.13 after each clone, as in the shop.
    /// </summary>
    private float toaDoYitemContent = -0.22f;
    /// <summary>
    /// Row transforms in display order; CON_Scroll_Album shows and hides them as they scroll.
    /// </summary>
    public static List<Transform> listPositionContent;

    private tk2dSprite tkBackground;
    private int idButton;
    public bool canTouch;
    private int dataSound;

    void Awake()
    {
        canTouch = true;
        Common.isShowDialog = false;
        listPositionContent = new List<Transform>();
        for (int i = 0; i < limitContent; i++)
        {
            GameObject itemContentPerform = Instantiate(itemContent);
            itemContentPerform.transform.parent = transform;
            itemContentPerform.transform.localPosition = new Vector3(-3.1f, toaDoYitemContent, 0);
            listPositionContent.Add(itemContentPerform.transform);
            toaDoYitemContent = toaDoYitemContent - 1.13f;
        }

        // Captures of the last run are no longer current once the album is opened, so every
        // unviewed capture is listed as new below.
        Common.ds.UpdateAllPhuongTienThanhCu();
        listVehicle = Common.ds.ThongTinPhuongTien().Where(p => p.Id > 0 && p.Id <= 50).ToList();
        List<int> listIdMoi = Common.ds.SelectPhuongTienIsNew(0).Select(p => p.Id).ToList();
        for (int i = 0; i < listVehicle.Count; i++)
        {
            listVehicle[i].IsNew = listIdMoi.Contains(listVehicle[i].Id) ? 1 : 0;
            CustomizeListObject(listPositionContent[i], i);
        }

        tkBackground = BG3.GetComponent<tk2dSprite>();
        popUpBonus.SetActive(false);
        LoadData();
    }

    void Start()
    {
        ShowVehicle(Common.currentAlbumIndex);

        CON_SoundTitle.instance.ResumeSoundBGTitle();
        Common.amThanh = Common.ds.GetTableBase().SoundOn;
        dataSound = Common.amThanh;
        if (dataSound == 1)
        {
            CON_Sound.soundOff = false;
            CON_SoundPlay.soundOff = false;
            CON_SoundVehicle.soundOff = false;
            CON_SoundBatTinh.soundOff = false;
            CON_SoundTitle.instance.ResumeSoundBGTitle();
        }
        else if (dataSound == 0)
        {
            CON_Sound.soundOff = true;
            CON_SoundPlay.soundOff = true;
            CON_SoundVehicle.soundOff = true;
            CON_SoundBatTinh.soundOff = true;
            CON_SoundTitle.instance.PauseSoundBGTitle();
        }
        CON_Sound.instance.SoundOff(CON_Sound.soundOff);
        CON_SoundPlay.instance.SoundOff(CON_SoundPlay.soundOff);
        CON_SoundVehicle.instance.SoundOff(CON_SoundVehicle.soundOff);
        CON_SoundBatTinh.instance.SoundOff(CON_SoundBatTinh.soundOff);
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            if (!Common.isShowDialog)
            {
                Common.nameUI = "UI_Title";
                DG.Tweening.DOTween.KillAll(false);
                Application.LoadLevel("UI_Load");
            }
            if (popUpBonus.activeSelf)
            {
                canTouch = true;
                Common.isShowDialog = false;
                popUpBonus.SetActive(false);
            }
        }
    }

    //Customize Item
    void CustomizeListObject(Transform contentRoot, int index)
    {
        Vehicle vehicle = listVehicle[index];
        contentRoot.Find("ID").GetComponent<TextMesh>().text = vehicle.Id.ToString("00");
        contentRoot.Find("ItemName").GetComponent<TextMesh>().text = vehicle.IsCapture == 1 ? vehicle.NameJP : "? ? ?";
        contentRoot.Find("New").gameObject.SetActive(vehicle.IsNew == 1);

        if (index == Common.currentAlbumIndex)
        {
            contentRoot.Find("Row").GetComponent<tk2dSprite>().SetSprite(2);
            contentRoot.Find("ID").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
            contentRoot.Find("ItemName").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
        }
        else
        {
            contentRoot.Find("Row").GetComponent<tk2dSprite>().SetSprite(index % 2);
            contentRoot.Find("ID").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
            contentRoot.Find("ItemName").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
        }
    }

    /// <summary>
    /// Reads the flower count and stage background, and pays each picture bonus that the captured
    /// count has reached and that was not paid before.
    /// </summary>
    public void LoadData()
    {
        Common.canhHoa = Common.ds.GetTableBase().Flower;

        int soXeDaChup = listVehicle.Count(p => p.IsCapture == 1);
        List<Bonus> listBonus = Common.ds.getBonusByCapturePicTotal(soXeDaChup, 0).ToList();
        int tongThuong = 0;
        foreach (Bonus bonus in listBonus)
        {
            tongThuong += bonus.Prize;
            Common.ds.setIsReceiveBonus(1, bonus.Id);
        }
        if (tongThuong > 0)
        {
            Common.canhHoa += tongThuong;
            Common.ds.UpdateCanhSen(Common.canhHoa, 1);
            textBonus.text = "写真 " + soXeDaChup + " 枚達成！\nハスの花 + " + tongThuong;
            popUpBonus.SetActive(true);
            Common.isShowDialog = true;
        }
        textSoLuongHoaHienCo.text = "x " + Common.canhHoa.ToString();

        tkBackground.spriteId = Common.ds.ThongTinCacManChoi().ElementAt(Common.stage - 1).DestinationImageID;
    }

    /// <summary>
    /// Shows a vehicle's details and clears its New mark, since it has now been seen.
    /// </summary>
    void ShowVehicle(int index)
    {
        Vehicle vehicle = listVehicle[index];
        if (vehicle.IsCapture == 1)
        {
            textName.text = vehicle.Id.ToString("00") + "     " + vehicle.NameJP;
            textDescription.text = vehicle.Description;
        }
        else
        {
            textName.text = vehicle.Id.ToString("00") + "     " + "? ? ?";
            textDescription.text = vehicle.Hint;
        }
        if (vehicle.IsNew == 1)
        {
            vehicle.IsNew = 0;
            Common.ds.UpdateIsNewPhuongTien(vehicle.Id);
            listPositionContent[index].Find("New").gameObject.SetActive(false);
        }
    }

    #region EasyTouch Listeners
    void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    public void OnDestroy()
    {
        UnsubscribeEvent();
    }

    public void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    /// <summary>
    /// Selects a row: the old row gets its own look back, the tapped one is highlighted and its
    /// vehicle shown.
    /// </summary>
    public void On_TouchStart(Gesture gesture)
    {
        if (Common.isShowDialog)
        {
            return;
        }
        for (int i = 0; i < listPositionContent.Count; i++)
        {
            if (gesture.pickedObject == listPositionContent[i].Find("Row").gameObject)
            {
                CON_Sound.instance.PlaySoundSEChoose();
                int oldIndex = Common.oldIdAlbum != -1 ? Common.oldIdAlbum : Common.currentAlbumIndex;
                listPositionContent[oldIndex].Find("Row").GetComponent<tk2dSprite>().SetSprite(oldIndex % 2);
                listPositionContent[oldIndex].Find("ID").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                listPositionContent[oldIndex].Find("ItemName").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);

                listPositionContent[i].Find("Row").GetComponent<tk2dSprite>().SetSprite(2);
                listPositionContent[i].Find("ID").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
                listPositionContent[i].Find("ItemName").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);

                Common.currentAlbumIndex = i;
                Common.oldIdAlbum = i;
                ShowVehicle(i);
                break;
            }
        }
    }

    public void On_TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject == buttonBack && !Common.isShowDialog && canTouch)
        {
            CON_Sound.instance.PlaySoundSEChoose();
            ZoomInButton(buttonBack, 1);
        }
        else if (gesture.pickedObject == buttonOK && canTouch)
        {
            canTouch = false;
            CON_Sound.instance.PlaySoundButtonClickOK();
            ZoomInButton(buttonOK, 2);
        }
    }

    void ZoomInButton(GameObject button, int _idButton)
    {
        idButton = _idButton;
        button.transform.DOScale(Const.ZOOM_BUTTON_SIZE_IN, Const.ZOOM_BUTTON_SPEED).OnComplete(ZoomOutButton);
    }

    void ZoomOutButton()
    {
        GameObject button = idButton == 1 ? buttonBack : buttonOK;
        button.transform.DOScale(1.0f, Const.ZOOM_BUTTON_SPEED).OnComplete(ZoomDone);
    }

    void ZoomDone()
    {
        if (idButton == 1)
        {
            Common.nameUI = "UI_Title";
            DG.Tweening.DOTween.KillAll(false);
            Application.LoadLevel("UI_Load");
        }
        else if (idButton == 2)
        {
            canTouch = true;
            Common.isShowDialog = false;
            popUpBonus.SetActive(false);
        }
    }
    #endregion
}
