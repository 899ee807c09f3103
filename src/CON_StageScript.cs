/*
 * Shifts a background panel sideways by numBGPanels of its own widths when it enters one of two
 * named looper triggers, so the panels repeat horizontally.
 */
using UnityEngine;

public class CON_StageScript : MonoBehaviour {

	public int numBGPanels = 4;
	



	void OnTriggerEnter2D(Collider2D collider)
	{	
		if(collider.name == "BGLooper")
		{
			float widthOfBGObject = GetComponent<Renderer>().bounds.size.x;
			Vector3 pos = transform.position;
			// With 4 panels each 5 units wide, the panel jumps 20 units right.
			pos.x += widthOfBGObject * numBGPanels;
			transform.position = pos;
		}

		if(collider.name == "BGLooper 2")
		{
			float widthOfBGObject = GetComponent<Renderer>().bounds.size.x;
			Vector3 pos = transform.position;
			pos.x -= widthOfBGObject * numBGPanels;
			transform.position = pos;
		}
	}
}
