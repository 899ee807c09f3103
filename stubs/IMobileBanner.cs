/*
 * Stand-in for the i-mobile banner ad plug-in: it prints each call and hands out view ids from 1;
 * no banner is fetched or shown.
 */
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Banner, BigBanner, Medium }
	public enum AdAlignPosition { Left, Center, Right }
	public enum AdValignPosition { Top, Middle, Bottom }

	static int lastViewId;

	public static void registerInline(string publisherId, string mediaId, string spotId)
	{
		Engine.Print("banner: register " + publisherId + " " + mediaId + " " + spotId);
	}

	public static void addObserver(string gameObjectName) { Engine.Print("banner: observer " + gameObjectName); }
	public static void start(string spotId) { Engine.Print("banner: start " + spotId); }

	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool sizeAdjust)
	{
		lastViewId++;
		Engine.Print("banner: show " + spotId + " " + type + " " + align + " " + valign + " as view " + lastViewId);
		return lastViewId;
	}

	public static void setVisibility(int viewId, bool visible)
	{
		Engine.Print("banner: view " + viewId + (visible ? " shown" : " hidden"));
	}
}
