/*
 * Shares text, together with the image assigned in the inspector, through the Android share
 * plugin.
 */
using UnityEngine;
using Prime31;

public class CALNORENGameShareSocial : MonoBehaviour
{

    public Texture2D image;

    public void ShareAllApp(string text)
    {
		CALNORENGameShareSocialAndroid.ShareAllAppTextWithImage(text, image);
    }
}
