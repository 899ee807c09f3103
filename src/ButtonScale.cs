/*
 * Scales X on awake by height ÷ 1.77 ÷ width, so 1080×1920 gives about 1.004 and 1080×2340 about
 * 1.22; Y and Z stay at 1.
 */
using UnityEngine;

public class ButtonScale : MonoBehaviour
{


    private tk2dSprite sprite;
    tk2dCamera tk2d;
    private void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
        tk2d = Camera.main.GetComponent<tk2dCamera>();

        transform.localScale = new Vector3(Screen.height/1.77f / Screen.width, 1, 1);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
