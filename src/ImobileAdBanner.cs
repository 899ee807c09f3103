/*
 * Shows the i-mobile banner at the bottom centre. The first instance registers and creates it and
 * stores its view id in Const.adViewId, while later instances only make that same banner visible
 * again. Hide and Show toggle it by that id.
 */
using UnityEngine;

public class ImobileAdBanner : MonoBehaviour
{
	private const string IMOBILE_BANNER_PID = "YOUR_PUBLISHER_ID";
	private string IMOBILE_BANNER_MID = string.Empty;
	private string IMOBILE_BANNER_SID = string.Empty;
	void Start ()
	{
		// iPhone gets the iOS ids, and every other platform, the editor included, gets the Android
		// ids.
		IMOBILE_BANNER_MID = Application.platform == RuntimePlatform.IPhonePlayer ? "YOUR_MEDIA_ID_IOS" : "YOUR_MEDIA_ID_ANDROID";
		IMOBILE_BANNER_SID = Application.platform == RuntimePlatform.IPhonePlayer ? "YOUR_SPOT_ID_IOS" : "YOUR_SPOT_ID_ANDROID";
		
		if (Const.adViewId == 0) 
		{
			IMobileSdkAdsUnityPlugin.registerInline(IMOBILE_BANNER_PID, IMOBILE_BANNER_MID, IMOBILE_BANNER_SID);
			IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
			IMobileSdkAdsUnityPlugin.start(IMOBILE_BANNER_SID);
			Const.adViewId = IMobileSdkAdsUnityPlugin.show(IMOBILE_BANNER_SID, IMobileSdkAdsUnityPlugin.AdType.Banner, IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom, true);
		} else {
			Show ();
		}
	}
	
	public void Hide ()
	{
		IMobileSdkAdsUnityPlugin.setVisibility(Const.adViewId, false);
	}
	
	public void Show ()
	{
		IMobileSdkAdsUnityPlugin.setVisibility(Const.adViewId, true);
	}

    /// <summary>
    /// Observer callbacks for the object named in addObserver; all of them are empty, so ad events
    /// change nothing.
    /// </summary>
    private void imobileSdkAdsSpotDidReady(string value)
    {

    }

    private void imobileSdkAdsSpotDidShow(string value)
    {

    }

    private void imobileSdkAdsSpotDidClick(string value)
    {
    }

    private void imobileSdkAdsSpotDidClose(string value)
    {

    }

    private void imobileSdkAdsSpotDidFail(string spotIdAndFailReason)
    {

    }

    void OnDestroy()
    {
    }
}
