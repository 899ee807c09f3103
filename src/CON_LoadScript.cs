/*
 * Runs the loading screen: on its first frame it loads the scene named in Common.nameUI, which
 * the screen that sent the player here has set (the title at launch, UI_Play to start a stage).
 */
using UnityEngine;

public class CON_LoadScript : MonoBehaviour {

	void Start () {
		Application.LoadLevel (Common.nameUI);
	}
}
