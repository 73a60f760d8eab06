using UnityEngine;

// The About screen; its screen is not in this code. It answers unpaid until a purchase is recorded.
[System.Serializable]
public class GUIAbout : MonoBehaviour
{
	public static bool unibill = false;
	public static bool unlocked = false;
	public static int koins = 0;
	public static bool coincharged = false;
	// The licence server's check and charge pages.
	public static string thepaddress = "http://www.downloads.example/Spotter/check.php";
	public static string theppaddress = "http://www.downloads.example/Spotter/charge.php";
}
