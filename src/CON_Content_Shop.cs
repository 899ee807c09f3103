/*
 * Runs the shop screen: on Awake it clones thirty list rows, fills them from the item table and
 * reads the saved flower count and stage background, then Start shows the details of the item at
 * Common.currentShopIndex and applies the saved sound setting. EasyTouch events drive the rest.
 * On_TouchStart selects a row and redraws the detail panel, and On_TouchUp starts a press
 * animation on a button. When that animation ends, ZoomDone acts on the button. The field idButton
 * carries which button was pressed from the press to ZoomDone, and canTouch and
 * Common.isShowDialog gate which buttons respond while a dialog is open. Purchases and uses write
 * straight to the database through Common.ds and then reload listItem.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class CON_Content_Shop : MonoBehaviour
{
	//UI Information
    public TextMesh textHint;
    public TextMesh textDescription;
    public TextMesh textFunction;
    public TextMesh textMoney;
    public TextMesh textSoLuongHoaHienCo;
    public TextMesh textName;
    public TextMesh textBuy;
    public TextMesh textPlus;
    public TextMesh textPrice;
    public TextMesh textUse;
    public GameObject buttonBuy;
    public GameObject buttonBack;
    public GameObject flower;
    public GameObject buttonYes;
    public GameObject buttonNo;
    public GameObject buttonOK;
    public GameObject blackBG;
    public GameObject BG3;
    public GameObject itemContent;
    public GameObject buttonUse;
    public GameObject popUpUse;
    public GameObject buttonUseYes;
    public GameObject buttonUseNo;
    public GameObject buttonUseOk;

    //Customize Table
    private List<Item> listItem;
    /// <summary>
    /// Number of row objects cloned in Awake; every item in the table needs its own row, so the
    /// item count has to stay within this limit.
    /// </summary>
    private int limitContent = 30;
    /// <summary>
    /// Y position of the next row to place, lowered by 1.13 after each clone: row 0 sits at -0.22,
    /// row 1 at -1.35, row 2 at -2.48.
    /// </summary>
    private float toaDoYitemContent = -0.22f;
    /// <summary>
    /// Row transforms in display order, static so other code can reach them; On_TouchStart and
    /// LoadRow index it by row number.
    /// </summary>
    public static List<Transform> listPositionContent;

	//Component
    private tk2dSprite tkBtnBuy;
    private tk2dSprite tkBackground;
    private tk2dSprite tkBtnUse;
    /// <summary>
    /// Button id (1 to 9) stored by ZoomInButton and read by ZoomOutButton and ZoomDone after the
    /// tween, because the tween callbacks take no arguments.
    /// </summary>
    private int idButton;
    private BoxCollider2D boxBtnBuy;
    /// <summary>
    /// Set to false by the dialog buttons while their animation runs and set back to true in
    /// ZoomDone, so a second tap on a dialog button is ignored until the first one has finished.
    /// </summary>
    public bool canTouch;
    private int dataSound;
    private int soHoaHienCo;
    private int energy;
    private float speed;
    private float heal;
    private float batTu;
    private Transform transTextBuy;
    /// <summary>
    /// Stage rows from the database; LoadData takes the background image id of the current stage
    /// from them.
    /// </summary>
    private IEnumerable<Stage> stage;

    /// <summary>
    /// Builds the list before Start runs, because Start and the touch handlers depend on
    /// listPositionContent and listItem already being filled.
    /// </summary>
    void Awake()
    {
        canTouch = true;
        listPositionContent = new List<Transform>();
        for (int i = 0; i < limitContent; i++)
        {
            // Each clone is parented to this object and placed at a fixed x, and its transform is
            // kept as the row for that slot.
            GameObject itemContentPerform = Instantiate(itemContent);
            itemContentPerform.transform.parent = transform;
            itemContentPerform.transform.localPosition = new Vector3(-3.1f, toaDoYitemContent, 0);
            listPositionContent.Add(itemContentPerform.transform);
            toaDoYitemContent = toaDoYitemContent - 1.13f;
        }

        // Items come from the database. LoadData reloads them a few lines later, so this first
        // read only feeds the row setup below.
        listItem = Common.ds.ThongTinSanVat().ToList();
        for (int i = 0; i < listItem.Count; i++)
        {
            // Row i gets index Id - 1, and CustomizeListObject uses that index both to read
            // listItem and to compare with Common.currentShopIndex. The row therefore shows the
            // item whose list position equals its Id minus 1, which assumes Ids run 1, 2, 3 and so
            // on in list order.
            CustomizeListObject(listPositionContent[i], listItem[i].Id - 1);
        }

        // These components are cached here, after the rows are built, and Start and the handlers
        // use them without further lookups.
        boxBtnBuy = buttonBuy.GetComponent<BoxCollider2D>();
        tkBtnBuy = buttonBuy.GetComponent<tk2dSprite>();
        tkBackground = BG3.GetComponent<tk2dSprite>();
        tkBtnUse = buttonUse.GetComponent<tk2dSprite>();
        // Both popups start hidden; they only open from ZoomDone.
        blackBG.SetActive(false);
        popUpUse.SetActive(false);
        transTextBuy = textBuy.transform;
        // LoadData must run after tkBackground is assigned, because it ends by setting the
        // background sprite.
        LoadData();
    }

    // Use this for initialization
    void Start()
    {
        // Resets the dialog text to its default height; the buy flow later moves it to 0.4 or
        // 0.86.
        transTextBuy.localPosition = new Vector3(0, 0.57f, 0);
        //Param row 1
        if (listItem[Common.currentShopIndex].IsLocked == 0)
        {
            // Item 30 gets a fixed title string instead of the Id plus NameJP built in the else
            // branch.
            if (listItem[Common.currentShopIndex].Id == 30)
            {
                textName.text = "30    これ無しでベトナムは語れない！ヌックマム";
            }
            else
            {
                // Pads single-digit Ids with a zero, so Id 7 shows as "07" and Id 12 shows as
                // "12"; On_TouchStart later parses this padded text back into an index.
                textName.text = (listItem[Common.currentShopIndex].Id.ToString().Length == 1 ? "0" + listItem[Common.currentShopIndex].Id.ToString() : listItem[Common.currentShopIndex].Id.ToString()) + "     " + listItem[Common.currentShopIndex].NameJP;
            }
            textDescription.text = listItem[Common.currentShopIndex].Description;
        }
        else if (listItem[Common.currentShopIndex].IsLocked == 1)
        {
            // A locked item keeps its number but masks its name, and the description field shows
            // its Hint instead.
            textName.text = (listItem[Common.currentShopIndex].Id.ToString().Length == 1 ? "0" + listItem[Common.currentShopIndex].Id.ToString() : listItem[Common.currentShopIndex].Id.ToString()) + "     " + "? ? ? ? ? ? ? ? ? ? ? ? ";
            textDescription.text = listItem[Common.currentShopIndex].Hint;
        }
        //Param row 2
        if (listItem[Common.currentShopIndex].IsBought == 0)
        {
            // An unbought but unlocked item gets sprite 6 with its collider on. A locked one gets
            // sprite 11 with the collider off, so taps on the buy button never reach On_TouchUp.
            if (listItem[Common.currentShopIndex].IsLocked == 0)
            {
                tkBtnBuy.SetSprite(6);
                boxBtnBuy.enabled = true;
            }
            else if (listItem[Common.currentShopIndex].IsLocked == 1)
            {
                tkBtnBuy.SetSprite(11);
                boxBtnBuy.enabled = false;
            }
            // The price row (flower icon, amount, label) is shown only while the item is unbought;
            // the bought branch hides it.
            flower.SetActive(true);
            textMoney.gameObject.SetActive(true);
            textMoney.text = "x " + listItem[Common.currentShopIndex].Price.ToString();
            textPrice.gameObject.SetActive(true);
            textPrice.text = "Price: ";
            // The effect line depends on EffectType: 0 shows the item's Energy value, and types 1
            // to 3 show fixed text picked by Id. For example, Ids 27 and 29 show revival +1 and
            // other type 1 items show +0.5.
            if (listItem[Common.currentShopIndex].EffectType == 0)
            {
                // Energy is the only effect whose amount is read from the item data; the other
                // lines are literal text.
                textFunction.text = "購入すると Energy が + " + listItem[Common.currentShopIndex].Energy;
            }
            else if (listItem[Common.currentShopIndex].EffectType == 1)
            {
                if (listItem[Common.currentShopIndex].Id == 29 || listItem[Common.currentShopIndex].Id == 27)
                {
                    textFunction.text = "復活速度 + 1";
                }
                else
                {
                    textFunction.text = "復活速度 + 0.5";
                }
            }
            else if (listItem[Common.currentShopIndex].EffectType == 2)
            {
                // Both branches set the same text, so item 30 looks like any other type 2 item
                // here.
                if (listItem[Common.currentShopIndex].Id == 30)
                {
                    textFunction.text = "移動速度 + 10%";
                }
                else
                {
                    textFunction.text = "移動速度 + 10%";
                }
            }
            else if (listItem[Common.currentShopIndex].EffectType == 3)
            {
                // Item 26 shows +0.4 seconds and other type 3 items show +0.2 seconds; the amount
                // actually saved comes from the item's BatTu field in ZoomDone.
                if (listItem[Common.currentShopIndex].Id == 26)
                {
                    textFunction.text = "無敵時間 + 0.4秒";
                }
                else
                {
                    textFunction.text = "無敵時間 + 0.2秒";
                }
            }



        }
        else if (listItem[Common.currentShopIndex].IsBought == 1 && listItem[Common.currentShopIndex].IsLocked == 0)
        {
            // A bought item shows sprite 11 on the buy button. The collider is not switched off
            // here, but On_TouchUp ignores buy taps when IsBought is 1.
            tkBtnBuy.SetSprite(11);
            flower.SetActive(false);
            textMoney.gameObject.SetActive(false);
            textPrice.gameObject.SetActive(false);
            textFunction.text = "このアイテムはすでに購入済みです";

            // Default buy-button position with the Use button hidden; items 29 and 30 move the buy
            // button left to make room for Use.
            buttonBuy.transform.localPosition = new Vector3(1.69f, 3.45f, -3);
            buttonUse.SetActive(false);
            // Only items 29 and 30 have a Use button; it shows sprite 13 when isUsedOnce is 1 and
            // sprite 12 when it is 0.
            if (listItem[Common.currentShopIndex].Id == 29 || listItem[Common.currentShopIndex].Id == 30)
            {
                buttonBuy.transform.localPosition = new Vector3(0.3f, 3.45f, -3);
                buttonUse.SetActive(true);
                if (listItem[Common.currentShopIndex].isUsedOnce == 1)
                    tkBtnUse.SetSprite(13);
                else if (listItem[Common.currentShopIndex].isUsedOnce == 0)
                    tkBtnUse.SetSprite(12);

            }
        }

        //Sound
        CON_SoundTitle.instance.ResumeSoundBGTitle();
        // SoundOn comes from the base table: 1 unmutes and 0 mutes. Any other value leaves the
        // static soundOff flags as they were, and those flags are still passed to the SoundOff
        // calls below.
        Common.amThanh = Common.ds.GetTableBase().SoundOn;
        dataSound = Common.amThanh;
        // The four static flags are set together, so every sound controller follows the one saved
        // setting.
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
            // Muting also pauses the title music that was resumed a few lines above.
            CON_Sound.soundOff = true;
            CON_SoundPlay.soundOff = true;
            CON_SoundVehicle.soundOff = true;
            CON_SoundBatTinh.soundOff = true;
            CON_SoundTitle.instance.PauseSoundBGTitle();
        }
        // Each controller is handed its flag explicitly, so setting the flags alone is not enough
        // to change the audio.
        CON_Sound.instance.SoundOff(CON_Sound.soundOff);
        CON_SoundPlay.instance.SoundOff(CON_SoundPlay.soundOff);
        CON_SoundVehicle.instance.SoundOff(CON_SoundVehicle.soundOff);
        CON_SoundBatTinh.instance.SoundOff(CON_SoundBatTinh.soundOff);
    }

    // Update is called once per frame
    void Update()
    {
        // The Android back key either leaves the shop or closes whichever popup is open.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            // With no dialog shown, the scene changes to the loading scene with Common.nameUI set
            // to the title. All tweens are killed first, so no tween callback runs on this object
            // after the scene is unloaded.
            if (!Common.isShowDialog)
            {
                Common.nameUI = "UI_Title";
                DG.Tweening.DOTween.KillAll(false);
                Application.LoadLevel("UI_Load");
            }
            // Closes the buy popup and its two text lines and clears both flags, the same steps as
            // the No button (id 4).
            if (blackBG.activeSelf)
            {
                canTouch = true;
                Common.isShowDialog = false;
                blackBG.SetActive(false);
                textBuy.gameObject.SetActive(false);
                textPlus.gameObject.SetActive(false);
            }
            // Closes the use popup, the same steps as buttons 8 and 9.
            if (popUpUse.activeSelf)
            {
                canTouch = true;
                Common.isShowDialog = false;
                popUpUse.SetActive(false);
                textUse.gameObject.SetActive(false);
            }
        }

    }

    //Customize Item
    void CustomizeListObject(Transform contentRoot, int itemId)
    {
        // itemId is an index into listItem, not an Id, and the displayed number is padded to two
        // digits as in Start.
        contentRoot.Find("ID").GetComponent<TextMesh>().text = listItem[itemId].Id.ToString().Length == 1 ? "0" + listItem[itemId].Id.ToString() : listItem[itemId].Id.ToString();
        contentRoot.Find("ItemName").GetComponent<TextMesh>().text = listItem[itemId].NameJP;

        // The row of the current shop item gets highlight sprite 2 and the pink text colour;
        // On_TouchStart applies the same look to a tapped row.
        if (itemId == Common.currentShopIndex)
        {
            contentRoot.Find("Row").GetComponent<tk2dSprite>().SetSprite(2);
            contentRoot.Find("ID").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
            contentRoot.Find("ItemName").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
            contentRoot.Find("textSoLuongCanThiet").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
        }
        else
        {
            // Rows that are not selected alternate sprites by index parity: index 4 gets sprite 0
            // and index 5 gets sprite 1. On_TouchStart saves this sprite so it can restore it when
            // the selection moves.
            if (itemId % 2 == 0)
                contentRoot.Find("Row").GetComponent<tk2dSprite>().SetSprite(0);
            else
                contentRoot.Find("Row").GetComponent<tk2dSprite>().SetSprite(1);
            contentRoot.Find("ID").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
            contentRoot.Find("ItemName").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
            contentRoot.Find("textSoLuongCanThiet").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
        }
        // An unbought item shows check sprite 10 and its price. A bought item shows sprite 7,
        // moves the check mark and hides the price.
        if (listItem[itemId].IsBought == 0)
        {
            contentRoot.Find("Check").GetComponent<tk2dSprite>().SetSprite(10);
            contentRoot.Find("textSoLuongCanThiet").gameObject.SetActive(true);
            contentRoot.Find("textSoLuongCanThiet").GetComponent<TextMesh>().text = "x " + listItem[itemId].Price.ToString();
        }
        else if (listItem[itemId].IsBought == 1)
        {
            contentRoot.Find("Check").GetComponent<tk2dSprite>().SetSprite(7);
            contentRoot.Find("Check").transform.localPosition = new Vector3(5.29f, -0.51f, 0);
            contentRoot.Find("textSoLuongCanThiet").gameObject.SetActive(false);
        }
        // An unlocked item keeps the name set above; a locked one has its name masked and drawn at
        // font size 25.
        if (listItem[itemId].IsLocked == 0)
        { }
        else if (listItem[itemId].IsLocked == 1)
        {
            contentRoot.Find("ItemName").GetComponent<TextMesh>().text = "? ? ? ? ? ? ? ? ? ? ? ? ";
            contentRoot.Find("ItemName").GetComponent<TextMesh>().fontSize = 25;
        }
    }

    /// <summary>
    /// Reloads items and the flower count from the database and applies the current stage
    /// background. It is public, so it can be called again to refresh the screen.
    /// </summary>
    public void LoadData()
    {
        listItem = Common.ds.ThongTinSanVat().ToList();

        // The flower count is cached in Common.canhHoa and in soHoaHienCo; ZoomDone reads it again
        // before each purchase.
        Common.canhHoa = Common.ds.GetTableBase().Flower;
        soHoaHienCo = Common.canhHoa;
        textSoLuongHoaHienCo.text = "x " + soHoaHienCo.ToString();

        stage = Common.ds.ThongTinCacManChoi();
        // Common.stage counts from 1 while ElementAt counts from 0, so stage 1 uses element 0.
        ChangeBackgroundShop(stage.ElementAt(Common.stage - 1).DestinationImageID);
    }

    public void ChangeBackgroundShop(int id)
    {
        // Sets the sprite id on the background directly, so id has to be a valid sprite id in that
        // sprite's collection.
        tkBackground.spriteId = id;
    }

    #region EasyTouch Listeners
    /// <summary>
    /// EasyTouch events are static, so the handlers are added here and removed in UnsubscribeEvent.
    /// </summary>
    void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    /// <summary>
    /// Unsubscribes when disabled so a disabled shop stops reacting to touches.
    /// </summary>
    void OnDisable()
    {
        UnsubscribeEvent();
    }

    /// <summary>
    /// Unsubscribing again here does no harm, because removing a delegate that is not subscribed
    /// leaves a C# event unchanged.
    /// </summary>
    public void OnDestroy()
    {
        UnsubscribeEvent();
    }

    public void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    /// <summary>
    /// Selects a row: it restores the previous row's look, highlights the tapped row, sets
    /// Common.currentShopIndex and redraws the detail panel. It does nothing while a dialog is
    /// open.
    /// </summary>
    public void On_TouchStart(Gesture gesture)
    {
        if (!Common.isShowDialog)
        {
            for (int i = 0; i < listPositionContent.Count; i++)
            {
                // Compares the picked object with each row's Row child and stops at the first
                // match (see the break at the end).
                if (gesture.pickedObject == listPositionContent[i].transform.Find("Row").gameObject)
                {
                    CON_Sound.instance.PlaySoundSEChoose();
                    // Common.oldIdShop holds the row highlighted by the last tap, and -1 means no
                    // tap has been made yet.
                    if (Common.oldIdShop != -1)
                    {
                        listPositionContent[Common.oldIdShop].transform.Find("Row").GetComponent<tk2dSprite>().SetSprite(Common.oldColorShop);
                        listPositionContent[Common.oldIdShop].transform.Find("ID").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                        listPositionContent[Common.oldIdShop].transform.Find("ItemName").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                        listPositionContent[Common.oldIdShop].transform.Find("textSoLuongCanThiet").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                    }
                    else
                    {
                        // With no earlier tap recorded, row 0 is reset to sprite 0 and white text.
                        listPositionContent[0].transform.Find("Row").GetComponent<tk2dSprite>().SetSprite(0);
                        listPositionContent[0].transform.Find("ID").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                        listPositionContent[0].transform.Find("ItemName").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                        listPositionContent[0].transform.Find("textSoLuongCanThiet").GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                    }
                    // The tapped row's current sprite is saved before it is replaced by sprite 2;
                    // if this line came after SetSprite(2), the next restore would put back the
                    // highlight sprite.
                    Common.oldColorShop = listPositionContent[i].transform.Find("Row").GetComponent<tk2dSprite>().spriteId;
                    listPositionContent[i].transform.Find("Row").GetComponent<tk2dSprite>().SetSprite(2);
                    listPositionContent[i].transform.Find("ID").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
                    listPositionContent[i].transform.Find("ItemName").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);
                    listPositionContent[i].transform.Find("textSoLuongCanThiet").GetComponent<TextMesh>().color = new Color32(210, 95, 130, 255);

                    // The index comes from the row's ID text: "07" parses to 7 and gives index 6.
                    // This only works because CustomizeListObject writes a plain number there; a
                    // text that is not a number would make int.Parse throw.
                    Common.currentShopIndex = int.Parse(listPositionContent[i].transform.Find("ID").GetComponent<TextMesh>().text) - 1;

                    // The row number is saved, not the item index; the next tap uses it to find
                    // the row to restore.
                    Common.oldIdShop = i;

                    //Param row 1
                    if (listItem[Common.currentShopIndex].IsLocked == 0)
                    {
                        // The name and description follow the same rules as in Start.
                        if (listItem[Common.currentShopIndex].Id == 30)
                        {
                            textName.text = "30    これ無しでベトナムは語れない！ヌックマム";
                        }
                        else
                        {
                            textName.text = (listItem[Common.currentShopIndex].Id.ToString().Length == 1 ? "0" + listItem[Common.currentShopIndex].Id.ToString() : listItem[Common.currentShopIndex].Id.ToString()) + "     " + listItem[Common.currentShopIndex].NameJP;
                        }
                        textDescription.text = listItem[Common.currentShopIndex].Description;
                    }
                    else if (listItem[Common.currentShopIndex].IsLocked == 1)
                    {
                        textName.text = (listItem[Common.currentShopIndex].Id.ToString().Length == 1 ? "0" + listItem[Common.currentShopIndex].Id.ToString() : listItem[Common.currentShopIndex].Id.ToString()) + "     " + "? ? ? ? ? ? ? ? ? ? ? ? ";
                        textDescription.text = listItem[Common.currentShopIndex].Hint;
                    }
                    //Param row 2
                    buttonBuy.transform.localPosition = new Vector3(1.69f, 3.45f, -3);
                    // Resets the buy-button position and hides Use before the branches below, so
                    // the layout of a previously selected usable item does not carry over to the
                    // new one.
                    buttonUse.SetActive(false);
                    // Unbought items show the buy state and effect text the same way Start does,
                    // with both type 2 cases folded into one line.
                    if (listItem[Common.currentShopIndex].IsBought == 0)
                    {


                        if (listItem[Common.currentShopIndex].IsLocked == 0)
                        {
                            tkBtnBuy.SetSprite(6);
                            boxBtnBuy.enabled = true;
                        }
                        else if (listItem[Common.currentShopIndex].IsLocked == 1)
                        {
                            tkBtnBuy.SetSprite(11);
                            boxBtnBuy.enabled = false;
                        }
                        flower.SetActive(true);
                        textMoney.gameObject.SetActive(true);
                        textMoney.text = "x " + listItem[Common.currentShopIndex].Price.ToString();
                        textPrice.gameObject.SetActive(true);
                        textPrice.text = "Price: ";
                        if (listItem[Common.currentShopIndex].EffectType == 0)
                        {
                            textFunction.text = "購入すると Energy が + " + listItem[Common.currentShopIndex].Energy;
                        }
                        else if (listItem[Common.currentShopIndex].EffectType == 1)
                        {
                            if (listItem[Common.currentShopIndex].Id == 29 || listItem[Common.currentShopIndex].Id == 27)
                            {
                                textFunction.text = "復活速度 + 1";
                            }
                            else
                            {
                                textFunction.text = "復活速度 + 0.5";
                            }
                        }
                        else if (listItem[Common.currentShopIndex].EffectType == 2)
                        {
                            textFunction.text = "移動速度 + 10%";
                        }
                        else if (listItem[Common.currentShopIndex].EffectType == 3)
                        {
                            if (listItem[Common.currentShopIndex].Id == 26)
                            {
                                textFunction.text = "無敵時間 + 0.4秒";
                            }
                            else
                            {
                                textFunction.text = "無敵時間 + 0.2秒";
                            }
                        }
                    }
                    else if (listItem[Common.currentShopIndex].IsBought == 1)
                    {
                        // For a bought item the buy button shows sprite 11, and only items 29 and
                        // 30 show the Use button.
                        tkBtnBuy.SetSprite(11);
                        if (listItem[Common.currentShopIndex].Id == 29 || listItem[Common.currentShopIndex].Id == 30)
                        {
                            buttonBuy.transform.localPosition = new Vector3(0.3f, 3.45f, -3);
                            buttonUse.SetActive(true);
                            if (listItem[Common.currentShopIndex].isUsedOnce == 1)
                                tkBtnUse.SetSprite(13);
                            else if (listItem[Common.currentShopIndex].isUsedOnce == 0)
                                tkBtnUse.SetSprite(12);

                        }
                        // Hides the price row and shows the already-bought text, as Start does.
                        flower.SetActive(false);
                        textMoney.gameObject.SetActive(false);
                        textPrice.gameObject.SetActive(false);
                        textFunction.text = "このアイテムはすでに購入済みです";
                    }
                    // Only one row can match the picked object, so the loop stops at the first
                    // match.
                    break;
                }
            }
        }



    }

    /// <summary>
    /// Subscribed in OnEnable but left empty.
    /// </summary>
    public void On_TouchDown(Gesture gesture)
    {

    }

    /// <summary>
    /// Matches the released object against each button, plays a sound and starts the press
    /// animation; what the button does happens later in ZoomDone. Back, Buy and Use need no dialog
    /// to be open, and the dialog buttons clear canTouch until their animation ends.
    /// </summary>
    public void On_TouchUp(Gesture gesture)
    {
        // Pressing Back only animates here; the scene change happens in ZoomDone under id 1.
        if (gesture.pickedObject == buttonBack && !Common.isShowDialog && canTouch)
        {
            CON_Sound.instance.PlaySoundSEChoose();
            ZoomInButton(buttonBack, 1);
        }
        else if (gesture.pickedObject == buttonBuy && !Common.isShowDialog && canTouch)
        {
            // Only an unbought item opens the buy dialog; a bought item's Buy button does nothing.
            if (listItem[Common.currentShopIndex].IsBought == 0)
            {
                // isShowDialog is set before the animation, so row taps and other main buttons are
                // blocked while the dialog opens.
                Common.isShowDialog = true;
                CON_Sound.instance.PlaySoundButtonClickOK();
                // Puts the dialog text back at its default height before ZoomDone decides between
                // the not-enough and confirm messages.
                transTextBuy.localPosition = new Vector3(0, 0.57f, 0);
                ZoomInButton(buttonBuy, 2);
            }
            else if (listItem[Common.currentShopIndex].IsBought == 1)
            {

            }

        }
        else if (gesture.pickedObject == buttonYes && canTouch)
        {
            // The dialog buttons check only canTouch, because isShowDialog is already true while
            // their dialog is open.
            canTouch = false;
            CON_Sound.instance.PlaySoundButtonClickOK();
            ZoomInButton(buttonYes, 3);
        }
        else if (gesture.pickedObject == buttonNo && canTouch)
        {
            // No keeps the normal dialog look; the cancel sound is the only difference from Yes at
            // this step.
            canTouch = false;
            CON_Sound.instance.PlaySoundButtonCancel();
            ZoomInButton(buttonNo, 4);
        }
        else if (gesture.pickedObject == buttonOK && canTouch)
        {
            // OK closes either the not-enough message or the purchase result; both use id 5.
            canTouch = false;
            CON_Sound.instance.PlaySoundButtonClickOK();
            ZoomInButton(buttonOK, 5);
        }
        else if (gesture.pickedObject == buttonUse && !Common.isShowDialog && canTouch && listItem[Common.currentShopIndex].isUsedOnce == 0)
        {
            // An item already used once (isUsedOnce 1) opens no popup again.
            Common.isShowDialog = true;
            CON_Sound.instance.PlaySoundButtonClickOK();
            ZoomInButton(buttonUse, 6);
        }
        else if (gesture.pickedObject == buttonUseYes && canTouch)
        {
            // Confirming a use clears canTouch like the buy dialog buttons; ZoomDone sets it back
            // under id 7.
            canTouch = false;
            CON_Sound.instance.PlaySoundButtonClickOK();
            ZoomInButton(buttonUseYes, 7);
        }
        else if (gesture.pickedObject == buttonUseNo && canTouch)
        {
            canTouch = false;
            CON_Sound.instance.PlaySoundButtonCancel();
            ZoomInButton(buttonUseNo, 8);
        }
        else if (gesture.pickedObject == buttonUseOk && canTouch)
        {
            canTouch = false;
            CON_Sound.instance.PlaySoundButtonClickOK();
            ZoomInButton(buttonUseOk, 9);
        }
    }

    /// <summary>
    /// Stores the button id in the shared field and shrinks the button to 0.9 over 0.1 seconds. A
    /// later press before the animation ends overwrites idButton.
    /// </summary>
    void ZoomInButton(GameObject button, int _idButton)
    {
        idButton = _idButton;
        button.transform.DOScale(Const.ZOOM_BUTTON_SIZE_IN, Const.ZOOM_BUTTON_SPEED).OnComplete(ZoomOutButton);
    }

    /// <summary>
    /// Turns idButton back into its button object and scales it back to 1.0 over 0.1 seconds, then
    /// calls ZoomDone. Ids 1 to 9 map, in order, to Back, Buy, Yes, No, OK, Use, Use Yes, Use No
    /// and Use OK.
    /// </summary>
    void ZoomOutButton()
    {
        GameObject button = null;
        if (idButton == 1)
            button = buttonBack;
        else if (idButton == 2)
            button = buttonBuy;
        else if (idButton == 3)
            button = buttonYes;
        else if (idButton == 4)
            button = buttonNo;
        else if (idButton == 5)
            button = buttonOK;
        else if (idButton == 6)
            button = buttonUse;
        else if (idButton == 7)
            button = buttonUseYes;
        else if (idButton == 8)
            button = buttonUseNo;
        else if (idButton == 9)
            button = buttonUseOk;

        // The second OnComplete sets the callback that ends the press, so ZoomDone runs once the
        // button is back at full size.
        button.transform.DOScale(1.0f, Const.ZOOM_BUTTON_SPEED).OnComplete(ZoomOutButton).OnComplete(ZoomDone);
    }

    /// <summary>
    /// Runs after each press animation: it first reloads energy, flowers, move speed, heal and
    /// invincibility time from the base table, then acts on idButton. Because of this reload,
    /// purchase and use maths always start from the saved values and not from older cached ones.
    /// </summary>
    void ZoomDone()
    {
        Common.energy = Common.ds.GetTableBase().Energy;
        energy = Common.energy;
        Common.canhHoa = Common.ds.GetTableBase().Flower;
        soHoaHienCo = Common.canhHoa;
        Const.MOVE_SPEED = Common.ds.GetTableBase().TocDo;
        speed = Const.MOVE_SPEED;
        Common.heal = Common.ds.GetTableBase().Heal;
        heal = Common.heal;
        Common.addTimeBatTu = Common.ds.GetTableBase().BatTu;
        batTu = Common.addTimeBatTu;
        // Back: set the title as the next screen, kill tweens and load the loading scene, the same
        // as the Android back key.
        if (idButton == 1)
        {
            Common.nameUI = "UI_Title";
            DG.Tweening.DOTween.KillAll(false);
            Application.LoadLevel("UI_Load");
        }
        else if (idButton == 2)
        {
            // The tween scaled the buy button uniformly to 1.0, so its x scale is set back to
            // Const.tyleWidth here.
            buttonBuy.transform.localScale = new Vector3(Const.tyleWidth, 1, 1);
            // With price 50 and 40 flowers, only OK is shown with the not-enough message. With 50
            // or more flowers, Yes and No ask for confirmation.
            if (listItem[Common.currentShopIndex].Price > soHoaHienCo)
            {
                blackBG.SetActive(true);
                buttonYes.SetActive(false);
                buttonNo.SetActive(false);
                buttonOK.SetActive(true);
                textBuy.gameObject.SetActive(true);
                textBuy.text = "ハスの花が足りないので \n購入できません";

                transTextBuy.localPosition = new Vector3(0, 0.4f, 0);
            }
            else if (listItem[Common.currentShopIndex].Price <= soHoaHienCo)
            {
                // Opens the confirm dialog with the item's name in the message.
                blackBG.SetActive(true);
                buttonYes.SetActive(true);
                buttonNo.SetActive(true);
                buttonOK.SetActive(false);
                textBuy.gameObject.SetActive(true);
                textBuy.text = listItem[Common.currentShopIndex].NameJP + "\nを購入します。 \nよろしいですか？";
                // Item 28 uses font size 28 and others use 30, and the size stays set until the
                // next confirm.
                if (listItem[Common.currentShopIndex].Id == 28)
                {
                    textBuy.fontSize = 28;
                }
                else
                {
                    textBuy.fontSize = 30;
                }
            }
        }
        else if (idButton == 3)
        {
            // Yes, confirm purchase: the dialog stays open with only OK, and isShowDialog stays
            // true until OK (id 5) clears it.
            canTouch = true;
            // Shows the new balance right away: 120 flowers minus a price of 50 shows "x 70". The
            // same difference is saved a few lines below.
            textSoLuongHoaHienCo.text = "x " + (soHoaHienCo - listItem[Common.currentShopIndex].Price).ToString();
            buttonYes.SetActive(false);
            buttonNo.SetActive(false);
            buttonOK.SetActive(true);
            CON_Sound.instance.PlaySoundSEHadBought();
            textBuy.text = listItem[Common.currentShopIndex].NameJP + "\nを購入しました。";
            textMoney.gameObject.SetActive(false);
            textPrice.gameObject.SetActive(false);
            flower.SetActive(false);
            transTextBuy.localPosition = new Vector3(0, 0.86f, 0);
            // Marks the item as bought in the database; the flags in listItem change only when
            // LoadRow reloads.
            Common.ds.UpdateSanVatMoi(1, listItem[Common.currentShopIndex].Id);
            textPlus.gameObject.SetActive(true);
            // Applies the effect to the saved base values by EffectType. Energy is increased by
            // the item's Energy. Heal has the item's Heal subtracted, except for Id 29, which
            // applies it on use. Speed is stored times 0.9, except for Id 30, which applies it on
            // use. Invincibility time has the item's BatTu added.
            if (listItem[Common.currentShopIndex].EffectType == 0)
            {
                textPlus.text = "ENERGYが + " + listItem[Common.currentShopIndex].Energy + " 増えました。";
                // With energy 100 and an item Energy of 5, the saved energy becomes 105.
                Common.ds.UpdateEnergyBase(energy + listItem[Common.currentShopIndex].Energy, 1);
            }
            else if (listItem[Common.currentShopIndex].EffectType == 1)
            {
                if(listItem[Common.currentShopIndex].Id == 29)
                {
                    textPlus.text = "復活速度 + 1";
                }
                else
                {
                    if (listItem[Common.currentShopIndex].Id == 27)
                    {
                        textPlus.text = "復活速度 + 1";
                    }
                    else
                    {
                        textPlus.text = "復活速度 + 0.5";
                    }
                    // With heal 3 and an item Heal of 0.5, the saved value becomes 2.5; this runs
                    // for Id 27 and the other type 1 items but not for Id 29.
                    Common.ds.UpdateHealBase(heal - listItem[Common.currentShopIndex].Heal, 1);
                }
            }
            else if (listItem[Common.currentShopIndex].EffectType == 2)
            {
                if (listItem[Common.currentShopIndex].Id == 30)
                {
                    textPlus.text = "移動速度 + 10%";
                }
                else
                {
                    textPlus.text = "移動速度 + 10%";
                    // With speed 5 the saved speed becomes 4.5, the value shown on screen as
                    // movement speed +10%.
                    Common.ds.UpdateSpeedBase(speed - speed * 0.1f, 1);
                }
            }
            else if (listItem[Common.currentShopIndex].EffectType == 3)
            {
                if (listItem[Common.currentShopIndex].Id == 26)
                {
                    textPlus.text = "無敵時間 + 0.4秒";
                }
                else
                {
                    textPlus.text = "無敵時間 + 0.2秒";
                }
                // Both type 3 branches save batTu plus the item's BatTu; only the shown text
                // differs by Id.
                Common.ds.UpdateTimeBatTu(batTu + listItem[Common.currentShopIndex].BatTu, 1);
            }
            // Moves the panel into the bought state without waiting for a reselect, and shows the
            // Use button for items 29 and 30.
            tkBtnBuy.SetSprite(11);
            if (listItem[Common.currentShopIndex].Id == 29 || listItem[Common.currentShopIndex].Id == 30)
            {
                buttonBuy.transform.localPosition = new Vector3(0.3f, 3.45f, -3);
                buttonUse.SetActive(true);
                if (listItem[Common.currentShopIndex].isUsedOnce == 1)
                    tkBtnUse.SetSprite(13);
                else if (listItem[Common.currentShopIndex].isUsedOnce == 0)
                    tkBtnUse.SetSprite(12);

            }
            // Saves the reduced flower count; soHoaHienCo itself is refreshed from the table at
            // the next ZoomDone.
            Common.ds.UpdateCanhSen(soHoaHienCo - listItem[Common.currentShopIndex].Price, 1);
            textFunction.text = "このアイテムはすでに購入済みです";
            // Reloads the item list and redraws only this item's row with the bought look.
            LoadRow();
        }
        else if (idButton == 4)
        {
            // No: closes the buy dialog without any change and clears both flags.
            canTouch = true;
            Common.isShowDialog = false;
            blackBG.SetActive(false);
            textBuy.gameObject.SetActive(false);
            textPlus.gameObject.SetActive(false);
        }
        else if (idButton == 5)
        {
            // OK: closes whichever buy message is open and puts the text back at its default
            // height.
            canTouch = true;
            Common.isShowDialog = false;
            blackBG.SetActive(false);
            textBuy.gameObject.SetActive(false);
            textPlus.gameObject.SetActive(false);
            transTextBuy.localPosition = new Vector3(0, 0.57f, 0);
        }
        else if (idButton == 6)
        {
            // Opens the use popup with Yes and No; the message depends on whether the item is 29
            // or 30.
            popUpUse.SetActive(true);
            buttonUseYes.SetActive(true);
            buttonUseNo.SetActive(true);
            buttonUseOk.SetActive(false);
            textUse.gameObject.SetActive(true);
            if (listItem[Common.currentShopIndex].Id == 29)
            {
                textUse.text = "バインセオを使用 \nします。よろしいですか？";
            }
            else if (listItem[Common.currentShopIndex].Id == 30)
            {
                textUse.text = "ヌックマムを使用し \nます。よろしいですか？";
            }
        }
        else if (idButton == 7)
        {
            // Use Yes: applies the item's effect once and keeps the popup open with only OK;
            // isShowDialog stays true until OK (id 9).
            canTouch = true;
            buttonUseYes.SetActive(false);
            buttonUseNo.SetActive(false);
            buttonUseOk.SetActive(true);
            // Sprite 13 is the one Start and On_TouchStart show when isUsedOnce is 1.
            tkBtnUse.SetSprite(13);
            textUse.gameObject.SetActive(true);
            if (listItem[Common.currentShopIndex].Id == 29)
            {
                textUse.text = "あっつあっつバイ \nンセオを使用しました。\n 復活速度+１秒";
                // The same heal change that other type 1 items get when bought: heal minus the
                // item's Heal.
                Common.ds.UpdateHealBase(heal - listItem[Common.currentShopIndex].Heal, 1);
            }
            else if (listItem[Common.currentShopIndex].Id == 30)
            {
                textUse.text = "これ無しでベトナ \nムは語れない！ヌックマ\n ムを使用しました。\n 移動速度が+10%";
                // The same speed change that other type 2 items get when bought: the saved speed
                // times 0.9.
                Common.ds.UpdateSpeedBase(speed - speed * 0.1f, 1);
            }
            // Saves the first-use flag in the base table and the used flag for this item's Id.
            Common.ds.UpdateFirstUseItem(1);
            Common.ds.UpdateUseItem(1, listItem[Common.currentShopIndex].Id);
            // Reloads the items and marks the current one as used in memory.
            LoadUse();
        }
        else if (idButton == 8)
        {
            // Use No: closes the use popup without changing anything.
            canTouch = true;
            Common.isShowDialog = false;
            textUse.gameObject.SetActive(false);
            popUpUse.SetActive(false);
        }
        else if (idButton == 9)
        {
            // Use OK: closes the use popup after the result message.
            canTouch = true;
            Common.isShowDialog = false;
            textUse.gameObject.SetActive(false);
            popUpUse.SetActive(false);
        }
    }

    /// <summary>
    /// Reloads the items after a purchase and repaints the current item's row from the fresh data.
    /// </summary>
    public void LoadRow()
    {
        listItem = Common.ds.ThongTinSanVat().ToList();
        // Sets IsBought to 1 in memory so the row shows as bought whatever the reload returned.
        listItem[Common.currentShopIndex].IsBought = 1;
        // Common.currentShopIndex serves as the row number here and Id - 1 as the item index, so
        // this matches Awake's layout only while item index and Id - 1 are the same.
        CustomizeListObject(listPositionContent[Common.currentShopIndex].transform, listItem[Common.currentShopIndex].Id - 1);
    }

    /// <summary>
    /// Reloads the items after a use so later reads of listItem see the item as used.
    /// </summary>
    public void LoadUse()
    {
        listItem = Common.ds.ThongTinSanVat().ToList();
        // Sets the used flag in memory, so On_TouchStart shows sprite 13 for this item even before
        // the reloaded data reflects the use.
        listItem[Common.currentShopIndex].isUsedOnce = 1;
    }

    #endregion
}
