/*
 * Drives the results screen shown after a stage is played. Awake reads the played stage's stored
 * best score, caches sprites and colliders, starts the intro tweens, fills the four stage cards
 * through LoadData, opens stages and items in UnlockStage, and arranges the cards around the
 * played one. EasyTouch touch-up events run through ZoomInButton, ZoomOutButton and ZoomDone, and
 * the shared idButton field decides which action runs when the press animation ends. The shared
 * canTouch flag blocks input during tweens, swipes and dialogs. Common.currentStage tracks the
 * card on screen and Common.stage the stage just played.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class CON_ResultScript : MonoBehaviour {

	/// <summary>
	/// BGLooper is tweened to x -20.7 and BGLooper2 to x 20.7 by the intro animation.
	/// </summary>
	public GameObject BGLooper;
	public GameObject BGLooper2;
	public GameObject btnNext;
	public GameObject btnPrevious;
	public GameObject stageContent;
	public GameObject hoa;
	public GameObject buttonReplay;
	public GameObject buttonHelp;
	public GameObject buttonSound;
	public GameObject buttonShare;
	public GameObject buttonMoreGame;
	public GameObject buttonAlbum;
	public GameObject buttonShop;
	public GameObject bar1;
	public GameObject bar2;
	public GameObject helpScreen;
	public GameObject buttonClose;
	public GameObject popUp;
	public GameObject buttonOK;
	public GameObject buttonAds;
    public GameObject buttonDebug;
	public GameObject bonusPicture;
	public TextMesh textLevel;

	BoxCollider2D boxBtnReplay;
	BoxCollider2D boxBtnHelp;
	BoxCollider2D boxBtnSound;
	BoxCollider2D boxBtnShare;
	BoxCollider2D boxBtnMoreGame;
	PolygonCollider2D boxBtnAlbum;
	PolygonCollider2D boxBtnShop;
	BoxCollider2D boxBtnNext;
	BoxCollider2D boxBtnPrevious;
	BoxCollider2D boxBtnAds;
    BoxCollider2D boxBtnDebug;

	/// <summary>
	/// Set by ZoomInButton and read by ZoomOutButton and ZoomDone: 1 replay, 2 more games, 3 help,
	/// 4 sound, 6 share, 8 close, 9 next, 10 previous, 11 OK.
	/// </summary>
	int idButton;

	tk2dSprite tkBtnReplay;
	tk2dSprite tkBtnSound;
	tk2dSprite tkBtnAlbum;
	tk2dSprite tkBtnShop;
	tk2dSprite tkBtnNext;
	tk2dSprite tkBtnPrevious;
	tk2dSprite tkBackground;

	/// <summary>
	/// Four stage cards. LoadData pairs them with stages by enumeration position, so their order
	/// must match the stage order, and ShowStage wraps its indices at 3.
	/// </summary>
	public List<GameObject> listStage;
	/// <summary>
	/// Reloaded from Common.ds.ThongTinCacManChoi() in UnlockStage and in LoadData, and read with
	/// the 1-based stage number minus one.
	/// </summary>
	IEnumerable<Stage> stage;//ngon ngữ LinQ
	public  List<Stage> listShowStage;
	List<Item> listItem;
	List<Vehicle> listVehicle;
	List<Bonus> listBonus;

	/// <summary>
	/// Content x taken before a swipe. Swipes tween to posXTitle minus or plus sizeSwipe, so they
	/// move from a settled position.
	/// </summary>
	float posXTitle;
	/// <summary>
	/// Matches the 7.5 spacing between cards that ShowStage lays out, so one swipe moves exactly
	/// one card.
	/// </summary>
	float sizeSwipe;
	Transform transTitleContent;
    public CALNORENGameShareSocial calnorenGameShareSocial;
	int bestScore;
	/// <summary>
	/// Blink phase used by SetColor, stepping through 0, 1, 2 and 3.
	/// </summary>
	int _color;
	/// <summary>
	/// Cleared during the intro, swipes, the help screen and some button actions. AnimMoveDone,
	/// TouchDone, MoveDone or closing a dialog sets it again.
	/// </summary>
	public bool canTouch;
	int dataSound;
	int soXeDaChup;// dùng thua getBonusByCapturePicTotal

	void Awake ()
	{
		// The card shown starts at the stage just played. Swipes change only currentStage, and
		// Replay copies it back into Common.stage.
		Common.currentStage = Common.stage;
		transTitleContent = stageContent.transform;
		canTouch = true;
		sizeSwipe = 7.5f;

		helpScreen.SetActive (false);
		buttonClose.SetActive (false);
		bonusPicture.SetActive(false);

		// Read before LoadData so the run distance can be compared with the stored record.
		// Common.stage must be 1-based and within the stage list.
		bestScore = Common.ds.ThongTinCacManChoi().ElementAt(Common.stage-1).BestScore;

		#region setup textureMesh
		tkBtnReplay = buttonReplay.GetComponent<tk2dSprite>();
		tkBtnSound = buttonSound.GetComponent<tk2dSprite>();
		tkBtnAlbum = buttonAlbum.GetComponent<tk2dSprite>();
		tkBtnShop = buttonShop.GetComponent<tk2dSprite>();
		
		tkBackground = GetComponent<tk2dSprite>();
		#endregion

		#region SetUp BoxCollider2D
		boxBtnReplay = buttonReplay.GetComponent<BoxCollider2D>();
		boxBtnHelp = buttonHelp.GetComponent<BoxCollider2D>();
		boxBtnSound = buttonSound.GetComponent<BoxCollider2D>();
		boxBtnShare = buttonShare.GetComponent<BoxCollider2D>();
		boxBtnMoreGame = buttonMoreGame.GetComponent<BoxCollider2D>();
		boxBtnAlbum = buttonAlbum.GetComponent<PolygonCollider2D>();
		boxBtnShop = buttonShop.GetComponent<PolygonCollider2D>();
		boxBtnNext = btnNext.GetComponent<BoxCollider2D>();
		boxBtnPrevious = btnPrevious.GetComponent<BoxCollider2D>();
		boxBtnAds = buttonAds.GetComponent<BoxCollider2D>();
        boxBtnDebug = buttonDebug.GetComponent<BoxCollider2D>();
        #endregion

		// Only vehicles with ids 1 to 50 count toward the capture totals used by SetLockedItem and
		// LoadData. Items are kept for ids 1 to 30.
		listVehicle = Common.ds.ThongTinPhuongTien().Where (p => p.Id > 0 && p.Id <= 50).ToList();
		listItem = Common.ds.ThongTinSanVat().Where (p => p.Id > 0 && p.Id <= 30).ToList ();

		// The intro runs alongside the rest of Awake and keeps canTouch false until AnimMoveDone,
		// about 1.2 s later.
		StartCoroutine("AnimMoveBegin");
		LoadData();
		// UnlockStage reloads stage and calls LoadData again, so the cards show any stage it has
		// just opened.
		UnlockStage();
		// Lays out the cards so the played stage is centred. Common.stage - 1 must be in 0..3.
		ShowStage(Common.stage-1);
		ChangeBackground(stage.ElementAt(Common.stage-1).DestinationImageID);
	}
	/// <summary>
	/// Unlocks the stage.
	/// </summary>
	void UnlockStage()
	{
		// Items for stage 1 are checked every time the screen loads. The items for each later
		// stage are checked only once the stage before it has been passed.
		SetLockedItem(1);
		stage = Common.ds.ThongTinCacManChoi();
		listShowStage = new List<Stage>(stage);
		//LẤY HÌNH KHÓA
		if(Common.ds.ThongTinCacManChoi().ElementAt(0).BestScore >= Common.ds.ThongTinCacManChoi().ElementAt(0).PassScore)
		{
			// Passing stage 1 (BestScore >= PassScore, e.g. 120 against 100) opens the stage 2
			// items and, if stage 2 still reads as locked, opens the stage and queues the popup.
			SetLockedItem(2);
			//nếu man =1 hien tại là khóa thì update là mở khóa không được khóa vì tui sợ bữa người ta vkj lại ăn gian
			if(Common.ds.ThongTinCacManChoi().ElementAt(1).IsLock == 1)
			{
				Common.ds.ThongTinCacManChoi().ElementAt(1).IsLock = 0;
				// Stores the unlock through Common.ds, so the popup branch is entered only while
				// the stage still reads as locked.
				Common.ds.UpdateUnLockStage(2);
				textLevel.text = "STAGE: "+2+"\nが開放されました！";
				// The popup is delayed by ShowPopUp so that it appears after the 1.2 s intro.
				StartCoroutine ("ShowPopUp");
			}
		}
		// Same check as for stage 1, applied to stage 2 to open stage 3 and its items.
		if(Common.ds.ThongTinCacManChoi().ElementAt(1).BestScore >= Common.ds.ThongTinCacManChoi().ElementAt(1).PassScore)
		{
			SetLockedItem(3);
			if(Common.ds.ThongTinCacManChoi().ElementAt(2).IsLock == 1)
			{
				Common.ds.ThongTinCacManChoi().ElementAt(2).IsLock = 0;
				Common.ds.UpdateUnLockStage(3);
				textLevel.text = "STAGE: "+3+"\nが開放されました！";
				StartCoroutine ("ShowPopUp");
			}
		}
		// Same check applied to stage 3 to open stage 4 and its items.
		if(Common.ds.ThongTinCacManChoi().ElementAt(2).BestScore >= Common.ds.ThongTinCacManChoi().ElementAt(2).PassScore)
		{
			SetLockedItem(4);
			if(Common.ds.ThongTinCacManChoi().ElementAt(3).IsLock == 1)
			{
				Common.ds.ThongTinCacManChoi().ElementAt(3).IsLock = 0;
				Common.ds.UpdateUnLockStage(4);
				textLevel.text = "STAGE: "+4+"\nが開放されました！";
				StartCoroutine ("ShowPopUp");
			}
		}
		// Refreshes the cards so that newly opened stages drop their lock layout.
		LoadData();
	}
	//----------Thêm cho tinh huống mở khóa màn mới
	public IEnumerator ShowPopUp()
	{
		// 1.2 s is the length of the intro tweens.
		yield return new WaitForSeconds(1.2f);
		StartCoroutine("ShowPopUpDone");
	}
	public IEnumerator ShowPopUpDone()
	{
		// The popup is made active before ManageButton runs, so ManageButton hides buttonClose.
		// That leaves buttonOK, whose collider ManageButton does not touch, as the way out.
		popUp.SetActive(true);
		ManageButton(false);
		yield return new WaitForSeconds(0.1f);
	}//--------------------------------------------------

	/// <summary>
	/// For stage 1, ids 5 to 7 open with at least 7 captures. For stages 2 to 4, four ids open at
	/// once and the next three need 15, 30 or 45 captures. For example, stage 3 with 20 captures
	/// opens 15 to 18 but not 19 to 21. Any other stage number does nothing.
	/// </summary>
	void SetLockedItem(int _stage)
	{
		// Counts captured vehicles among ids 1 to 50.
		int soXeDaChup = listVehicle.Count(p => p.IsCapture == 1);
		switch(_stage)
		{
		case 1:
			for(int i = 5; i < 8; i++)
			{
				if(soXeDaChup >= 7)
				{
					Common.ds.UpdateUnLockItem(i);
				}
			}
			break;
		case 2:
			for(int i = 8; i < 15; i++)
			{
				if(8 <= i && i<= 11)
				{
					Common.ds.UpdateUnLockItem(i);
				}
				else if(12 <= i && i < 15 && soXeDaChup >= 15)
				{
					Common.ds.UpdateUnLockItem(i);
				}
			}
			break;
		case 3:
			for(int i = 15; i < 22; i++)
			{
				if(15 <= i && i<= 18)
				{
					Common.ds.UpdateUnLockItem(i);
				}
				else if(19 <= i && i < 22 && soXeDaChup >= 30)
				{
					Common.ds.UpdateUnLockItem(i);
				}
			}
			break;
		case 4:
			for(int i = 22; i < 29; i++)
			{
				if(22 <= i && i<= 25)
				{
					Common.ds.UpdateUnLockItem(i);
				}
				else if(26 <= i && i < 29 && soXeDaChup >= 45)
				{
					Common.ds.UpdateUnLockItem(i);
				}
			}
			break;
		}
	}
	void Start ()
	{
		CON_SoundTitle.instance.PlaySoundBGTitle();
		// SoundOn 1 turns sound on and 0 turns it off. Any other value leaves the static flags
		// unchanged, but they are still applied below.
		Common.amThanh = Common.ds.GetTableBase().SoundOn; // lấy giá trị của database

		dataSound = Common.amThanh;

		if(dataSound == 1) //------------------------sound
		{	//------------Music Title
			CON_Sound.soundOff = false;
			CON_SoundPlay.soundOff = false;
			CON_SoundVehicle.soundOff = false;
			CON_SoundBatTinh.soundOff = false;
			
			// Sprite 0 is the sound-on image and 27 the sound-off image, the same pair ZoomDone
			// uses when toggling.
			tkBtnSound.SetSprite(0);
			CON_SoundTitle.instance.ResumeSoundBGTitle ();
		}
		else if(dataSound == 0)
		{
			CON_Sound.soundOff = true;
			CON_SoundPlay.soundOff = true;
			CON_SoundVehicle.soundOff = true;	
			CON_SoundBatTinh.soundOff = true;

			tkBtnSound.SetSprite(27);
			CON_SoundTitle.instance.PauseSoundBGTitle ();
		}

		// Applies the flags to every sound player, whichever branch ran.
		CON_Sound.instance.SoundOff(CON_Sound.soundOff);
		CON_SoundPlay.instance.SoundOff(CON_SoundPlay.soundOff);
		CON_SoundVehicle.instance.SoundOff(CON_SoundVehicle.soundOff);
		CON_SoundBatTinh.instance.SoundOff(CON_SoundBatTinh.soundOff);
	}

	void Update ()
	{
		if(Application.platform == RuntimePlatform.Android)
	    {
	      // The Android back key is ignored while the debug view is shown.
	      if(Input.GetKeyUp(KeyCode.Escape))//Sự kiện click phím "out" 
			  {
            CON_Sound.instance.PlaySoundButtonCancel();
            if (!Common.isShowDebug)
            {
                // Back closes the help screen first, then the popup. With neither open it leaves
                // for UI_Title.
                if (helpScreen.activeSelf || popUp.activeSelf)
                {
                    if (helpScreen.activeSelf)
                    {
                        helpScreen.SetActive(false);
                        canTouch = true;
                        ManageButton(true);
                    }
                    else
                    {
                        canTouch = true;
                        popUp.SetActive(false);
                        ManageButton(true);
                    }
                    // As Close does: the lock state of the card on screen decides the replay collider.
                    SetBackGroundBtnReplay();
                }
                else
                {
                    // Stops the record blink before the scene changes.
                    CancelInvoke("SetColor");
                    Application.LoadLevel("UI_Title");
                }
                buttonClose.SetActive(false);
            }
		    }
	    }
	}

	//Load lai độ dài đường đi
	public void LoadData()
	{
		stage = Common.ds.ThongTinCacManChoi();
		// Caps the distance at 999 so the "000" format stays three digits. For example, 1234
		// becomes 999.
		if(Common.quangDuong > 999)
		{
			Common.quangDuong = 999;
		}
		int soXeDaChup = listVehicle.Count(p => p.IsCapture == 1);
		// Bonuses are looked up by the current capture count, and bonusPicture is shown when at
		// least one is returned.
		listBonus = Common.ds.getBonusByCapturePicTotal(soXeDaChup, 0).ToList();
		foreach(Bonus b in listBonus)
		{
			bonusPicture.SetActive(true);
		}
		
		int index = 0;
		
		// index walks listStage in step with the stage order.
		foreach(Stage item in stage)
		{
			// A locked card hides its map, shows the unlock hint and zero scores, and uses the
			// layout without the New label.
			if(item.IsLock == 1)
			{
				listStage[index].transform.FindChild("Map").gameObject.SetActive(false);
				listStage[index].transform.FindChild("TextRoad").GetComponent<tk2dTextMesh>().text = string.Empty;
				listStage[index].transform.FindChild("textDescription").GetComponent<TextMesh>().text = item.PassScoreTxt;//Txt Chi tiết cách mở khóa
				listStage[index].transform.FindChild("textDescription").localPosition = new Vector3(-2.54f,-0.12f,0);
				listStage[index].transform.FindChild("textScore").GetComponent<TextMesh>().text = "Score 000 m";
				listStage[index].transform.FindChild("textBest").GetComponent<TextMesh>().text = "Best 000 m";
				listStage[index].transform.FindChild("New").gameObject.SetActive(false);
				listStage[index].transform.FindChild("textScore").localPosition = new Vector3(-2.54f,-1.2f,0);
				listStage[index].transform.FindChild("BestScore").localPosition = new Vector3(0.34f,-1.02f,0);
				listStage[index].transform.FindChild("textBest").localPosition = new Vector3(0.6f,-1.2f,0);
			}
			else if(item.IsLock == 0)
			{
				listStage[index].transform.FindChild("Map").gameObject.SetActive(true);
				listStage[index].transform.FindChild("textDescription").GetComponent<TextMesh>().text = string.Empty;
				listStage[index].transform.FindChild("TextRoad").GetComponent<tk2dTextMesh>().text = item.Description;//Txt Chi tiết màn Thám hiểm

				// Only the card of the stage just played shows this run's distance.
				if(item.Id == Common.stage)
				{
					listStage[index].transform.FindChild("textScore").GetComponent<TextMesh>().text = "Score  " +Common.quangDuong.ToString("000")+ " m";
				}
				else
				{
					listStage[index].transform.FindChild("textScore").GetComponent<TextMesh>().text = "Score 000 m";
				}
				
				// A new record counts only on the played stage's card. With a stored best of 80
				// and a run of 95, bestScore becomes 95, New is shown, the text reads "Best  095
				// m", the blink starts and 95 is saved. Because bestScore is raised, a later
				// LoadData call does not take this branch again, and while the blink runs it
				// leaves that card's New label and layout as they are.
				if(Common.quangDuong>bestScore && Common.stage == index + 1)
				{
					bestScore = Common.quangDuong;
					listStage[index].transform.FindChild("New").gameObject.SetActive(true);
					listStage[index].transform.FindChild("textBest").GetComponent<TextMesh>().text = "Best  " + bestScore.ToString("000") +" m";
					// Shifts the score texts left to make room for the New label.
					listStage[index].transform.FindChild("textScore").localPosition = new Vector3(-3.29f, -1.2f,0);
					listStage[index].transform.FindChild("BestScore").localPosition = new Vector3(-0.37f, -1.02f,0);
					listStage[index].transform.FindChild("textBest").localPosition = new Vector3(-0.03f,-1.2f,0);
					InvokeRepeating("SetColor",0.2f,0.2f);
					Common.ds.UpdateBestScore(bestScore, Common.stage);
				}
				else if(!IsInvoking("SetColor") || Common.stage != index + 1)
				{
					listStage[index].transform.FindChild("New").gameObject.SetActive(false);
					listStage[index].transform.FindChild("textBest").GetComponent<TextMesh>().text = "Best  " +item.BestScore.ToString("000") +" m";
					listStage[index].transform.FindChild("textScore").localPosition = new Vector3(-2.54f, -1.2f,0);
					listStage[index].transform.FindChild("BestScore").localPosition = new Vector3(0.34f, -1.02f,0);
					listStage[index].transform.FindChild("textBest").localPosition = new Vector3(0.6f,-1.2f,0);
				}
				// Ends as the 1-based position of the last unlocked stage in order.
				Const.LEVEL = index +1;
			}
			index++;
		}
		// The replay button follows the card on screen (currentStage), not the stage just played.
		SetBackGroundBtnReplay();
	}
	/// <summary>
	/// Cycles three colours on the played card's best text every 0.2 s. At phase 3 the default case
	/// resets to -1 and the increment gives 0, so every fourth tick keeps the previous colour.
	/// </summary>
	void SetColor()
	{
		switch (_color) 
		{
		case 0:
			listStage[Common.stage-1].transform.FindChild("textBest").GetComponent<TextMesh>().color = new Color32(150, 200, 250, 255);
			break;		
		case 1:
			listStage[Common.stage-1].transform.FindChild("textBest").GetComponent<TextMesh>().color = new Color32(250,190,150,255);
			break;	
		case 2:
			listStage[Common.stage-1].transform.FindChild("textBest").GetComponent<TextMesh>().color = new Color32(250, 150, 180, 255);
			break;
		default:
			_color = -1;
			break;
		}
		 _color++;
	}
	/// <summary>
	/// Shows the stage.
	/// </summary>
	/// <param name="_stage">Stage.</param>
	void ShowStage(int _stage)
	{
		// Places the given card at x 0, the next one at 7.5, the previous one at 22.5 and the
		// remaining one at 15. For _stage 0: card 0 goes to 0, card 1 to 7.5, card 3 to 22.5 and
		// card 2 to 15. Wrapping assumes exactly four cards.
		int nextStage = 0;
		int previousStage = 0;
		//thao tác update 3 cái content confix 
		listStage[_stage].transform.localPosition = new Vector3(0,0.8f,0);
		nextStage = _stage + 1;
		if(nextStage > 3)
		{
			nextStage = 0;
		}
		listStage [nextStage].transform.localPosition = new Vector3 (7.5f, 0.8f, 0);		

		previousStage = _stage - 1;
		if( previousStage < 0)
		{
			previousStage = 3;
		}
		listStage [previousStage].transform.localPosition = new Vector3 (22.5f, 0.8f, 0);
		
		//Tewngx content duwa trên đó căn vị trí cái nút
		for (int i = 0; i < listStage.Count; i++)
		{
			//tha 3 cái content đúng vị trí
			if(listStage[i].transform.localPosition == Vector3.zero)//cái nào chưa pos đúng thì phải làm cho nó đúng vi trí cần đến
			{
				listStage[i].transform.localPosition = new Vector3 (15f, 0.8f, 0);	
				break;
			}
		}
	}

	/// <summary>
	/// Sets the back ground button replay.
	/// </summary>
	void SetBackGroundBtnReplay()
	{
		// A locked stage greys the replay button (sprite 0) and disables its collider. An unlocked
		// one shows sprite 6 and enables it.
		if(stage.ElementAt(Common.currentStage-1).IsLock == 1)//Màn bị khóa
		{
			tkBtnReplay.spriteId = 0;
			boxBtnReplay.enabled = false;
		}
		else if(stage.ElementAt(Common.currentStage-1).IsLock == 0)// Màn được mở Khóa
		{
			tkBtnReplay.spriteId = 6;
			boxBtnReplay.enabled = true;
		}
	}

	void OnEnable()
	{
		// These handlers are removed on both disable and destroy. Removing a handler that is not
		// attached leaves a C# event unchanged.
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}

	#region Unsubscribe to events
	void OnDisable() 
	{
		UnsubscribeEvent();
	}

	void OnDestroy() 
	{
		UnsubscribeEvent();
	}

	void UnsubscribeEvent()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}
	#endregion
	
	/// <summary>
	/// Ons the touch start.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	public void On_TouchStart(Gesture gesture)
	{
	}
	
	/// <summary>
	/// Ons the touch down.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	public void On_TouchDown(Gesture gesture)
	{
		// Only Album and Shop show a pressed sprite on touch down. The other buttons animate on
		// release.
		if (gesture.pickedObject == buttonReplay) {
		} else if (gesture.pickedObject == buttonMoreGame) {
		} else if (gesture.pickedObject == buttonHelp) {
		} else if (gesture.pickedObject == buttonSound) {
		} else if (gesture.pickedObject == buttonAlbum) {
			tkBtnAlbum.SetSprite(12);
		} else if (gesture.pickedObject == buttonShare) {
		} else if (gesture.pickedObject == buttonShop) {
			tkBtnShop.SetSprite(2);
		}
	}
	
	/// <summary>
	/// Ons the touch up.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	public void On_TouchUp(Gesture gesture)
	{
        // All buttons are ignored while the debug view is shown.
        if (!Common.isShowDebug)
        {
            // Taken on every release, so a swipe starts from the content's current x.
            posXTitle = transTitleContent.position.x;

            // Next, Previous, More Games, Sound and Share clear canTouch until their action
            // finishes. Replay and Help leave it set.
            if (gesture.pickedObject == btnNext && canTouch)
            {
                canTouch = false;
                CON_Sound.instance.PlaySoundSESlide();
                //content chuyển đổi
                ZoomInButton(btnNext, 9);
            }
            else if (gesture.pickedObject == btnPrevious && canTouch)
            {
                canTouch = false;
                CON_Sound.instance.PlaySoundSESlide();
                //content chuyển đổi
                ZoomInButton(btnPrevious, 10);
            }
			else if (gesture.pickedObject == buttonReplay && canTouch)
			{
                CON_Sound.instance.PlaySoundButtonClickOK();
                ZoomInButton(buttonReplay, 1);
			}
			else if (gesture.pickedObject == buttonMoreGame && canTouch)
			{
				canTouch = false;
                CON_Sound.instance.PlaySoundButtonClickOK();
                ZoomInButton(buttonMoreGame, 2);
			}
			else if (gesture.pickedObject == buttonHelp && canTouch)
			{
				CON_Sound.instance.PlaySoundButtonClickOK();
				ZoomInButton(buttonHelp, 3);
			}
			else if (gesture.pickedObject == buttonSound && canTouch)
			{
				canTouch = false;
				CON_Sound.instance.PlaySoundButtonClickOK();
				ZoomInButton(buttonSound, 4);
			}
			else if (gesture.pickedObject == buttonAlbum && canTouch)
			{
				CON_Sound.instance.PlaySoundButtonClickOK();
				tkBtnAlbum.SetSprite(12);			
			}
			else if (gesture.pickedObject == buttonShare && canTouch)
			{
				canTouch = false;
				CON_Sound.instance.PlaySoundButtonClickOK();
				ZoomInButton(buttonShare, 6);
			}
			else if (gesture.pickedObject == buttonShop && canTouch)
			{
				CON_Sound.instance.PlaySoundButtonClickOK();
				tkBtnShop.SetSprite(2);
			}
			else if (gesture.pickedObject == buttonClose)
			{
			    CON_Sound.instance.PlaySoundButtonCancel();
				ZoomInButton(buttonClose, 8);
			}
			else if(gesture.pickedObject == buttonOK)
			{
				CON_Sound.instance.PlaySoundButtonClickOK();
                ZoomInButton(buttonOK, 11);
			}
		}

		// Album and Shop change scene on the same release, after the first block has played the
		// click sound.
		if(gesture.pickedObject == buttonAlbum && canTouch && !Common.isShowDebug)
		{
			tkBtnAlbum.SetSprite(6);
			CancelInvoke("SetColor");
			Application.LoadLevel("UI_Album");
		}
		else if(gesture.pickedObject == buttonShop && canTouch && !Common.isShowDebug)
		{
			tkBtnShop.SetSprite(19);
			CancelInvoke("SetColor");
			Application.LoadLevel("UI_Shop");

		}
	}

	/// <summary>
	/// Anims the move x.
	/// </summary>
	/// <returns>The move x.</returns>
	/// <param name="game">Game.</param>
	/// <param name="to">To.</param>
	/// <param name="time">Time.</param>
	public IEnumerator AnimMoveX(GameObject game, float to, float time)
	{
		// DOMoveX moves the world x, and the coroutine ends when the tween completes.
		yield return game.transform.DOMoveX(to, time).WaitForCompletion ();
	}

	/// <summary>
	/// Anims the move y.
	/// </summary>
	/// <returns>The move y.</returns>
	/// <param name="game">Game.</param>
	/// <param name="to">To.</param>
	/// <param name="time">Time.</param>
	public IEnumerator AnimMoveY(GameObject game, float to, float time)
	{
		yield return game.transform.DOMoveY(to, time).WaitForCompletion ();
	}

	/// <summary>
	/// Anims the move begin.
	/// </summary>
	/// <returns>The move begin.</returns>
	public IEnumerator AnimMoveBegin()
	{
		// Input stays blocked until every element has slid into place.
		canTouch = false;
		StartCoroutine(AnimMoveX(stageContent, 0f, Const.MOVE_SPEED_3));
		StartCoroutine(AnimMoveY(buttonAlbum, -5f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(buttonShare, -6.21f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(buttonHelp, -6.21f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(buttonMoreGame, -6.21f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(buttonReplay, -2.8f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(buttonShop, -5f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(buttonSound, -6.21f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveX(btnNext, 3.15f, Const.MOVE_SPEED_3));
		StartCoroutine(AnimMoveX(btnPrevious, -3.15f, Const.MOVE_SPEED_3));
		StartCoroutine(AnimMoveY(buttonDebug, -4.8f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveX(hoa, -3f, Const.MOVE_SPEED_2));

		StartCoroutine(AnimMoveX(BGLooper, -20.7f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveX(BGLooper2, 20.7f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveX(bar1, 0f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(bar2, -6.22f, Const.MOVE_SPEED_2));
		StartCoroutine(AnimMoveY(bonusPicture, -5.31f, Const.MOVE_SPEED_2));
		// 1.2 s is the duration of most of the tweens above.
		yield return new WaitForSeconds(1.2f);
		StartCoroutine("AnimMoveDone");
		
	}
	public IEnumerator AnimMoveDone()
	{
		canTouch = true;
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator TouchDone()
	{
		// Re-enables input 0.5 s after More Games, Sound or Share.
		yield return new WaitForSeconds(0.5f);
		canTouch = true;
	}

	/// <summary>
	/// Moves the done.
	/// </summary>
	void MoveDone()
	{
		// Runs when a swipe tween ends, recording the settled x for the next swipe.
		posXTitle = transTitleContent.position.x;
		canTouch = true;
	}

	/// <summary>
	/// Zooms the in button.
	/// </summary>
	/// <param name="button">Button.</param>
	/// <param name="_idButton">_id button.</param>
	void ZoomInButton(GameObject button, int _idButton)
	{
		// Stores the id and shrinks the button to 0.9 over 0.1 s. ZoomOutButton then finds the
		// button again from the id.
		idButton = _idButton;
		button.transform.DOScale(Const.ZOOM_BUTTON_SIZE_IN, Const.ZOOM_BUTTON_SPEED).OnComplete(ZoomOutButton);
	}

	/// <summary>
	/// Zooms the out button.
	/// </summary>
	void ZoomOutButton()
	{
		// Resolves idButton back to the pressed button so it can grow back to scale 1.
		GameObject button = null;
		if(idButton == 1)
		{
			button = buttonReplay;
		}
		else if(idButton == 2)
		{
			button = buttonMoreGame;
		}
		else if(idButton == 3)
		{
			button = buttonHelp;
		}
		else if(idButton == 4)
		{
			button = buttonSound;
		}
		else if(idButton == 6)
		{
			button = buttonShare;
		}
		else if(idButton == 8)
		{
			button = buttonClose;
		}
		else if(idButton == 9)
		{
			button = btnNext;
		}
		else if(idButton == 10)
		{
			button = btnPrevious;
		}
		else if(idButton == 11)
		{
			button = buttonOK;
		}
		// Grows the button back to scale 1 over 0.1 s, and ZoomDone then runs the action for
		// idButton.
		button.transform.DOScale(1f, Const.ZOOM_BUTTON_SPEED).OnComplete(ZoomOutButton).OnComplete(ZoomDone);
	}

	/// <summary>
	/// Zooms the done.
	/// </summary>
	void ZoomDone()
	{
		// Replay runs only when input is allowed. It makes the card on screen the stage to play
		// and loads UI_Load with nameUI set to UI_Play.
		if(idButton == 1 && canTouch)//Press replay
		{
			CancelInvoke("SetColor");
            	CON_SoundTitle.instance.PauseSoundBGTitle();
            	Common.stage = Common.currentStage;
            	Common.nameUI = "UI_Play";
            	Application.LoadLevel("UI_Load");
		}
		
		else if(idButton == 2)//Press morgame
		{
			// On platforms other than Android and iOS no page opens, but input is still
			// re-enabled.
			if(Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL(Common.LINK_MORE_GAME_ANDROID);
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.OpenURL(Common.LINK_MORE_GAME_IOS);
			}

			StartCoroutine("TouchDone");
		}
		else if(idButton == 3)//Press help
		{
			// Opening help disables the button colliders and, because no popup is active, shows
			// buttonClose.
			helpScreen.SetActive(true);
			canTouch = false;
			ManageButton(false);
		}
		else if(idButton == 4)//Press sound
		{
			// Toggles on CON_Sound.soundOff and stores the new state through UpdateSoundBase, so
			// Start reads it back on the next visit.
			if(CON_Sound.soundOff == true)
			{
				CON_Sound.soundOff = false;
				CON_SoundPlay.soundOff = false;
				CON_SoundVehicle.soundOff = false;
				CON_SoundBatTinh.soundOff = false;

				tkBtnSound.SetSprite(0);
				CON_SoundTitle.instance.ResumeSoundBGTitle ();
				Common.ds.UpdateSoundBase(1,1);	
			}
			else
			{	
				CON_Sound.soundOff = true;
				CON_SoundPlay.soundOff =true;
				CON_SoundVehicle.soundOff = true;
				CON_SoundBatTinh.soundOff = true;

				tkBtnSound.SetSprite(27);
				CON_SoundTitle.instance.PauseSoundBGTitle ();
				Common.ds.UpdateSoundBase(0,1);	
			}
			CON_Sound.instance.SoundOff(CON_Sound.soundOff);
			CON_SoundPlay.instance.SoundOff(CON_SoundPlay.soundOff);
			CON_SoundVehicle.instance.SoundOff(CON_SoundVehicle.soundOff);
			CON_SoundBatTinh.instance.SoundOff(CON_SoundBatTinh.soundOff);
			StartCoroutine("TouchDone");
		}
		else if(idButton == 6)//Press share
		{
            calnorenGameShareSocial.ShareAllApp(Common.LINK_FB_NAME_SHARE);
            StartCoroutine("TouchDone");
		}
		else if(idButton == 8)
		{
			// Closing help re-enables input only if help was open.
			if(helpScreen.activeSelf)
			{
				helpScreen.SetActive(false);
				canTouch = true;
			}
			
			ManageButton(true);
			// ManageButton(true) enables the replay collider even for a locked stage, so the lock
			// state is applied again.
			SetBackGroundBtnReplay();
		}
		else if(idButton == 9)
		{
			// Next slides the content 7.5 left over 0.2 s, and currentStage wraps 4 to 1.
			transTitleContent.DOMoveX(posXTitle - sizeSwipe,0.2f).OnComplete(MoveDone);
			if(Common.currentStage == 4)
			{
				Common.currentStage = 1;
			}
			else
			{
				Common.currentStage++;
			}
			ChangeBackground(stage.ElementAt(Common.currentStage-1).DestinationImageID);
			SetBackGroundBtnReplay();
		}
		else if(idButton == 10)
		{
			// Previous slides the content 7.5 right, and currentStage wraps 1 to 4.
			transTitleContent.DOMoveX(posXTitle + sizeSwipe,0.2f).OnComplete(MoveDone);
			if(Common.currentStage == 1)
			{
				Common.currentStage = 4;
			}
			else
			{
				Common.currentStage--;
			}
			ChangeBackground(stage.ElementAt(Common.currentStage-1).DestinationImageID);
			SetBackGroundBtnReplay();
		}
		else if(idButton == 11 && canTouch)
		{
			// OK closes the popup and restores the button colliders, the replay one by lock state.
			if(popUp.activeSelf)
			{
				canTouch = true;
				popUp.SetActive(false);
			}
			ManageButton(true);
			SetBackGroundBtnReplay();
		}
	}
	/// <summary>
	/// Changes the background.
	/// </summary>
	/// <param name="id">Identifier.</param>
	void ChangeBackground(int id)
	{
		// The stage's DestinationImageID is used directly as the background sprite id.
		tkBackground.spriteId = id;
	}

	/// <summary>
	/// Manages the button.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void ManageButton(bool isActive)
	{
		// Turns every button collider on or off together.
		boxBtnAlbum.enabled = isActive;
		boxBtnHelp.enabled = isActive;
		boxBtnMoreGame.enabled = isActive;
		boxBtnReplay.enabled = isActive;
		boxBtnShare.enabled = isActive;
		boxBtnShop.enabled = isActive;
		boxBtnSound.enabled = isActive;
		boxBtnNext.enabled = isActive;
		boxBtnPrevious.enabled = isActive;
		boxBtnAds.enabled = isActive;
        boxBtnDebug.enabled = isActive;
        // With the popup active, buttonClose follows isActive. Otherwise it does the opposite, so
        // it appears while help blocks the buttons (isActive false) and hides when they return.
        if(popUp.activeSelf)
        {
        	buttonClose.SetActive(isActive);
        }
        else
        {
        buttonClose.SetActive(!isActive);
        }
		
	}
}
