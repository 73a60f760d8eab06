/*
 * Flickers a light by sampling Perlin noise along time at a fixed perlinX, mapping it into
 * minIntensity–maxIntensity. The parent's material is tinted grey in proportion to intensity
 * divided by maxIntensity.
 */
using UnityEngine;

[System.Serializable]
public class CandleLight : MonoBehaviour
{
	private Light myLight;
	
	public float minIntensity;
	public float maxIntensity;
	public float perlinX;
	
	private Material lampMat;
	
	public void Start()
	{
		myLight = gameObject.GetComponent<Light>();
	}
	
	public void Update()
	{
		if (myLight == null) return;
		if (!myLight.enabled) return;
		
		// The parent material is fetched on first use and cached.
		if (lampMat == null)
			lampMat = transform.parent.GetComponent<Renderer>().material;
		
		float noise = Mathf.PerlinNoise(perlinX, Time.time);
		
		if (noise > 1) noise = 1; if (noise < 0) noise = 0;
		
		myLight.intensity = minIntensity + (maxIntensity - minIntensity) * noise;
		
		float clr = myLight.intensity / maxIntensity;
		lampMat.SetColor("_Color", new Color(clr, clr, clr));
	}
}
