/*
 * Applies placement number mod to every FixedPlacement on this object and its children.
 */
using UnityEngine;

[System.Serializable]
public class FixedAll : MonoBehaviour
{
	public int mod;
	
	private Component[] fps;
	
	public void LoadPosition()
	{
		fps = GetComponentsInChildren(typeof(FixedPlacement));
		foreach (FixedPlacement fp in fps)
		{
			fp.loadPosition(mod);
		}
	}
}
