/*
 * On its first frame the intro sound sets mobile for Android and iPhone players, starts loading
 * the default language, plays its sibling AudioSource at the saved background volume and restores
 * the saved key code. It then waits for the published major version and keeps it only when the
 * download reports no error.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayIntroSound : MonoBehaviour
{
	public static bool mobile = false;
	public static string mayorversion = "1";
	public static string publmayorversion = "1";
	public static string thecode = string.Empty;
	
	// Where the published major version is read from.
	public string versionAddress = "http://www.downloads.example/Spotter/downloads/version.txt";
	
	IEnumerator Start()
	{
		mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		StartCoroutine(LanguageManager.LoadLanguage(GUISettingss.defaultLanguage));
		
		// This needs an AudioSource on the same object; without one the cast gives null and Play
		// throws.
		AudioSource myAudio = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		myAudio.volume = GUISettingss.volumeBG;
		myAudio.Play();
		
		thecode = PlayerPrefs.GetString("KeyCode", string.Empty);
		
		// Stays this build's version when the published one can't be read.
		publmayorversion = mayorversion;
		WWW version = new WWW(versionAddress);
		yield return version;
		if (string.IsNullOrEmpty(version.error))
			publmayorversion = version.text.Trim();
	}
}
