/*
 * Moves one pooled vehicle along its lane by tweening local X with DOTween. Chay sends it straight
 * to dichDen, or hides it at once when the parent lane's isHaveCNV is set. ChayTamDung first rolls
 * a stop lane from the Vehicle's lineA–lineE values, tweens there, holds one second in XeTamDung
 * and then goes on to dichDen. Finishing, touching a LanXe trigger or any other deactivation runs
 * OnDisable, which moves the object from Common's running list back to the idle pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CON_XeScript : MonoBehaviour
{
    private string nameAnim = "Xe1";
    public int idXe;
    public float tongThoiGianDi;
    private tk2dSprite tk2dXe;
    public bool dangBatTinh;
    private tk2dSpriteAnimator animXe;

    protected float dichDen = -11f;
    private Renderer renXe;
    public float vanTocXe;
    protected float diemDung;
    public float viTriXuatPhat;
    public Tween tween;
    private CON_PlayScript playScript;

    private Transform thisTransform;
    public CON_LanScript cs_Parent;

    private void Awake()
    {
        animXe = GetComponent<tk2dSpriteAnimator>();
        renXe = GetComponent<Renderer>();
        tk2dXe = GetComponent<tk2dSprite>();
        playScript = GameObject.FindWithTag("Play").GetComponent<CON_PlayScript>();
        thisTransform = transform;
    }

    private void Update()
    {
        if (playScript.endGame)
        {
            StopAllCoroutines();
        }
    }

    public void Chay()
    {
        CON_SoundVehicle.instance.PlaySoundBGVehicle();
        ThayDoiXe();
        if (!dangBatTinh)
        {
            if (cs_Parent.isHaveCNV == false)
            {
                tween = transform.DOLocalMoveX(dichDen, tongThoiGianDi, false)
                    .SetEase(Ease.Linear)
                    .OnComplete(XeChayXong)
                    .SetAutoKill(false);
            }
            else
            {
                thisTransform.gameObject.SetActive(false);
                StopAllCoroutines();
                CancelInvoke();
            }
        }
    }

    public void ChayTamDung(Vehicle _xe)
    {
        CON_SoundVehicle.instance.PlaySoundBGVehicle();
        ThayDoiXe();
        int idLine = LineDung(_xe);
        diemDung = Const.arrLine[(idLine) - 1];
        // Duration is distance over vanTocXe, so the speed is the same for any stop point; for
        // example, starting at 9 and stopping at 1.5 with vanTocXe 5 takes 7.5 / 5 = 1.5 s.
        float khoangCachAB = viTriXuatPhat - diemDung;
        if (!dangBatTinh)
        {
            tween = transform.DOLocalMoveX(diemDung, Mathf.Abs(khoangCachAB) / vanTocXe, false)
                .SetEase(Ease.Linear)
                .OnComplete(() => batDauHamDoi());
        }
    }

    private int LineDung(Vehicle _xe)
    {
        int lineDung = 0;
        int timKiem = UnityEngine.Random.Range(1, 100);
        // The roll runs from 1 to 99, and the lane values act as cumulative upper bounds: with
        // lineA 20 and lineB 45, a roll of 30 fails 0–20 and matches 20–45 at i = 1, giving lane
        // 2. A roll equal to a bound goes to the lower lane.
        int[] listLane = { 0, _xe.lineA, _xe.lineB, _xe.lineC, _xe.lineD, _xe.lineE };
        for (int i = 0; i < listLane.Length; i++)
        {
            if (listLane[i] <= timKiem && timKiem <= listLane[i + 1])
            {
                lineDung = i + 1;
                break;
            }
        }
        return lineDung;
    }

    protected void batDauHamDoi()
    {
        // The vehicle may have been disabled before its first tween ended, and StartCoroutine
        // cannot run on an inactive object.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(XeTamDung());
        }
    }

    IEnumerator XeTamDung()
    {
        animXe.Pause();
        yield return new WaitForSeconds(1f);
        animXe.Resume();
        float khoangCachAC = diemDung - dichDen;
        tween = transform.DOLocalMoveX(dichDen, Mathf.Abs(khoangCachAC) / vanTocXe, false)
            .SetEase(Ease.Linear)
            .OnComplete(XeChayXong)
            .SetAutoKill(false);
    }

    public void XeChayXong()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // This runs on every deactivation, including those from Chay, XeChayXong and
        // OnTriggerEnter2D, so the pool lists stay in step however the vehicle's run ends, and
        // the run's tween is killed so it no longer moves the vehicle once it is pooled.
        if (tween != null) tween.Kill();
        Common.listOBJPhuongTienDangChay.Remove(gameObject);
        Common.listOBJPhuongTien.Add(gameObject);
        StopCoroutine("XeTamDung");
    }

    public void ThayDoiXe()
    {
        // Ids above 50 reuse the clip of id − 50, so idXe 52 plays Xe2.
        if(idXe<51)
            nameAnim = "Xe" + (idXe);
        else
            nameAnim = "Xe" + (idXe - 50);
        ThayMauXeDaChup();
        if (animXe.IsPlaying(nameAnim))
            animXe.Resume();
        else
        animXe.Play(nameAnim);

    }

    public void SetLayer(int order)
    {
        renXe.sortingOrder = 7 + order;
    }

    private void ThayMauXeDaChup()
    {
        if (Common.listPhuongTien.Find(x => x.Id == idXe).IsCapture == 1)
        {
            ThayXeMauXam(true);
        }
        else
        {
            ThayXeMauXam(false);
        }
    }

    public void ThayXeMauXam(bool isXam)
    {
        if(isXam)
        {
            // An alpha of 180 out of 255 leaves captured vehicles about 70% opaque, while the
            // others stay fully opaque.
            tk2dXe.color = new Color32(255, 255,255, 180);
        }
        else
        {
            tk2dXe.color = new Color32(255, 255, 255, 255);
        }

    }
   
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("LanXe"))
        {
            gameObject.SetActive(false);
        }
    }
   
}
