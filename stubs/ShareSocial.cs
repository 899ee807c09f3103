/*
 * Stand-in for the Prime31 Android share plug-in: it prints the text and image it was asked to
 * share instead of opening the system share sheet.
 */
using UnityEngine;

namespace Prime31
{
	public static class CALNORENGameShareSocialAndroid
	{
		public static void ShareAllAppTextWithImage(string text, Texture2D image)
		{
			Engine.Print("share: " + text + (image == null ? "" : " [image " + image.name + "]"));
		}
	}
}
