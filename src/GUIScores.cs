using UnityEngine;

// The Scores screen; its screen is not in this code.
[System.Serializable]
public class GUIScores : MonoBehaviour
{
	public static bool posted = false;
}
