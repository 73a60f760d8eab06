/*
 * Works out a per-platform log folder when the component starts and creates it, reads the stored
 * run count, then starts the LogEvent and reportDevice coroutines. logspath and separator are
 * static, so other code can build log file paths from them once Start has run. The separator stays
 * a forward slash except on the Windows player, where it becomes a backslash. On a platform none
 * of the branches match, logspath keeps its previous value, which is null before any assignment.
 */
using UnityEngine;
using System.IO;
using System;

[System.Serializable]
public partial class Analytiks : MonoBehaviour
{
	public static string gameName = "Spotter";
	public static int session = 1;
	public static int totalsessions;
	
	public static int runs;
	
	public static string logDate;
	public static string timeZone;
	public static bool uploadOk;
	
	public static string logspath;
	public static string separator;
	
	public void Start()
	{
		// Default separator, replaced only by the Windows branch.
		separator = "/";
		
		#region create log directory
		
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			// The macOS editor, macOS player and Linux player branches build the same folder under
			// the user's home directory.
			logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
			if (!Directory.Exists(logspath))
				Directory.CreateDirectory(logspath);
		}
		
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{	
			logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
			if (!Directory.Exists(logspath))
				Directory.CreateDirectory(logspath);
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			// On iOS the logs go under Library/Caches in the app's home folder.
			logspath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),"Library/Caches") + "/" + gameName + "/Logs";
			if (!Directory.Exists(logspath))
				Directory.CreateDirectory(logspath);
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			logspath = Application.persistentDataPath + "/Logs";
			if (!Directory.Exists(logspath))
				Directory.CreateDirectory(logspath);
		}
		#region PC
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			string dataPath = Application.dataPath;
			// dataPath uses forward slashes, so they are turned into backslashes to match the
			// Windows separator.
			dataPath = dataPath.Replace("/", "\\");
			logspath = dataPath + "\\Logs";
			separator = "\\";
			// No Exists check is needed here, since CreateDirectory does nothing if the folder
			// already exists.
			Directory.CreateDirectory(logspath);
		}
		#endregion
		#region Linux
		if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
			if (!Directory.Exists(logspath))
				Directory.CreateDirectory(logspath);
		}
		#endregion
		
		#endregion
		
		// Runs defaults to 0 when the key has never been saved.
		runs = PlayerPrefs.GetInt("Runs", 0);
		
		StartCoroutine(LogEvent("Start Game"));
		
		StartCoroutine(reportDevice());
	}
}
