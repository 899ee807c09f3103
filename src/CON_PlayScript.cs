/*
 * Runs the play screen from the walker's object (tag "Play"). Awake reads the saved Base values
 * (TocDo into Const.MOVE_SPEED, Heal, BatTu, Energy, Flower) and resets the run; Start lays out
 * Const.TONG_LANXE lanes from Common.listLoaiLan and counts down 3-2-1-Go. After Go, a tap on the
 * road (vungCham) steps one lane forward and adds one to Common.quangDuong, and a tap on a vehicle
 * photographs it (UpdatePhuongTienMoi). A vehicle that hits the walker stuns him for Common.heal
 * seconds, then leaves him invincible for Common.addTimeBatTu seconds. A lotus flower (CanhSen) on
 * the path adds one to Common.canhHoa. Energy falls by Common.giamEnergy each second; at zero the
 * run ends (endGame), vehicles stop, the flowers are saved and the result screen loads with
 * Common.quangDuong as the score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class CON_PlayScript : MonoBehaviour {

	public bool endGame;
	public GameObject xePrefab;
	public GameObject lanPrefab;
	public GameObject vungCham;
	public Transform cameraMain;
	public TextMesh textEnergy;
	public TextMesh textQuangDuong;
	public TextMesh textCanhSen;
	public TextMesh textDemNguoc;
	public CON_ThietLapLanScript thietLapLan;
	public ImobileAdBanner adBanner;

	/// <summary>
	/// Where CON_XeScript sends every vehicle (its dichDen), used to turn a crossing time into a
	/// speed.
	/// </summary>
	const float DICH_DEN = -11f;

	List<CON_LanScript> listLan;
	/// <summary>
	/// Lane the walker stands on; 0 is the pavement he starts from.
	/// </summary>
	int sttHienTai;
	Tween tweenDi;
	tk2dSpriteAnimator animNguoi;

	void Awake () {
		endGame = false;
		sttHienTai = 0;
		animNguoi = GetComponent<tk2dSpriteAnimator> ();

		// The pools are static, so objects from an earlier run (now destroyed) are dropped.
		Common.listOBJPhuongTien.Clear ();
		Common.listOBJPhuongTienDangChay.Clear ();

		Base data = Common.ds.GetTableBase ();
		Const.MOVE_SPEED = data.TocDo;
		Common.heal = data.Heal;
		Common.addTimeBatTu = data.BatTu;
		Common.energy = data.Energy;
		Common.canhHoa = data.Flower;

		Common.quangDuong = 0;
		Common.startGame = false;
		Common.isBatTinh = false;
		Common.isBatTu = false;
		Common.isCurrentCapture = false;
	}

	void Start () {
		listLan = new List<CON_LanScript> ();
		for (int i = 0; i < Const.TONG_LANXE; i++) {
			GameObject lan = Instantiate (lanPrefab);
			lan.name = "Lan";
			CON_LanScript csLan = lan.GetComponent<CON_LanScript> ();
			listLan.Add (csLan);
			csLan.ThietLapLan (i, LoaiLan (i));
		}

		CON_Sound.instance.SoundOff (CON_Sound.soundOff);
		CON_SoundPlay.instance.SoundOff (CON_SoundPlay.soundOff);
		CON_SoundVehicle.instance.SoundOff (CON_SoundVehicle.soundOff);
		CON_SoundBatTinh.instance.SoundOff (CON_SoundBatTinh.soundOff);

		textEnergy.text = "ENERGY  " + Common.energy.ToString ("000");
		textQuangDuong.text = Common.quangDuong.ToString ("000") + " m";
		textCanhSen.text = "x " + Common.canhHoa.ToString ();
		StartCoroutine ("DemNguoc");
	}

	void Update () {
		// The camera, with the background loopers under it, follows the walker.
		cameraMain.position = new Vector3 (0, transform.position.y + 3f, cameraMain.position.z);
	}

	int LoaiLan (int stt) {
		// Lane 0 is the pavement; lane n uses entry n - 1 of the stage's list.
		if (stt == 0) {
			return 98;
		}
		return Common.listLoaiLan [stt - 1];
	}

	IEnumerator DemNguoc () {
		CON_Sound.instance.PlaySoundSE321 ();
		for (int i = 3; i > 0; i--) {
			textDemNguoc.text = i.ToString ();
			yield return new WaitForSeconds (1f);
		}
		textDemNguoc.text = "GO!";
		CON_Sound.instance.PlaySoundSEGo ();
		CON_SoundPlay.instance.PlaySoundBGPlay (Common.stage);
		adBanner.Hide ();
		Common.startGame = true;
		InvokeRepeating ("GiamEnergy", 1f, 1f);
		yield return new WaitForSeconds (1f);
		textDemNguoc.text = string.Empty;
	}

	//EVENT HANDLER
	void OnEnable () {
		EasyTouch.On_TouchStart += On_TouchStart;
	}

	void OnDisable () {
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	void OnDestroy () {
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	public void On_TouchStart (Gesture gesture) {
		if (!Common.startGame || endGame || gesture.pickedObject == null) {
			return;
		}
		CON_XeScript xe = gesture.pickedObject.GetComponent<CON_XeScript> ();
		if (xe != null) {
			ChupAnh (xe);
		} else if (gesture.pickedObject == vungCham && !Common.isBatTinh) {
			DiChuyen ();
		}
	}

	void DiChuyen () {
		sttHienTai++;
		Common.quangDuong++;
		textQuangDuong.text = Common.quangDuong.ToString ("000") + " m";
		CON_Sound.instance.PlaySoundSEWalk ();
		animNguoi.Play ("Walk");

		// A tap during a step starts the next one from where the walker is.
		if (tweenDi != null) {
			tweenDi.Kill ();
		}
		tweenDi = transform.DOMoveY (Const.MOVE_SIZE_Y * sttHienTai, Const.MOVE_SPEED).SetEase (Ease.Linear).OnComplete (DiXong);

		if (sttHienTai + Const.TONG_LANXE >= Common.listLoaiLan.Count) {
			thietLapLan.AddThemLan ();
		}
		// Lanes more than two behind the walker move ahead of the last one.
		int sttCuoi = listLan.Max (l => l.sttLan);
		foreach (CON_LanScript lan in listLan) {
			if (lan.sttLan < sttHienTai - 2) {
				sttCuoi++;
				lan.ThietLapLan (sttCuoi, LoaiLan (sttCuoi));
			}
		}
	}

	/// <summary>
	/// Sends one vehicle of the stage along a lane: from the pool if one is free, else a new copy
	/// of xePrefab. A vehicle with stop lanes (lineE 100) runs with ChayTamDung.
	/// </summary>
	public void TaoXe (CON_LanScript lan) {
		Vehicle phuongTien = ChonXe ();
		GameObject obj;
		if (Common.listOBJPhuongTien.Count > 0) {
			obj = Common.listOBJPhuongTien [0];
			Common.listOBJPhuongTien.RemoveAt (0);
		} else {
			obj = Instantiate (xePrefab);
		}
		CON_XeScript xe = obj.GetComponent<CON_XeScript> ();
		obj.name = "Xe" + phuongTien.Id;
		obj.transform.parent = lan.transform;
		obj.transform.localPosition = new Vector3 (xe.viTriXuatPhat, 0, 0);

		Speed tocDo = Common.ds.GetVehicleSpeed (phuongTien.SpeedId);
		xe.idXe = phuongTien.Id;
		xe.cs_Parent = lan;
		xe.tongThoiGianDi = tocDo.ThoiGian;
		xe.vanTocXe = (xe.viTriXuatPhat - DICH_DEN) / tocDo.ThoiGian;
		xe.SetLayer (lan.sttLan % 10);
		obj.SetActive (true);
		Common.listOBJPhuongTienDangChay.Add (obj);

		if (phuongTien.lineE == 100) {
			xe.ChayTamDung (phuongTien);
		} else {
			xe.Chay ();
		}
	}

	/// <summary>
	/// Picks a vehicle of the stage at random; a rare one is kept only with its Rare percent chance.
	/// </summary>
	Vehicle ChonXe () {
		while (true) {
			Vehicle phuongTien = Common.listPhuongTien [Random.Range (0, Common.listPhuongTien.Count)];
			if (phuongTien.IsRare == 0 || Random.Range (0, 100) < phuongTien.Rare) {
				return phuongTien;
			}
		}
	}

	void DiXong () {
		if (!Common.isBatTinh) {
			animNguoi.Play ("Idle");
		}
	}

	void ChupAnh (CON_XeScript xe) {
		CON_Sound.instance.PlaySoundSECamera ();
		Vehicle phuongTien = Common.listPhuongTien.Find (x => x.Id == xe.idXe);
		if (phuongTien.IsCapture == 0) {
			// Saved as captured and new; CON_XeScript draws it translucent from its next run.
			Common.ds.UpdatePhuongTienMoi (xe.idXe);
			phuongTien.IsCapture = 1;
			phuongTien.IsNew = 1;
			phuongTien.IsCurrentCapture = 1;
			Common.isCurrentCapture = true;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (!Common.startGame || endGame) {
			return;
		}
		if (other.gameObject.name.Equals ("CanhSen")) {
			Common.canhHoa++;
			textCanhSen.text = "x " + Common.canhHoa.ToString ();
			CON_Sound.instance.PlaySoundSEGetFlower ();
			other.gameObject.SetActive (false);
			return;
		}
		CON_XeScript xe = other.GetComponent<CON_XeScript> ();
		if (xe != null && !Common.isBatTinh && !Common.isBatTu) {
			Common.isBatTinh = true;
			Common.idXeVaCham = xe.idXe;
			Common.speedXeVaCham = xe.vanTocXe;
			CON_Sound.instance.PlaySoundSECollider ();
			CON_SoundBatTinh.instance.PlaySoundVaCham ();
			CON_SoundBatTinh.instance.PlaySoundBatTinh ();
			animNguoi.Play ("BatTinh");
			Invoke ("HetBatTinh", Common.heal);
		}
	}

	void HetBatTinh () {
		Common.isBatTinh = false;
		CON_SoundBatTinh.instance.StopSoundBatTinh ();
		animNguoi.Play ("Idle");
		Common.isBatTu = true;
		Invoke ("HetBatTu", Common.addTimeBatTu);
	}

	void HetBatTu () {
		Common.isBatTu = false;
	}

	void GiamEnergy () {
		Common.energy -= Common.giamEnergy;
		if (Common.energy < 0) {
			Common.energy = 0;
		}
		textEnergy.text = "ENERGY  " + Common.energy.ToString ("000");
		if (Common.energy == 5) {
			CON_SoundVehicle.instance.PlaySoundSEHurryUp ();
		}
		if (Common.energy == 0) {
			HetGio ();
		}
	}

	void HetGio () {
		endGame = true;
		Common.startGame = false;
		Common.isBatTinh = false;
		Common.isBatTu = false;
		CancelInvoke ();
		CON_Sound.instance.PlaySoundSETimeUp ();
		CON_SoundPlay.instance.StopSoundBGPlay ();
		CON_SoundBatTinh.instance.StopSoundBatTinh ();
		// Stops the vehicles and the walker where they are.
		DOTween.KillAll (false);
		Common.ds.UpdateCanhSen (Common.canhHoa, 1);
		textDemNguoc.text = "TIME UP";
		Invoke ("KetThuc", 2f);
	}

	void KetThuc () {
		// CON_ThietLapLanScript appends to this static list, so the next run starts from empty.
		Common.listLoaiLan.Clear ();
		Application.LoadLevel ("UI_Result");
	}
}
