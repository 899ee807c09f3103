/*
 * The scenes the scripts load by name, built the way the editor would have saved them: only the
 * objects, names, tags, colliders and public fields that the scripts look up or use. Art and sound
 * are left blank (sprites are ids, clips are names).
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Each scene is a method that creates its objects and fills the public fields of its scripts;
/// Register maps a scene name to that method.
/// </summary>
static class Scenes
{
	public static void Register()
	{
		// The keys must match, letter for letter, the names passed to Application.LoadLevel and to
		// Engine.Boot, such as "UI_Result" in CON_PlayScript.KetThuc or "UI_Load" in the album's
		// back button.
		Engine.scenes["UI_Load"] = Load;
		Engine.scenes["UI_Title"] = Title;
		Engine.scenes["UI_Play"] = Play;
		Engine.scenes["UI_Result"] = Result;
		Engine.scenes["UI_Shop"] = Shop;
		Engine.scenes["UI_Album"] = Album;
	}

	// ------------------------------------------------------------------ helpers

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// Passing false keeps local values, so the position set next is relative to the parent; on
		// a root object it is the world position.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// A sprite with no art of its own: the tk2dSprite only carries the spriteId that scripts set
	/// and that show prints.
	/// </summary>
	static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<tk2dSprite>();
		return go;
	}

	/// <summary>
	/// A sprite with a collider so that a touch can pick it. The polygon variant is used only for
	/// buttonAlbum and buttonShop.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y, bool polygon = false)
	{
		GameObject go = Sprite(name, parent, x, y);
		if (polygon) go.AddComponent<PolygonCollider2D>(); else go.AddComponent<BoxCollider2D>();
		return go;
	}

	/// <summary>
	/// Returns the TextMesh rather than its object because the script fields hold TextMesh
	/// references; callers reach the object through .gameObject, as with textPlus.
	/// </summary>
	static TextMesh Text(string name, GameObject parent = null, float x = 0, float y = 0, string text = "")
	{
		TextMesh mesh = Obj(name, parent, x, y).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Width and height are in world units; for example, 0.5 by 20 gives the looper a thin vertical
	/// wall.
	/// </summary>
	static T Collider<T>(GameObject go, float width, float height) where T : Collider2D, new()
	{
		T c = go.AddComponent<T>();
		c.size = new Vector2(width, height);
		return c;
	}

	static GameObject Camera()
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		// At z -10 the camera looks at the z = 0 plane, which is where Obj puts every other
		// object.
		cam.transform.localPosition = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		return cam;
	}

	/// <summary>A sound player with an AudioSource; each AudioClip field gets a clip of its own name.</summary>
	static T Sound<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject go = Obj(name);
		// The AudioSource is added before T, so it is already on the object when T is attached.
		go.AddComponent<AudioSource>();
		T player = go.AddComponent<T>();
		// Reflection fills each public instance AudioClip field with a clip named after that
		// field. A field called X therefore shows as audio X in show while it plays.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.FieldType == typeof(AudioClip)) f.SetValue(player, new AudioClip(f.Name));
		return player;
	}

	/// <summary>
	/// These are the four players that every scene after loading builds. CON_SoundTitle is left
	/// out; only Load builds it, yet the album calls CON_SoundTitle.instance.
	/// </summary>
	static void Sounds()
	{
		Sound<CON_Sound>("Sound");
		Sound<CON_SoundPlay>("SoundPlay");
		Sound<CON_SoundVehicle>("SoundVehicle");
		Sound<CON_SoundBatTinh>("SoundBatTinh");
	}

	static ImobileAdBanner Banner() { return Obj("AdBanner").AddComponent<ImobileAdBanner>(); }

	static CALNORENGameShareSocial Share()
	{
		CALNORENGameShareSocial share = Obj("ShareSocial").AddComponent<CALNORENGameShareSocial>();
		share.image = new Texture2D("share_image");
		return share;
	}

	/// <summary>
	/// The four stage cards of a carousel. Each is 7.5 wide, and the loopers at ±20.7 move a card
	/// that slides past them to the other end (CON_StageScript).
	/// </summary>
	static List<GameObject> Cards(GameObject content, bool result, out GameObject looper, out GameObject looper2)
	{
		var cards = new List<GameObject>();
		// The loop builds cards Stage1 to Stage4 in that order, which is the order of the returned
		// list.
		for (int s = 1; s <= 4; s++)
		{
			GameObject card = Obj("Stage" + s, content);
			// The Renderer gives the card a width of 7.5, while its collider is 7 wide.
			card.AddComponent<Renderer>().size = new Vector3(7.5f, 5f, 1f);
			Collider<BoxCollider2D>(card, 7f, 5f);
			card.AddComponent<CON_StageScript>();
			Sprite("Map", card, 0, 0.5f);
			Text("textDescription", card, -2.54f, -0.12f);
			Obj("TextRoad", card, -2.54f, 1.5f).AddComponent<tk2dTextMesh>();
			Text("textBest", card, 0.6f, -1.2f);
			// Only result cards get the score text and the New and BestScore marks.
			if (result)
			{
				Text("textScore", card, -2.54f, -1.2f);
				Sprite("New", card, -3.5f, -1.02f);
				Sprite("BestScore", card, 0.34f, -1.02f);
			}
			cards.Add(card);
		}
		// The loopers are roots, not children of content, so they stay in place while the cards
		// move past them. Result moves them out to ±30.
		looper = Obj("BGLooper", null, -20.7f, 0.8f);
		looper2 = Obj("BGLooper 2", null, 20.7f, 0.8f);
		Collider<BoxCollider2D>(looper, 0.5f, 20f);
		Collider<BoxCollider2D>(looper2, 0.5f, 20f);
		return cards;
	}

	// ------------------------------------------------------------------ scenes

	static void Load()
	{
		// CON_LoadScript is attached last. Its Start then loads the scene named in Common.nameUI.
		Camera();
		Obj("FixFps").AddComponent<FixFps>();
		Sound<CON_SoundTitle>("SoundTitle");
		Text("textLoading", null, 0, 0, "Loading...");
		Obj("Load").AddComponent<CON_LoadScript>();
	}

	static void Title()
	{
		Camera();
		Sounds();
		Banner();
		CALNORENGameShareSocial share = Share();

		GameObject bg = Sprite("UI_Title");
		CON_TitleScript t = bg.AddComponent<CON_TitleScript>();
		t.calnorenGameShareSocial = share;
		t.textEnergy = Text("textEnergy", bg, 1f, 6.5f);
		t.textSoLuongHoa = Text("textSoLuongHoa", bg, -1.95f, 6.5f);
		t.stageContent = Obj("stageContent", bg);
		// The title discards both loopers; only the result screen keeps them.
		t.listStage = Cards(t.stageContent, false, out _, out _);
		t.btnNext = Button("btnNext", bg, 3.15f, 0.8f);
		t.btnPrevious = Button("btnPrevious", bg, -3.15f, 0.8f);
		t.buttonPlay = Button("buttonPlay", bg, 0, -2.8f);
		t.buttonPlay.AddComponent<ButtonScale>();
		t.buttonHelp = Button("buttonHelp", bg, -1.2f, -6.21f);
		t.buttonSound = Button("buttonSound", bg, 2.4f, -6.21f);
		t.buttonShare = Button("buttonShare", bg, -2.4f, -6.21f);
		t.buttonMoreGame = Button("buttonMoreGame", bg, 1.2f, -6.21f);
		t.buttonAlbum = Button("buttonAlbum", bg, -1.8f, -5f, true);
		t.buttonShop = Button("buttonShop", bg, 1.8f, -5f, true);
		t.buttonDebug = Button("buttonDebug", bg, 0, -4.8f);
		t.bonusPicture = Sprite("bonusPicture", bg, -1.8f, -5.31f);
		t.helpScreen = Sprite("helpScreen", bg);
		t.buttonClose = Button("buttonClose", bg, 3f, 5.5f);
		t.popUp = Sprite("popUp", bg);
		t.textNotice = Text("textNotice", t.popUp, 0, 0.5f);
		t.buttonYes = Button("buttonYes", t.popUp, -1.2f, -1f);
		t.buttonNo = Button("buttonNo", t.popUp, 1.2f, -1f);
	}

	static void Play()
	{
		GameObject cam = Camera();
		// The camera starts at y 3, which is the 3-unit offset CON_PlayScript.Update keeps above
		// the walker, who starts at y 0.
		cam.transform.localPosition = new Vector3(0, 3f, -10);
		// The background rows below wrap round when the looper behind the camera reaches them.
		Collider<BoxCollider2D>(Obj("BGLooper 2", cam, 0, -14f), 20f, 0.5f);
		// This builds ten rows 2 units apart, covering y 0 to 18. numBGPanels is given the same
		// count of ten.
		for (int i = 0; i < 10; i++)
		{
			GameObject row = Obj("Duong", null, 0, 2f * i);
			row.AddComponent<Renderer>().size = new Vector3(10f, 2f, 1f);
			Collider<BoxCollider2D>(row, 10f, 2f);
			row.AddComponent<CON_RowScript>().numBGPanels = 10;
		}
		Sounds();
		ImobileAdBanner banner = Banner();
		CON_ThietLapLanScript thietLap = Obj("ThietLapLan").AddComponent<CON_ThietLapLanScript>();

		GameObject nguoi = Sprite("NguoiDi");
		// CON_LanScript.Awake finds the walker by this tag. Lanes are only made later, in
		// CON_PlayScript.Start, after the tag is set.
		nguoi.tag = "Play";
		Collider<BoxCollider2D>(nguoi, 0.8f, 0.8f);
		// Idle is the clip the walker starts on and the one DiXong and HetBatTinh return him to.
		nguoi.AddComponent<tk2dSpriteAnimator>().clipName = "Idle";
		CON_PlayScript play = nguoi.AddComponent<CON_PlayScript>();
		play.cameraMain = cam.transform;
		play.thietLapLan = thietLap;
		play.adBanner = banner;
		// A child of the camera, 10 by 16, so a tap anywhere on the visible road picks it as the
		// camera follows the walker.
		play.vungCham = Obj("VungCham", cam);
		Collider<BoxCollider2D>(play.vungCham, 10f, 16f);
		play.textEnergy = Text("textEnergy", cam, 1f, 6.5f);
		play.textCanhSen = Text("textCanhSen", cam, -1.95f, 6.5f);
		play.textQuangDuong = Text("textQuangDuong", cam, 0, 5.5f);
		play.textDemNguoc = Text("textDemNguoc", cam, 0, 0);

		// Built through a builder given to Engine.Prefab. TaoXe copies it with Instantiate
		// whenever the pool is empty.
		play.xePrefab = Engine.Prefab(() =>
		{
			GameObject xe = Sprite("Xe");
			xe.AddComponent<tk2dSpriteAnimator>();
			xe.AddComponent<Renderer>().size = new Vector3(1.6f, 1f, 1f);
			Collider<BoxCollider2D>(xe, 1.6f, 1f);
			// The start x is 9 and DICH_DEN is -11, so every vehicle travels 20 units. A Speed
			// with ThoiGian 4 gives vanTocXe (9 - -11) / 4 = 5.
			xe.AddComponent<CON_XeScript>().viTriXuatPhat = 9f;
			return xe;
		});
		play.lanPrefab = Engine.Prefab(() =>
		{
			GameObject lan = Obj("Lan");
			CON_LanScript csLan = lan.AddComponent<CON_LanScript>();
			// The flower and the CNV figure are built inside the lane builder and held as fields.
			// CON_LanScript.TaoVatThe clones them and renames each copy to "CanhSen" or "CNV".
			GameObject canhSen = Sprite("CanhSen");
			Collider<BoxCollider2D>(canhSen, 0.8f, 0.8f);
			canhSen.AddComponent<Con_ItemBonus_Manger>();
			csLan.canhSenPrefab = canhSen;
			csLan.cnvPrefab = Sprite("CNV");
			Collider<BoxCollider2D>(csLan.cnvPrefab, 1f, 1f);
			return lan;
		});
	}

	static void Result()
	{
		Camera();
		Sounds();
		Banner();
		CALNORENGameShareSocial share = Share();

		GameObject bg = Sprite("UI_Result");
		CON_ResultScript r = bg.AddComponent<CON_ResultScript>();
		r.calnorenGameShareSocial = share;
		// On the result screen the cards start 10 to the right, and the arrows sit at ±8 rather
		// than ±3.15.
		r.stageContent = Obj("stageContent", bg, 10f, 0);
		r.listStage = Cards(r.stageContent, true, out r.BGLooper, out r.BGLooper2);
		r.BGLooper.transform.localPosition = new Vector3(-30f, 0.8f, 0);
		r.BGLooper2.transform.localPosition = new Vector3(30f, 0.8f, 0);
		r.btnNext = Button("btnNext", bg, 8f, 0.8f);
		r.btnPrevious = Button("btnPrevious", bg, -8f, 0.8f);
		r.hoa = Sprite("hoa", bg, -8f, 6.5f);
		r.bar1 = Sprite("bar1", bg, -8f, 7f);
		r.bar2 = Sprite("bar2", bg, 0, -9f);
		r.buttonReplay = Button("buttonReplay", bg, 0, -9f);
		r.buttonReplay.AddComponent<ButtonScale>();
		r.buttonHelp = Button("buttonHelp", bg, -1.2f, -9f);
		r.buttonSound = Button("buttonSound", bg, 2.4f, -9f);
		r.buttonShare = Button("buttonShare", bg, -2.4f, -9f);
		r.buttonMoreGame = Button("buttonMoreGame", bg, 1.2f, -9f);
		r.buttonAlbum = Button("buttonAlbum", bg, -1.8f, -9f, true);
		r.buttonShop = Button("buttonShop", bg, 1.8f, -9f, true);
		r.buttonAds = Button("buttonAds", bg, -8f, 4.5f);
		r.buttonDebug = Button("buttonDebug", bg, 0, -9f);
		r.bonusPicture = Sprite("bonusPicture", bg, -1.8f, -9f);
		r.helpScreen = Sprite("helpScreen", bg);
		r.buttonClose = Button("buttonClose", bg, 3f, 5.5f);
		r.popUp = Sprite("popUp", bg);
		r.textLevel = Text("textLevel", r.popUp, 0, 0.5f);
		r.buttonOK = Button("buttonOK", r.popUp, 0, -1f);
		// The level popup starts hidden.
		r.popUp.SetActive(false);

		// The ads script shares buttonAds with the result script and holds a reference back to it.
		CON_UnityAdsScript ads = Obj("UnityAds").AddComponent<CON_UnityAdsScript>();
		ads.resultScript = r;
		ads.buttonAds = r.buttonAds;
		ads.chance = Sprite("chance", null, -8f, 5f);
		ads.canhHoa_05 = Sprite("canhHoa_05", null, -8f, 4.5f);
		ads.canhHoa_05.AddComponent<tk2dSpriteAnimator>();
		ads.canhHoa_10 = Sprite("canhHoa_10", null, -8f, 4.5f);
		ads.canhHoa_10.AddComponent<tk2dSpriteAnimator>();
		ads.noAds = Sprite("noAds", null, 0, 0);
		Text("textNoAds", ads.noAds, 0, 0, "広告を準備中です");
		ads.textEnergy = Text("textEnergy", null, 8f, 6.5f);
		ads.textSoLuongHoa = Text("textSoLuongHoa", null, -8f, 6.5f);
		ads.textPlus = Text("textPlus", null, -8f, 3.5f);
		ads.textPlus.gameObject.AddComponent<DOTweenAnimation>();
		// The "ads not ready" panel is built with its text but starts hidden.
		ads.noAds.SetActive(false);
	}

	static void Shop()
	{
		Camera();
		Sounds();
		GameObject content = Obj("ShopContent");
		CON_Content_Shop s = content.AddComponent<CON_Content_Shop>();
		// The detail panel is a root at y 5, and its texts and buttons are its children.
		GameObject detail = Obj("Detail", null, 0, 5f);
		s.textName = Text("textName", detail, -3f, 1.2f);
		s.textDescription = Text("textDescription", detail, -3f, 0.6f);
		s.textHint = Text("textHint", detail, -3f, 0.3f);
		s.textFunction = Text("textFunction", detail, -3f, 0f);
		s.textPrice = Text("textPrice", detail, -3f, -0.6f);
		s.flower = Sprite("flower", detail, -1.5f, -0.6f);
		s.textMoney = Text("textMoney", detail, -1f, -0.6f);
		s.textSoLuongHoaHienCo = Text("textSoLuongHoaHienCo", null, -1.95f, 7f);
		s.buttonBuy = Button("buttonBuy", detail, 1.69f, 3.45f);
		s.buttonBuy.AddComponent<ButtonScale>();
		s.buttonUse = Button("buttonUse", detail, 2.8f, 3.45f);
		s.buttonBack = Button("buttonBack", null, -3f, 7.5f);
		s.BG3 = Sprite("BG3");
		// blackBG holds the buy dialog: text plus Yes, No and OK buttons. popUpUse below holds the
		// matching use dialog.
		s.blackBG = Sprite("blackBG");
		s.textBuy = Text("textBuy", s.blackBG, 0, 0.57f);
		s.textPlus = Text("textPlus", s.blackBG, 0, -0.2f);
		s.buttonYes = Button("buttonYes", s.blackBG, -1.2f, -1f);
		s.buttonNo = Button("buttonNo", s.blackBG, 1.2f, -1f);
		s.buttonOK = Button("buttonOK", s.blackBG, 0, -1f);
		s.popUpUse = Sprite("popUpUse");
		s.textUse = Text("textUse", s.popUpUse, 0, 0.57f);
		s.buttonUseYes = Button("buttonUseYes", s.popUpUse, -1.2f, -1f);
		s.buttonUseNo = Button("buttonUseNo", s.popUpUse, 1.2f, -1f);
		s.buttonUseOk = Button("buttonUseOk", s.popUpUse, 0, -1f);
		// Template for one shop list row. Its children, ID, ItemName, Row, Check and
		// textSoLuongCanThiet, are named for lookup by name.
		s.itemContent = Engine.Prefab(() =>
		{
			GameObject row = Obj("itemContent");
			Text("ID", row, 0.3f, -0.3f);
			Text("ItemName", row, 1f, -0.3f);
			Collider<BoxCollider2D>(Sprite("Row", row, 3f, -0.5f), 6f, 1.1f);
			Sprite("Check", row, 5.6f, -0.51f);
			Text("textSoLuongCanThiet", row, 4.5f, -0.3f);
			return row;
		});
		// The scroll thumb is a touchable button, and its script is given the content transform
		// that holds the rows.
		Button("ScrollThumb", null, 3.33f, -0.35f).AddComponent<CON_Scroll_Shop>().transContent = content.transform;
	}

	static void Album()
	{
		Camera();
		Sounds();
		GameObject content = Obj("AlbumContent");
		CON_Content_Album a = content.AddComponent<CON_Content_Album>();
		GameObject detail = Obj("Detail", null, 0, 5f);
		a.textName = Text("textName", detail, -3f, 1.2f);
		a.textDescription = Text("textDescription", detail, -3f, 0.6f);
		a.textSoLuongHoaHienCo = Text("textSoLuongHoaHienCo", null, -1.95f, 7f);
		a.buttonBack = Button("buttonBack", null, -3f, 7.5f);
		a.BG3 = Sprite("BG3");
		a.popUpBonus = Sprite("popUpBonus");
		a.textBonus = Text("textBonus", a.popUpBonus, 0, 0.5f);
		a.buttonOK = Button("buttonOK", a.popUpBonus, 0, -1f);
		// CON_Content_Album.Awake clones this row fifty times, from y -0.22 down in steps of 1.13.
		// It finds ID, ItemName, Row and New by these exact names. The collider is on Row, the
		// object On_TouchStart compares with the picked object.
		a.itemContent = Engine.Prefab(() =>
		{
			GameObject row = Obj("itemContent");
			Text("ID", row, 0.3f, -0.3f);
			Text("ItemName", row, 1f, -0.3f);
			Collider<BoxCollider2D>(Sprite("Row", row, 3f, -0.5f), 6f, 1.1f);
			Sprite("New", row, 5.6f, -0.51f);
			return row;
		});
		// CON_Scroll_Album gets the album content transform, whose cloned rows are also listed in
		// listPositionContent.
		Button("ScrollThumb", null, 3.33f, -0.35f).AddComponent<CON_Scroll_Album>().transContent = content.transform;
	}
}
