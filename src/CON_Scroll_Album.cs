/*
 * Drags a thumb along a clamped vertical track and moves the album content in proportion, showing
 * only entries whose world y is 3 or below. Positions are stored in Const when a drag ends and
 * restored in Start, so the list reopens where it was left. Drag handlers are attached in OnEnable
 * and detached on disable or destroy. They ignore input while Common.isShowDialog is set, or when
 * the gesture is on another object or finger.
 */
using UnityEngine;

public class CON_Scroll_Album : MonoBehaviour {

	Vector3 deltaPosition;
	int fingerIndex;

	public Transform transContent;
	float phanTramDiChuyen;

	/// <summary>
	/// World-y limits for the thumb: MAX_SCROLL is the top of the track and MIN_SCROLL the bottom.
	/// </summary>
	float MAX_SCROLL = -0.35f; 
	float MIN_SCROLL = -5.72f;


	void Start(){
		// A zero saved thumb position counts as no saved state, so the scene's own layout is kept.
		if (Const.thumbBtnPosition_Album != Vector3.zero){
			this.transform.position = Const.thumbBtnPosition_Album;
			transContent.position = Const.scrollPosition_Album;

		}

		for (int i = 0; i<CON_Content_Album.listPositionContent.Count; i++){
			if (CON_Content_Album.listPositionContent[i].position.y > 3) {
				CON_Content_Album.listPositionContent[i].gameObject.SetActive(false);
			}else{
				CON_Content_Album.listPositionContent[i].gameObject.SetActive(true);
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region process event
	
	void OnEnable(){
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
	}
	
	void OnDisable(){
		UnsubscribeEvent();
	}
	
	void OnDestroy(){
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent(){
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
	}
	
	void On_DragStart(Gesture gesture){
		if (gesture.pickedObject == gameObject && !Common.isShowDialog){
			Vector3 wp = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position);
			// Stores the touch-to-thumb offset so the thumb keeps its grip point instead of
			// jumping under the finger.
			deltaPosition = wp - transform.position;
			fingerIndex = gesture.fingerIndex;
		}
	}
	
	void On_Drag(Gesture gesture){
		if ((gesture.pickedObject == gameObject) && (fingerIndex == gesture.fingerIndex) && !Common.isShowDialog){
			Vector3 wp = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position);
			Vector3 newPos = wp - deltaPosition;
			
			if (newPos.y > MAX_SCROLL){
				newPos = new Vector3(newPos.x, MAX_SCROLL, newPos.z);
			}
			if (newPos.y < MIN_SCROLL){
				newPos = new Vector3(newPos.x, MIN_SCROLL, newPos.z);
			}
			transform.position = new Vector3(3.33f, newPos.y, 0);

			// Maps thumb y to 0–100 over the 5.37-unit track, then to a content y from 0 to 50.82.
			// For example, y -3.035 gives 50 and content y 25.41.
			phanTramDiChuyen = (newPos.y + 0.35f)/(-5.37f)*100;
			float khoangDiChuyen = (phanTramDiChuyen/100)*50.82f;

			transContent.position = new Vector3(0, khoangDiChuyen, 0);

			for (int i = 0; i<CON_Content_Album.listPositionContent.Count; i++){
				if (CON_Content_Album.listPositionContent[i].position.y > 3) {
					CON_Content_Album.listPositionContent[i].gameObject.SetActive(false);
				}else{
					CON_Content_Album.listPositionContent[i].gameObject.SetActive(true);
				}
			}

		}
	}
	
	void On_DragEnd(Gesture gesture){
		if (gesture.pickedObject == gameObject && !Common.isShowDialog){
			Const.thumbBtnPosition_Album = this.transform.position;
			Const.scrollPosition_Album = transContent.position;
		}		
	}
	
	#endregion
}
