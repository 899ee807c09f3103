/*
 * One lane of the play screen, reused as the walker goes on. ThietLapLan moves it to lane number
 * sttLan with type loaiLan from Common.listLoaiLan: types 1 to 5 send a vehicle every
 * Common.TanSuatLan seconds, 98 is a safe lane and 99 holds Common.SoCNV CNV figures and no
 * traffic (isHaveCNV). A lane may also get a lotus flower (CanhSen) on the walker's path, with the
 * stage's Common.LanAnToan percent chance. Vehicles, figures and flowers are children of the lane
 * and are cleared when it is set up again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CON_LanScript : MonoBehaviour {

	public bool isHaveCNV;
	public int sttLan;
	public int loaiLan;
	public GameObject canhSenPrefab;
	public GameObject cnvPrefab;

	CON_PlayScript playScript;

	void Awake () {
		playScript = GameObject.FindWithTag ("Play").GetComponent<CON_PlayScript> ();
	}

	public void ThietLapLan (int _sttLan, int _loaiLan) {
		CancelInvoke ();
		foreach (Transform child in transform) {
			CON_XeScript xe = child.GetComponent<CON_XeScript> ();
			if (xe != null) {
				// Back to the pool through CON_XeScript.OnDisable, which also kills its tween.
				child.gameObject.SetActive (false);
			} else {
				Destroy (child.gameObject);
			}
		}

		sttLan = _sttLan;
		loaiLan = _loaiLan;
		isHaveCNV = (_loaiLan == 99);
		transform.position = new Vector3 (0, Const.MOVE_SIZE_Y * sttLan, 0);

		if (isHaveCNV) {
			int soCNV = Common.SoCNV (Common.stage);
			for (int i = 0; i < soCNV; i++) {
				TaoVatThe (cnvPrefab, "CNV", Const.arrLine [Random.Range (0, Const.arrLine.Length)]);
			}
		}
		if (sttLan > 0 && Random.Range (0, 100) < Common.LanAnToan (Common.stage)) {
			TaoVatThe (canhSenPrefab, "CanhSen", 0f);
		}
		if (_loaiLan >= 1 && _loaiLan <= 5) {
			Invoke ("TaoXe", Random.Range (0f, Common.TanSuatLan (loaiLan)));
		}
	}

	void TaoVatThe (GameObject prefab, string ten, float x) {
		GameObject obj = Instantiate (prefab);
		// Con_ItemBonus_Manger and the walker match these objects by their exact name.
		obj.name = ten;
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3 (x, 0, 0);
	}

	void TaoXe () {
		if (playScript.endGame) {
			return;
		}
		playScript.TaoXe (this);
		Invoke ("TaoXe", Common.TanSuatLan (loaiLan));
	}
}
