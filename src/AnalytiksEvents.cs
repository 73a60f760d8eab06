/*
 * Logs each event as one tab-separated line (time of day, UTC offset, session, run count, name)
 * appended to a text file per day, named by the date. reportDevice first counts the run in the
 * saved Runs setting, then logs the device as one event.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public partial class Analytiks
{
	IEnumerator LogEvent(string eventName)
	{
		logDate = DateTime.Now.ToString("yyyy-MM-dd");
		timeZone = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).ToString();
		File.AppendAllText(logspath + separator + logDate + ".txt", DateTime.Now.ToString("HH:mm:ss") + "\t" + timeZone + "\t" + session + "\t" + runs + "\t" + eventName + Environment.NewLine);
		yield break;
	}
	
	IEnumerator reportDevice()
	{
		// The count is saved before logging, so the device line carries this run's number.
		runs++;
		PlayerPrefs.SetInt("Runs", runs);
		PlayerPrefs.Save();
		yield return StartCoroutine(LogEvent("Device: " + SystemInfo.operatingSystem + ", " + SystemInfo.deviceModel + ", " + SystemInfo.processorType + ", " + SystemInfo.systemMemorySize + " MB, " + Screen.width + "x" + Screen.height));
	}
}
