/*
 * Hides this bonus item when it overlaps an object named exactly CNV, CanhSen or CanhSenSpecial.
 * The match is on the object's name, not its tag, so a renamed object no longer removes it.
 */
using UnityEngine;

public class Con_ItemBonus_Manger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Equals("CNV"))
        {
            // disable ng luoi
            this.gameObject.SetActive(false);
        }else if(other.gameObject.name.Equals("CanhSen"))
        {
            // disable ca canh sen
            this.gameObject.SetActive(false);
        }
        else if (other.gameObject.name.Equals("CanhSenSpecial"))
        {
            // disable ca canh sen
            this.gameObject.SetActive(false);
        }
    }
}
