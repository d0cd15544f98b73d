// Stand-in for the Google Play expansion-file downloader and the build's cloud-splitting flag: the build is not split,
// the main expansion file is looked for in the app's files folder and there is nothing to download.
using System;
using System.IO;
using UnityEngine;

public static class GPCloudSaves
{
	public static bool is_cloud_splitting;
}

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

	public static string GetExpansionFilePath() { return Application.persistentDataPath; }

	public static string GetMainOBBPath(string expPath)
	{
		string[] f = Directory.GetFiles(expPath, "main.*.obb");
		return f.Length > 0 ? f[0] : null;
	}

	public static void FetchOBB() { Console.WriteLine("GooglePlayDownloader: nothing to download"); }
}
