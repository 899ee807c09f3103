/*
 * Runs the rewarded-video flower button on the results screen. On load it reads energy, flower and
 * view-count values from Common.ds. LoadDem then advances the view count by one and saves it, and
 * picks which reward icon to show. Every 10 seconds the visible icon animates for 5 seconds. A
 * press shows a Unity Ads video while resultScript.canTouch is locked. A finished view adds
 * flowers, floats a "+" label and saves the new totals. When no ad is ready, a notice shows for
 * two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using DG.Tweening;

public class CON_UnityAdsScript : MonoBehaviour
{
    public GameObject buttonAds;

    public GameObject chance;

    public GameObject canhHoa_05;

    public GameObject canhHoa_10;

    public GameObject noAds;

    public TextMesh textEnergy;

    public TextMesh textSoLuongHoa;

    public TextMesh textPlus;

    /// <summary>
    /// View counter read from the database and advanced once per load. A value of 4 marks the visit
    /// that offers the larger reward.
    /// </summary>
    private int dem;
    private int soHoa;
    private int soEnergy;

    private tk2dSpriteAnimator tkCanhHoa_05;
    private tk2dSpriteAnimator tkCanhHoa_10;

    /// <summary>
    /// Cleared while AnimMoveBegin slides the widgets in, and set again once that finishes.
    /// </summary>
    public bool canTouch;

    public CON_ResultScript resultScript;

    void Awake()
    {
        chance.SetActive(false);
        canTouch = true;

        tkCanhHoa_05 = canhHoa_05.GetComponent<tk2dSpriteAnimator>();
        tkCanhHoa_10 = canhHoa_10.GetComponent<tk2dSpriteAnimator>();

        textPlus.gameObject.SetActive(false);

        // LoadData must run before LoadDem, because LoadDem advances the counter that LoadData
        // reads.
        StartCoroutine("AnimMoveBegin");
        LoadData();
        LoadDem();
    }

    void Start()
    {
        StartShowCanhHoa();
    }

    public void LoadData()
    {
        Common.energy = Common.ds.GetTableBase().Energy;
        Common.canhHoa = Common.ds.GetTableBase().Flower;
        Common.demXemQuangCao = Common.ds.GetTableBase().ViewAds;

        soEnergy = Common.energy;
        textEnergy.text = "ENERGY  " + soEnergy.ToString("000");

        dem = Common.demXemQuangCao;

        // The flower count is capped at 999, and this capped value is later added to and saved.
        soHoa = Common.canhHoa;
        if (soHoa > 999)
        {
            soHoa = 999;
        }
        textSoLuongHoa.text = soHoa.ToString();
    }

    /*
    ham xac dinh demXemQuangCao khi nguoi dung click vao button
    */
    public void LoadDem()
    {
        dem++;
        if (dem == 5)
        {
            canhHoa_05.SetActive(true);
            canhHoa_10.SetActive(false);
            dem = 0;
        }
        else if (dem == 4)
        {
            chance.SetActive(true);
            canhHoa_05.SetActive(false);
            canhHoa_10.SetActive(true);
        }
        else if (dem != 5 || dem != 4)
        {
            canhHoa_05.SetActive(true);
            canhHoa_10.SetActive(false);
        }
        Common.ds.UpdateViewAds(dem, 1);
    }

    /*
    ham bat dau lap tam chap dong chay
    */
    public void StartShowCanhHoa()
    {
        // Starts a 5-second animation burst 2 seconds after start and then every 10 seconds.
        InvokeRepeating("ShowCanhHoa", 2f, 10f);
    }

    /*
    ham dung dong chay
    */
    public void StopShowCanhHoa()
    {
        CancelInvoke("RunAnimCanhHoa");
    }

    /*
    ham cho canh hoa chay trong vong 5 giay
    */
    public void ShowCanhHoa()
    {
        // Plays the visible icon's animation every 0.1 seconds, and cancels the repeat after 5
        // seconds.
        InvokeRepeating("RunAnimCanhHoa", 0f, 0.1f);
        Invoke("StopShowCanhHoa", 5f);
    }

    /*
    ham chay dong theo chu ki
    */
    private void RunAnimCanhHoa()
    {
        if (canhHoa_05.activeSelf)
        {
            tkCanhHoa_05.Play();
        }
        else if (canhHoa_10.activeSelf)
        {
            tkCanhHoa_10.Play();
        }
    }

    void OnEnable()
    {
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    public void On_TouchUp(Gesture gesture)
    {
        // resultScript.canTouch is the shared lock. It is cleared here and set again by
        // HandleShowResult or, when no ad is ready, by HideAds.
        if (gesture.pickedObject == buttonAds && !Common.isShowDebug && resultScript.canTouch)
        {
            resultScript.canTouch = false;
            CON_Sound.instance.PlaySoundButtonClickOK();

            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show(null, options);
            } else {
                // The notice is only started when it is not already showing, so only one HideAds
                // timer runs at a time.
                if (!noAds.activeInHierarchy) {
                    noAds.SetActive(true);
                    StartCoroutine (HideAds ());
                }
            }
        }
    }

    private IEnumerator HideAds()
    {
        yield return new WaitForSeconds (2f);

        resultScript.canTouch = true;
        noAds.SetActive (false);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            //xem thanh cong
            case ShowResult.Finished:
                resultScript.canTouch = true;

                CON_Sound.instance.PlaySoundButtonClickOK();

                // The 10-flower reward applies when this visit's counter is 4, and it resets the
                // counter to 0; otherwise 5 flowers are added. With 995 flowers, +10 gives 1005,
                // which is capped to 999.
                if (dem == 4)
                {
                    dem = 0;
                    chance.SetActive(false);
                    soHoa = soHoa + 10;
                    textPlus.text = "+ 10";
                }
                else
                {
                    soHoa = soHoa + 5;
                    textPlus.text = "+ 5";
                }

                canhHoa_05.SetActive(true);
                canhHoa_10.SetActive(false);

                if (soHoa > 999)
                {
                    soHoa = 999;
                }

                // The label is reset to its start position each time. It then rises 1.25 units
                // over 1.5 seconds, and the shown total updates only when that move completes.
                textPlus.transform.localPosition = new Vector3(-1.95f, 3.5f, 0);
                textPlus.gameObject.SetActive(true);
                textPlus.transform.DOLocalMoveY((textPlus.transform.localPosition.y + 1.25f), 1.5f).OnComplete(TextMoveDone);
                textPlus.transform.GetComponent<DOTweenAnimation>().DORestart();

                // Saves the capped flower total and the possibly reset counter.
                Common.ds.UpdateCanhSen(soHoa, 1);
                Common.ds.UpdateViewAds(dem, 1);
                break;

            //bo qua
            case ShowResult.Skipped:
                resultScript.canTouch = true;
                break;

            //loi
            case ShowResult.Failed:
                resultScript.canTouch = true;
                break;
        }
    }

    private void TextMoveDone()
    {
        textPlus.gameObject.SetActive(false);
        textSoLuongHoa.text = soHoa.ToString();
    }

    /// <summary>
    /// Yields until the x move tween completes.
    /// </summary>
    public IEnumerator AnimMoveX (GameObject game, float to, float time) {
        yield return game.transform.DOMoveX (to, time).WaitForCompletion ();
    }

    /*
    ham chay hieu ung chuyen dong khi chuyen vao game
    */
    public IEnumerator AnimMoveBegin()
    {
        // All widgets slide in together over 1.2 seconds; input reopens through AnimMoveDone after
        // 1.5 seconds.
        canTouch = false;
        StartCoroutine(AnimMoveX(textEnergy.gameObject, 1, Const.MOVE_SPEED_2));
        StartCoroutine(AnimMoveX(textSoLuongHoa.gameObject, -1.95f, Const.MOVE_SPEED_2));
        StartCoroutine(AnimMoveX(buttonAds, -0.18f, Const.MOVE_SPEED_2));
        StartCoroutine(AnimMoveX(chance, 0, Const.MOVE_SPEED_2));
        StartCoroutine(AnimMoveX(canhHoa_05, 0, Const.MOVE_SPEED_2));
        StartCoroutine(AnimMoveX(canhHoa_10, 0, Const.MOVE_SPEED_2));
        StartCoroutine(AnimMoveX(textPlus.gameObject, 0, Const.MOVE_SPEED_2));
        yield return new WaitForSeconds(1.5f);
        StartCoroutine("AnimMoveDone");
    }

    public IEnumerator AnimMoveDone () {
        canTouch = true;
        yield return new WaitForSeconds (0.2f);
    }
}
