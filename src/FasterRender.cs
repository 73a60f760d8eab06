/*
 * At start, the faster-render setting removes shadows from four lights, hides the dust object and
 * turns off vlr. vlr is also turned off on mobile, whatever that setting is.
 */
using UnityEngine;

[System.Serializable]
public class FasterRender : MonoBehaviour
{
	public Light lamp1;
	public Light lamp2;
	
	public Light flight1;
	public Light flight2;
	
	public GameObject dust;
	
	public VolumetricLightRenderer vlr;
	
	
	public void Start()
	{
		if (GUISettingss.fasterRender)
		{
			lamp1.shadows = LightShadows.None;
			lamp2.shadows = LightShadows.None;
			flight1.shadows = LightShadows.None;
			flight2.shadows = LightShadows.None;
			
			dust.SetActive(false);
			
			vlr.enabled = false;
		}
		
		if (PlayIntroSound.mobile == true)
			vlr.enabled = false;
	}
	
	public void Update()
	{
	}
}
