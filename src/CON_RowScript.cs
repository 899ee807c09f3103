/*
 * Moves a background panel vertically by numBGPanels of its own heights whenever it enters one of
 * two named looper triggers.
 */
using UnityEngine;

public class CON_RowScript: MonoBehaviour {

	public int numBGPanels = 30;
	

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.name == "BGLooper")
		{
			float heightOfBGObject = GetComponent<Renderer>().bounds.size.y;
			Vector3 pos = transform.position;
			// With 30 panels each 2 units tall, the panel drops by 60 units.
			pos.y -= heightOfBGObject * numBGPanels;
			transform.position = pos;
		}

		if(collider.name == "BGLooper 2")
		{
			float heightOfBGObject = GetComponent<Renderer>().bounds.size.y;
			Vector3 pos = transform.position;
			pos.y += heightOfBGObject * numBGPanels;
			transform.position = pos;
		}
	}
}
