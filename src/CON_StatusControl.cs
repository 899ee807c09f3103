/*
 * Holds a public isAction flag that Awake sets to false.
 */
using UnityEngine;

public class CON_StatusControl : MonoBehaviour {

	public bool isAction;
	
	// Use this for initialization
	void Awake () {
		isAction = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
