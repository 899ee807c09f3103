/*
 * Runs the title screen: it reads stage, vehicle, item and base rows from Common.ds, lays out a
 * four-stage carousel, and shows energy, flower and bonus state. EasyTouch events drive the
 * buttons. Most presses go through the same chain: ZoomInButton records the button id and shrinks
 * the button, ZoomOutButton restores its size, and ZoomDone then runs that button's action. Album
 * and Shop skip this chain; they swap sprites on touch start and load their scenes on touch up.
 * Common.currentStage, canTouch and idButton are shared state between these steps, and the
 * collider toggling in ManageButton blocks input while an overlay is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class CON_TitleScript : MonoBehaviour
{
	/// <summary>
	/// World x of the stage content, sampled at touch start; the next and previous slides tween
	/// relative to it.
	/// </summary>
	private float posXTitle;
	/// <summary>
	/// Blocks repeat presses of the slide, sound, share and more-games buttons until a tween or
	/// TouchDone clears it.
	/// </summary>
	private bool canTouch;
	/// <summary>
	/// Slide distance. It equals the 7.5 spacing that ShowStage uses between stages, so one slide
	/// moves exactly one stage.
	/// </summary>
	private float sizeSwipe;
	private Transform transTitleContent;

	public TextMesh textEnergy;
	public TextMesh textSoLuongHoa;
	public TextMesh textNotice;
	public GameObject btnNext;
	public GameObject btnPrevious;
	public GameObject stageContent;
	public GameObject buttonPlay;
	public GameObject buttonHelp;
	public GameObject buttonSound;
	public GameObject buttonShare;
	public GameObject buttonMoreGame;
	public GameObject buttonAlbum;
	public GameObject buttonShop;
	public GameObject helpScreen;
	public GameObject buttonClose;
	public GameObject buttonYes;
	public GameObject buttonNo;
	public GameObject popUp;
	public GameObject buttonDebug;
	public GameObject bonusPicture;

	//common var
	BoxCollider2D boxBtnPlay;
	BoxCollider2D boxBtnHelp;
	BoxCollider2D boxBtnSound;
	BoxCollider2D boxBtnShare;
	BoxCollider2D boxBtnMoreGame;
	PolygonCollider2D boxBtnAlbum;
	PolygonCollider2D boxBtnShop;
	BoxCollider2D boxBtnNext;
	BoxCollider2D boxBtnPrevious;
	BoxCollider2D boxBtnDebug;
	/// <summary>
	/// Id of the button whose press animation is running. A newer press overwrites it, so only one
	/// button action is pending at a time.
	/// </summary>
	int idButton;
	tk2dSprite tkBackground;
	tk2dSprite tkBtnPlay;
	tk2dSprite tkBtnSound;
	tk2dSprite tkBtnAlbum;
	tk2dSprite tkBtnShop;

	//stage
	public List<GameObject> listStage;
	IEnumerable<Stage> stage;
	IEnumerable<Base> info;
	List<Item> listItem;
	List<Vehicle> listVehicle;
	List<Bonus> listBonus;

	public CALNORENGameShareSocial calnorenGameShareSocial;

	private float scaleButtonPlay;

	/// <summary>
	/// Stored sound flag: 1 means on and 0 means off.
	/// </summary>
	private int dataSound; 
	private int soHoaHienCo;
	private int soEnergy;

	void Awake ()
	{
		// Must be set before LoadStage, because SetBackGroundBtnPlay indexes stages with
		// Common.currentStage (1-based).
		Common.currentStage = Common.stage;
		canTouch = true;
		transTitleContent = stageContent.transform;
		sizeSwipe = 7.5f;

		helpScreen.SetActive (false);
		buttonClose.SetActive (false);
		popUp.SetActive (false);
		bonusPicture.SetActive (false);

		//sprite button & background
		tkBtnPlay = buttonPlay.GetComponent<tk2dSprite> ();
		tkBtnSound = buttonSound.GetComponent<tk2dSprite> ();
		tkBtnAlbum = buttonAlbum.GetComponent<tk2dSprite> ();
		tkBtnShop = buttonShop.GetComponent<tk2dSprite> ();
		tkBackground = GetComponent<tk2dSprite> ();

		//box button
		boxBtnPlay = buttonPlay.GetComponent<BoxCollider2D> ();
		boxBtnHelp = buttonHelp.GetComponent<BoxCollider2D> ();
		boxBtnSound = buttonSound.GetComponent<BoxCollider2D> ();
		boxBtnShare = buttonShare.GetComponent<BoxCollider2D> ();
		boxBtnMoreGame = buttonMoreGame.GetComponent<BoxCollider2D> ();
		boxBtnAlbum = buttonAlbum.GetComponent<PolygonCollider2D> ();
		boxBtnShop = buttonShop.GetComponent<PolygonCollider2D> ();
		boxBtnNext = btnNext.GetComponent<BoxCollider2D> ();
		boxBtnPrevious = btnPrevious.GetComponent<BoxCollider2D> ();
		boxBtnDebug = buttonDebug.GetComponent<BoxCollider2D> ();

		// Keeps only vehicles with ids 1 to 50; LoadData counts how many of these are captured.
		listVehicle = Common.ds.ThongTinPhuongTien().Where(p => p.Id > 0 && p.Id < 51).ToList();
		listItem = Common.ds.ThongTinSanVat ().Where (p => p.Id > 0 && p.Id < 31).ToList ();
		LoadStage ();
		// Common.stage is 1-based and listStage is 0-based, so stage 2 is centred as index 1.
		ShowStage (Common.stage - 1);
		ChangeBackground(stage.ElementAt(Common.stage - 1).DestinationImageID);
		LoadData();
	}

	void Start ()
	{
		CON_SoundTitle.instance.PlaySoundBGTitle ();

		Common.amThanh = Common.ds.GetTableBase ().SoundOn;

		dataSound = Common.amThanh;

		if (dataSound == 1) {
			CON_Sound.soundOff = false;
			CON_SoundPlay.soundOff = false;
			CON_SoundVehicle.soundOff = false;
			CON_SoundBatTinh.soundOff = false;
			tkBtnSound.SetSprite (0);
			CON_SoundTitle.instance.ResumeSoundBGTitle ();
		} else if (dataSound == 0) {
			CON_Sound.soundOff = true;
			CON_SoundPlay.soundOff = true;
			CON_SoundVehicle.soundOff = true;
			CON_SoundBatTinh.soundOff = true;
			tkBtnSound.SetSprite (27);
			CON_SoundTitle.instance.PauseSoundBGTitle ();
		}

		CON_Sound.instance.SoundOff (CON_Sound.soundOff);
		CON_SoundPlay.instance.SoundOff (CON_SoundPlay.soundOff);
		CON_SoundVehicle.instance.SoundOff (CON_SoundVehicle.soundOff);
		CON_SoundBatTinh.instance.SoundOff (CON_SoundBatTinh.soundOff);

		// Captured before any press so ZoomOutButton can restore the play button's own x scale,
		// which may not be 1.
		scaleButtonPlay = buttonPlay.transform.localScale.x;
	}

	void Update ()
	{
		//back button
		if (Application.platform == RuntimePlatform.Android) {
			//key escape
			if (Input.GetKeyDown (KeyCode.Escape)) {
				CON_Sound.instance.PlaySoundButtonCancel ();
				// The back key closes the innermost layer first: help, then the open prompt,
				// otherwise it opens the quit prompt. While the debug view is shown it only closes
				// help.
				if (helpScreen.activeSelf) {
					helpScreen.SetActive (false);
					canTouch = true;
					ManageButton (true);
				} else {
					if (popUp.activeSelf && !Common.isShowDebug) {
						popUp.SetActive (false);
						ManageButton (true);
					} else {
						if (!popUp.activeSelf && !Common.isShowDebug) {
							popUp.SetActive (true);
							textNotice.gameObject.SetActive (true);
							textNotice.text = "ゲームを終了しますか？";
							buttonYes.SetActive (true);
							buttonNo.SetActive (true);
							ManageButton (false);
						}
					}
				}
				// ManageButton(false) turns the close button on, so it is hidden again here; the
				// quit prompt is answered with yes or no instead.
				buttonClose.SetActive (false);
			}
		}
	}

	//USER INTERFACE
	public void LoadStage ()
	{
		// Stage rows are paired with listStage by position, so listStage needs at least as many
		// entries as there are rows.
		stage = Common.ds.ThongTinCacManChoi ();
		int i = 0;

		foreach (var item in stage) {
			// A locked stage hides its map and shows its pass-score text, moved into the map's
			// place, with a zero best score.
			if (item.IsLock == 1) {
				listStage [i].transform.FindChild ("Map").gameObject.SetActive (false);
				listStage [i].transform.FindChild ("textDescription").GetComponent<TextMesh> ().text = item.PassScoreTxt;
				listStage [i].transform.FindChild ("TextRoad").GetComponent<tk2dTextMesh> ().text = string.Empty;
				listStage [i].transform.FindChild ("textBest").GetComponent<TextMesh> ().text = "Best  000 m";
				listStage [i].transform.FindChild ("textDescription").localPosition = new Vector3 (-2.54f, -0.12f, 0);
			} else {
				if (item.IsLock == 0) {
					listStage [i].transform.FindChild ("Map").gameObject.SetActive (true);
					listStage [i].transform.FindChild ("textDescription").GetComponent<TextMesh> ().text = string.Empty;
					listStage [i].transform.FindChild ("TextRoad").GetComponent<tk2dTextMesh> ().text = item.Description;
					// The best score is zero-padded to three digits, so 42 shows as "Best  042 m".
					listStage [i].transform.FindChild ("textBest").GetComponent<TextMesh> ().text = "Best  " + item.BestScore.ToString ("000") + " m";
					// Const.LEVEL ends as the 1-based position of the last unlocked row. With
					// stages 1 and 2 unlocked and 3 and 4 locked, it ends at 2.
					Const.LEVEL = i + 1;
				}
			}
			i++;
		}
		SetBackGroundBtnPlay ();
	}

	//load data about energy, flower, bonus
	public void LoadData ()
	{
		Common.energy = Common.ds.GetTableBase ().Energy;
		Common.canhHoa = Common.ds.GetTableBase ().Flower;

		soEnergy = Common.energy;
		soHoaHienCo = Common.canhHoa;

		// The cap of 999 applies only to the displayed count; nothing is written back here.
		if (soHoaHienCo > 999) {
			soHoaHienCo = 999;
		}

		textSoLuongHoa.text = soHoaHienCo.ToString ();
		textEnergy.text = "ENERGY  " + soEnergy.ToString ("000");

		int soXeDaChup = listVehicle.Count (p => p.IsCapture == 1);
		// The bonus picture appears if at least one bonus row matches the number of captured
		// vehicles.
		listBonus = Common.ds.getBonusByCapturePicTotal (soXeDaChup, 0).ToList ();

		foreach (var item in listBonus) {
			bonusPicture.SetActive (true);
		}
	}

	//can giua, ben phai, ben trai
	/*
    _stage tuong ung voi man choi hien tai
    */
	private void ShowStage (int _stage)
	{
		int _toRight = 0;
		int _toLeft = 0;

		listStage [_stage].transform.localPosition = new Vector3 (0f, 0.8f, 0);

		//stage ben phai
		_toRight = _stage + 1;
		if (_toRight > 3) {
			_toRight = 0;
		}
		listStage [_toRight].transform.localPosition = new Vector3 (7.5f, 0.8f, 0);

		//stage ben trai
		_toLeft = _stage - 1;
		if (_toLeft < 0) {
			_toLeft = 3;
		}
		listStage [_toLeft].transform.localPosition = new Vector3 (-7.5f, 0.8f, 0);

		//stage xa
		for (int i = 0; i < listStage.Count; i++) {
			if (listStage [i].transform.localPosition == Vector3.zero) {
				listStage [i].transform.localPosition = new Vector3 (15f, 0.8f, 0);
				break;
			}
		}
	}

	//change background button play
	private void SetBackGroundBtnPlay ()
	{
		// A locked stage gets sprite 14 and a disabled collider, so the play button cannot be
		// picked. An unlocked stage gets sprite 26 and an enabled collider.
		if (stage.ElementAt (Common.currentStage - 1).IsLock == 1) {
			tkBtnPlay.spriteId = 14;
			boxBtnPlay.enabled = false;
		} else if (stage.ElementAt (Common.currentStage - 1).IsLock == 0) {
			tkBtnPlay.spriteId = 26;
			boxBtnPlay.enabled = true;
		}
	}

	//EVENT HANDLER
	void OnEnable ()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}

	void OnDisable ()
	{
		// OnDisable and OnDestroy both unsubscribe. Removing a handler that is already gone does
		// nothing to the event.
		UnsubscribeEvent ();
	}

	void OnDestroy ()
	{
		UnsubscribeEvent ();
	}

	private void UnsubscribeEvent ()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	public void On_TouchStart (Gesture gesture)
	{
		// While the debug view is shown, no button reacts to a touch start.
		if (!Common.isShowDebug) {
			posXTitle = transTitleContent.position.x;

			// Next and previous are checked against canTouch here and again in ZoomDone, so a
			// press during a slide does nothing.
			if (gesture.pickedObject == btnNext && canTouch) {
				//sound
				CON_Sound.instance.PlaySoundSESlide ();

				ZoomInButton (btnNext, 9);
			} else if (gesture.pickedObject == btnPrevious && canTouch) {
				//sound
				CON_Sound.instance.PlaySoundSESlide ();

				ZoomInButton (btnPrevious, 10);
			} else if (gesture.pickedObject == buttonPlay) {
				CON_Sound.instance.PlaySoundButtonClickOK ();

				//scale in button
				ZoomInButton (buttonPlay, 1);
			} else if (gesture.pickedObject == buttonMoreGame && canTouch) {
				// canTouch stays false until TouchDone runs 0.5 seconds after the action, which
				// blocks double presses.
				canTouch = false;
				CON_Sound.instance.PlaySoundButtonClickOK ();

				ZoomInButton (buttonMoreGame, 2);
			} else if (gesture.pickedObject == buttonHelp) {
				CON_Sound.instance.PlaySoundButtonClickOK ();
				ZoomInButton (buttonHelp, 3);
			} else if (gesture.pickedObject == buttonSound && canTouch) {
				canTouch = false;
				CON_Sound.instance.PlaySoundButtonClickOK ();

				ZoomInButton (buttonSound, 4);
			} else if (gesture.pickedObject == buttonAlbum) {
				CON_Sound.instance.PlaySoundButtonClickOK ();
				// Album and Shop show a pressed sprite on touch start and on touch down; their
				// action happens in On_TouchUp.
				tkBtnAlbum.SetSprite (12);
			} else if (gesture.pickedObject == buttonShare && canTouch) {
				canTouch = false;

				CON_Sound.instance.PlaySoundButtonClickOK ();
				ZoomInButton (buttonShare, 6);
			} else if (gesture.pickedObject == buttonShop) {
				CON_Sound.instance.PlaySoundButtonClickOK ();
				tkBtnShop.SetSprite (2);
			} else if (gesture.pickedObject == buttonClose) {
				CON_Sound.instance.PlaySoundButtonCancel ();

				ZoomInButton (buttonClose, 8);
			} else if (gesture.pickedObject == buttonYes) {
				CON_Sound.instance.PlaySoundButtonClickOK ();
				ZoomInButton (buttonYes, 11);
			} else if (gesture.pickedObject == buttonNo) {
				CON_Sound.instance.PlaySoundButtonCancel ();

				ZoomInButton (buttonNo, 12);
			}
		}
	}

	public void On_TouchDown (Gesture gesture)
	{
		if (gesture.pickedObject == buttonPlay) {

		} else if (gesture.pickedObject == buttonMoreGame) {
		} else if (gesture.pickedObject == buttonHelp) {
		} else if (gesture.pickedObject == buttonSound) {
		} else if (gesture.pickedObject == buttonAlbum) {
			tkBtnAlbum.SetSprite (12);
		} else if (gesture.pickedObject == buttonShare) {
		} else if (gesture.pickedObject == buttonShop) {
			tkBtnShop.SetSprite (2);
		}
	}

	public void On_TouchUp (Gesture gesture)
	{
		if (gesture.pickedObject == buttonAlbum && !Common.isShowDebug) {
			tkBtnAlbum.SetSprite (6);
			// Releasing on the button restores its normal sprite and then loads that scene.
			Application.LoadLevel ("UI_Album");
		} else if (gesture.pickedObject == buttonShop && !Common.isShowDebug) {
			tkBtnShop.SetSprite (19);
			Application.LoadLevel ("UI_Shop");
		}
	}

	void MoveDone ()
	{
		// Re-reads the content position once a slide ends, so the next slide starts from where
		// this one stopped.
		posXTitle = transTitleContent.position.x;
		canTouch = true;
	}

	public IEnumerator TouchDone ()
	{
		yield return new WaitForSeconds (0.5f);
		canTouch = true;
	}

	//button scale
	private void ZoomInButton (GameObject button, int _idButton)
	{
		// Stores the id for ZoomOutButton and ZoomDone, then shrinks the button to 0.9 over 0.1
		// seconds.
		idButton = _idButton;
		button.transform.DOScale (Const.ZOOM_BUTTON_SIZE_IN, Const.ZOOM_BUTTON_SPEED).OnComplete (ZoomOutButton);
	}

	/// <summary>
	/// Maps idButton back to its button and grows it back over 0.1 seconds. Play restores only its
	/// x scale, to scaleButtonPlay; the others return to 1.
	/// </summary>
	private void ZoomOutButton ()
	{
		GameObject button = null;

		if (idButton == 1) {
			button = buttonPlay;
		} else if (idButton == 2) {
			button = buttonMoreGame;
		} else if (idButton == 3) {
			button = buttonHelp;
		} else if (idButton == 4) {
			button = buttonSound;
		} else if (idButton == 6) {
			button = buttonShare;
		} else if (idButton == 8) {
			button = buttonClose;
		} else if (idButton == 9) {
			button = btnNext;
		} else if (idButton == 10) {
			button = btnPrevious;
		} else if (idButton == 11) {
			button = buttonYes;
		} else if (idButton == 12) {
			button = buttonNo;
		}

		if (idButton == 1) {
			button.transform.DOScaleX (scaleButtonPlay, Const.ZOOM_BUTTON_SPEED).OnComplete (ZoomOutButton).OnComplete (ZoomDone);
		} else {
			button.transform.DOScale (1f, Const.ZOOM_BUTTON_SPEED).OnComplete (ZoomOutButton).OnComplete (ZoomDone);
		}
	}

	private void ZoomDone ()
	{
		if (idButton == 1) {
			// Stops every running tween before leaving the scene, stores the chosen stage in
			// Common.stage and records the target scene name in Common.nameUI before loading
			// UI_Load.
			DOTween.KillAll (false);
			CON_SoundTitle.instance.PauseSoundBGTitle ();
			Common.stage = Common.currentStage;
			Common.nameUI = "UI_Play";
			Application.LoadLevel ("UI_Load");
		} else if (idButton == 2) {
			if (Application.platform == RuntimePlatform.Android) {
				Application.OpenURL (Common.LINK_MORE_GAME_ANDROID);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Application.OpenURL (Common.LINK_MORE_GAME_IOS);
			}

			StartCoroutine ("TouchDone");
		} else if (idButton == 3) {
			helpScreen.SetActive (true);
			canTouch = false;
			ManageButton (false);
		} else if (idButton == 4) {
			// Toggles all four sound groups together, sets the button sprite (0 for on, 27 for
			// off) and writes the new flag to the database.
			if (CON_Sound.soundOff) {
				CON_Sound.soundOff = false;
				CON_SoundPlay.soundOff = false;
				CON_SoundVehicle.soundOff = false;
				CON_SoundBatTinh.soundOff = false;
				tkBtnSound.SetSprite (0);
				CON_SoundTitle.instance.ResumeSoundBGTitle ();
				Common.ds.UpdateSoundBase (1, 1);
			} else {
				CON_Sound.soundOff = true;
				CON_SoundPlay.soundOff = true;
				CON_SoundVehicle.soundOff = true;
				CON_SoundBatTinh.soundOff = true;
				tkBtnSound.SetSprite (27);
				CON_SoundTitle.instance.PauseSoundBGTitle ();
				Common.ds.UpdateSoundBase (0, 1);
			}

			CON_Sound.instance.SoundOff (CON_Sound.soundOff);
			CON_SoundPlay.instance.SoundOff (CON_SoundPlay.soundOff);
			CON_SoundVehicle.instance.SoundOff (CON_SoundVehicle.soundOff);
			CON_SoundBatTinh.instance.SoundOff (CON_SoundBatTinh.soundOff);

			StartCoroutine ("TouchDone");
		} else if (idButton == 6) {
			calnorenGameShareSocial.ShareAllApp (Common.LINK_FB_NAME_SHARE);
			StartCoroutine ("TouchDone");
		} else if (idButton == 8) {
			if (helpScreen.activeSelf) {
				helpScreen.SetActive (false);
				canTouch = true;
			}
			// ManageButton(true) re-enables the play collider, so SetBackGroundBtnPlay runs next
			// to disable it again when the current stage is locked.
			ManageButton (true);
			SetBackGroundBtnPlay ();
		} else if (idButton == 9 && canTouch) {
			canTouch = false;
			// Next moves the content left by one stage width and wraps the index from 4 to 1;
			// previous moves right and wraps from 1 to 4. The background follows the new stage.
			transTitleContent.DOMoveX (posXTitle - sizeSwipe, 0.2f).OnComplete (MoveDone);

			if (Common.currentStage == 4) {
				Common.currentStage = 1;
			} else {
				Common.currentStage++;
			}
			ChangeBackground (stage.ElementAt (Common.currentStage - 1).DestinationImageID);
			SetBackGroundBtnPlay ();
		} else if (idButton == 10 && canTouch) {
			canTouch = false;
			transTitleContent.DOMoveX (posXTitle + sizeSwipe, 0.2f).OnComplete (MoveDone);

			if (Common.currentStage == 1) {
				Common.currentStage = 4;
			} else {
				Common.currentStage--;
			}
			ChangeBackground (stage.ElementAt (Common.currentStage - 1).DestinationImageID);
			SetBackGroundBtnPlay ();
		} else if (idButton == 11 && canTouch) {
			Application.Quit ();
		} else if (idButton == 12 && canTouch) {
			popUp.SetActive (false);
			textNotice.gameObject.SetActive (false);
			ManageButton (true);
		}
	}

	//CHANGE BACKGROUND TITLE
	private void ChangeBackground (int id)
	{
		tkBackground.spriteId = id;
	}

	//MANAGE BUTTON
	public void ManageButton (bool isActive)
	{
		boxBtnAlbum.enabled = isActive;
		boxBtnHelp.enabled = isActive;
		boxBtnMoreGame.enabled = isActive;
		boxBtnPlay.enabled = isActive;
		boxBtnShare.enabled = isActive;
		boxBtnShop.enabled = isActive;
		boxBtnSound.enabled = isActive;
		boxBtnNext.enabled = isActive;
		boxBtnPrevious.enabled = isActive;
		boxBtnDebug.enabled = isActive;
		buttonClose.SetActive (!isActive);
	}
}
