/*
 * Scrolls the shop list with a draggable thumb clamped to a vertical track, moving the content in
 * proportion and disabling entries whose world y is above 3. Start restores the thumb and content
 * positions that the last drag end stored in Const, unless the saved thumb position is zero.
 * EasyTouch handlers are attached on enable and detached on disable or destroy. They act only for
 * the finger that started on this object, and not while Common.isShowDialog is set.
 */
using UnityEngine;

public class CON_Scroll_Shop : MonoBehaviour {

	Vector3 deltaPosition;
	int fingerIndex;

	public Transform transContent;
	float phanTramDiChuyen;

	/// <summary>
	/// Thumb y is clamped between these two; -0.35 is the top end of the track.
	/// </summary>
	float MAX_SCROLL = -0.35f; 
	float MIN_SCROLL = -5.72f;

	void Start(){
		if (Const.thumbBtnPosition_Shop != Vector3.zero){
			this.transform.position = Const.thumbBtnPosition_Shop;
			transContent.position = Const.scrollPosition_Shop;

		}

		for (int i = 0; i<CON_Content_Shop.listPositionContent.Count; i++){
			if (CON_Content_Shop.listPositionContent[i].position.y > 3) {
				CON_Content_Shop.listPositionContent[i].gameObject.SetActive(false);
			}else{
				CON_Content_Shop.listPositionContent[i].gameObject.SetActive(true);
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
			// Offset from the thumb to the touch point, applied on every drag so the thumb moves
			// with the finger rather than snapping to it.
			deltaPosition = wp - transform.position;
			fingerIndex = gesture.fingerIndex;
		}
	}
	
	void On_Drag(Gesture gesture){
		if ((gesture.pickedObject == gameObject) && (fingerIndex == gesture.fingerIndex)&& !Common.isShowDialog){
			Vector3 wp = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position);
			Vector3 newPos = wp - deltaPosition;
			
			if (newPos.y > MAX_SCROLL){
				newPos = new Vector3(newPos.x, MAX_SCROLL, newPos.z);
			}
			if (newPos.y < MIN_SCROLL){
				newPos = new Vector3(newPos.x, MIN_SCROLL, newPos.z);
			}
			// The thumb is pinned at x 3.33, so only vertical movement counts.
			transform.position = new Vector3(3.33f, newPos.y, 0);

			// Gives 0 at the top and 100 at the bottom of the 5.37-unit track. The shop content
			// travels at most 28.23, so thumb y -3.035 gives 50 and content y 14.115.
			phanTramDiChuyen = (newPos.y + 0.35f)/(-5.37f)*100;

			float khoangDiChuyen = (phanTramDiChuyen/100)*28.23f;

			transContent.position = new Vector3(0, khoangDiChuyen, 0);

			for (int i = 0; i<CON_Content_Shop.listPositionContent.Count; i++){
				if (CON_Content_Shop.listPositionContent[i].position.y > 3) {
					CON_Content_Shop.listPositionContent[i].gameObject.SetActive(false);
				}else{
					CON_Content_Shop.listPositionContent[i].gameObject.SetActive(true);
				}
			}

		}
	}
	
	void On_DragEnd(Gesture gesture){
		if (gesture.pickedObject == gameObject && !Common.isShowDialog){
			Const.thumbBtnPosition_Shop = this.transform.position;
			Const.scrollPosition_Shop = transContent.position;
		}		
	}
	
	#endregion
}
