// Stand-in for the video ad service: no ad is shown, and every video is reported watched to the end.
using System;
using UnityEngine;

public static class VideoAds
{
	public static void Play(Action onWatched)
	{
		Debug.Log("Video ad played");
		onWatched();
	}
}
