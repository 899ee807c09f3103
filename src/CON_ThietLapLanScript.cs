/*
 * Builds Common.listLoaiLan for Common.stage in Awake, sets fixed positions to 98, and copies the
 * stage's vehicles from Common.ds into a list. TaoListLoaiLan appends five bands of 25, 25, 50, 50
 * and 50 entries, each using its own cumulative odds. TaoLan fills a band by calling LuaChonLan
 * until it gets a nonzero value. LuaChonLan either draws a weighted type or returns 99, and lanCnv
 * prevents two 99s in a row. AddThemLan appends 200 more entries and runs the marking again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class CON_ThietLapLanScript : MonoBehaviour {
	/// <summary>
	/// Stage 1's next multiplier. It starts at 1 and each pass ends on the last value used, so the
	/// next pass begins on that same value.
	/// </summary>
	private int saveMaxSTTLanAnToan { get; set; }

	bool lanCnv;
	/// <summary>
	/// Lane types drawn since the last 99; LuaChonLan draws a type only while it is below the limit.
	/// </summary>
	int count;

	// Use this for initialization
	void Awake () {
		lanCnv = false;

		saveMaxSTTLanAnToan = 1;
		// Must run before the marking step, because stages 2–4 write up to index 199 without a
		// bounds check, and the five bands give exactly 200 entries.
		TaoListLoaiLan(Common.stage);
		CalculateLanAnToan(Common.stage);
		Common.listPhuongTien =  Common.ds.GetVehicleWithStage(Common.stage).ToList();


	}

	void CalculateLanAnToan(int _stage){
		int stt = 1;

		switch(_stage){
		case 1:

			// First pass: multipliers 1–10 give 20 through 200, and 200 is not below a count of
			// 200, so entries 19 through 179 become 98. After AddThemLan (400 entries),
			// multipliers 10–19 mark entries 199 through 379.
			for (int tmpStt = saveMaxSTTLanAnToan; tmpStt < saveMaxSTTLanAnToan + 10; tmpStt ++) {
				int indexBox = 20 * tmpStt;
				if (indexBox < Common.listLoaiLan.Count){
					Common.listLoaiLan [indexBox - 1] = 98;
				}
				
				stt = tmpStt;
			}

			
			saveMaxSTTLanAnToan = stt;

			break;
		case 2:
			// Marks every 25th entry up to 200; repeated calls mark the same eight. Stages 3 and 4
			// do the same with steps of 30 and 40.
			for (int i = 1; i <= 8; i ++){
				int index = 25 * i;

				Common.listLoaiLan[index - 1] = 98;
			}

			break;
		case 3:
			for (int i = 1; i <= 6; i ++){
				int index = 30 * i;

				Common.listLoaiLan[index - 1] = 98;
			}

			break;
		case 4:
			for (int i = 1; i <= 5; i ++){
				int index = 40 * i;

				Common.listLoaiLan[index - 1] = 98;
			}
			break;
		}
	
	}

	List<int> TaoLan(int limit, List<int> listTyle, int n){
		List<int> listLan = new List<int>();
		int lan = 0;
		for (int i = 0; i < n; i++) {
			bool trung = true;
			while (trung){
				trung = false;
				lan = LuaChonLan(limit, listTyle, listLan);
				
				if(lan == 0){
					trung = true;
				}
			}
			listLan.Add(lan);
		}
		return listLan;
	}

	void TaoListLoaiLan(int stage){
		int limitLvl1 = 0;
		int limitLvl2 = 0;
		int limitLvl3 = 0;
		int limitLvl4 = 0;
		int limitLvl5 = 0;

		if(stage == 1){
			limitLvl1 = 0;
			limitLvl2 = 1;
			limitLvl3 = 1;
			limitLvl4 = 2;
			limitLvl5 = 2;

		}else if(stage == 2){
			limitLvl1 = 0;
			limitLvl2 = 1;
			limitLvl3 = 2;
			limitLvl4 = 2;
			limitLvl5 = 3;
		}else if(stage == 3){
			limitLvl1 = 0;
			limitLvl2 = 1;
			limitLvl3 = 2;
			limitLvl4 = 3;
			limitLvl5 = 4;
		}else if(stage == 4){
			limitLvl1 = 2;
			limitLvl2 = 2;
			limitLvl3 = 3;
			limitLvl4 = 3;
			limitLvl5 = 4;
		}

		List<int> listPhanTramLan = new List<int>();

		listPhanTramLan.Add(50);
		listPhanTramLan.Add(100);
		Common.listLoaiLan.AddRange(TaoLan(limitLvl1 + 3, listPhanTramLan, 25));
		listPhanTramLan.Clear();

		listPhanTramLan.Add(30);
		listPhanTramLan.Add(80);
		listPhanTramLan.Add(100);
		Common.listLoaiLan.AddRange(TaoLan(limitLvl2 + 3, listPhanTramLan, 25));
		listPhanTramLan.Clear();

		listPhanTramLan.Add(20);
		listPhanTramLan.Add(50);
		listPhanTramLan.Add(80);
		listPhanTramLan.Add(100);
		Common.listLoaiLan.AddRange(TaoLan(limitLvl3 + 3, listPhanTramLan, 50));
		listPhanTramLan.Clear();

		listPhanTramLan.Add(5);
		listPhanTramLan.Add(25);
		listPhanTramLan.Add(45);
		listPhanTramLan.Add(85);
		listPhanTramLan.Add(100);
		Common.listLoaiLan.AddRange(TaoLan(limitLvl4 + 3, listPhanTramLan, 50));
		listPhanTramLan.Clear();

		listPhanTramLan.Add(5);
		listPhanTramLan.Add(20);
		listPhanTramLan.Add(40);
		listPhanTramLan.Add(70);
		listPhanTramLan.Add(100);
		Common.listLoaiLan.AddRange(TaoLan(limitLvl5 + 3, listPhanTramLan, 50));
	}

	public void AddThemLan(){
		int limitLvl = 0;
		switch(Common.stage){
			case 1:
				limitLvl = 2;
				break;
			case 2:
				limitLvl = 3;
				break;
			case 3:
				limitLvl = 4;
				break;
			case 4:
				limitLvl = 4;
				break;
		}

		List<int> listPhanTramLan = new List<int>();
		listPhanTramLan.Add(5);
		listPhanTramLan.Add(20);
		listPhanTramLan.Add(40);
		listPhanTramLan.Add(70);
		listPhanTramLan.Add(100);
		// Appends 200 entries using the last band's odds and a limit that depends on the stage,
		// then marks again.
		Common.listLoaiLan.AddRange(TaoLan(limitLvl + 3, listPhanTramLan, 200));
		
		CalculateLanAnToan(Common.stage);
	}


	int LuaChonLan(int _limit, List<int> listPhanTramLan, List<int> _listLan){
		int returnLan = 0;
		bool isSelected = false;


		// Coin flip: 0 draws a weighted type while count is below the limit; 1, or 0 at the limit,
		// returns 99 unless the previous result was 99, in which case it returns 0 and TaoLan
		// retries.
		int ketQua = UnityEngine.Random.Range(0, 2);
		if(ketQua == 0 && count < _limit){
			while (!isSelected) {
				
				isSelected = true;
				int rand = UnityEngine.Random.Range (1, 101);
				
				for (int i = 0; i < listPhanTramLan.Count; i++) {
					// The first cumulative bound reaching rand picks the type. With {30,80,100}
					// and rand 55, bound 80 at index 1 gives type 2, so types 1–3 come up 30%, 50%
					// and 20% of the time.
					if (rand <= listPhanTramLan [i]) {
						if(i == 0){
							returnLan = i + 1;
						}else{
							if (listPhanTramLan[i-1] < rand && rand <= listPhanTramLan[i]){
								returnLan = i + 1;
							}
						}
						break;
					}
				}
				
				// Redraws when the pick equals both previous entries, but only once the band
				// already holds more than two.
				if (_listLan.Count > 2)
					if (returnLan == _listLan[_listLan.Count - 1] && returnLan == _listLan[_listLan.Count - 2]) {
						isSelected = false;
					}

				if(isSelected){
					count ++;
				}
			}
			lanCnv = false;
		}else if(!lanCnv){
			returnLan = 99;
			lanCnv = true;
			count = 0;
		}
		return returnLan;
	}
}
