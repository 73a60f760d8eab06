/*
 * Fires a flare from the head toward the object named by GameControl.toFind, costing one round and
 * 20 score. Update moves the flare along a steering path, turns off the particles after 4 seconds
 * and the light after 5, then parks the flare at the head. AnimateGun raises the gun, drops the
 * hammer, plays the shot and lowers it again. The static firing flag blocks a new shot until the
 * animation ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlareControl : MonoBehaviour
{
	public Transform head;
	public Transform flaregun;
	public Transform hammer;
	
	private Vector3 initSpeed;
	private bool show = false;
	private Vector3 target;
	private Vector3 lineTarget;
	private float mult;
	private float start;
	
	private ParticleSystem ps;
	private Light lt;
	private AudioSource myAudio;
	
	public static bool gun = false;
	public static int rounds = 0;
	public static bool firing = false;
	
	private float initDistance;
	
	public static bool shoot = false;
	
	public static Rect flareRect;
	
	
	public void Start()
	{
		gun = false;
		rounds = 0;
		
		myAudio = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
		ps = GetComponent<ParticleSystem>();
		lt = GetComponent<Light>();
	}
	
	public void Update()
	{
		// Flare button sits in the bottom-right corner (mouse Y counts up), one button size square.
		flareRect = new Rect(Screen.width - GameGUI.buttonsize, 0, GameGUI.buttonsize, GameGUI.buttonsize);
		
		if (show)
		{
			// The flare travels ten times initSpeed per second.
			transform.position = transform.position + initSpeed * Time.deltaTime * 10;
			lineTarget = Vector3.Lerp(lineTarget, target, Time.deltaTime * 0.5f);
			
			// mult is the remaining distance as a fraction of the starting distance, capped at 1.
			// Halfway there it is 0.5, so half the old speed carries over and the rest comes from
			// 0.5% of the gap to lineTarget.
			mult = (target - transform.position).magnitude / initDistance; if (mult > 1) mult = 1;
			
			initSpeed = initSpeed * mult + (lineTarget - transform.position) * 0.005f;
			
			// Doubling keeps the flare from stalling near the target.
			if (initSpeed.magnitude < 0.05f)
				initSpeed *= 2;
			
			if (Time.time > start + 4)
			{
				ParticleSystem.EmissionModule em = ps.emission;
				em.enabled = false;
			}
			if (Time.time > start + 5)
			{
				lt.enabled = false;
				transform.position = head.position;
				show = false;
			}
		}
		
		// Only true on the frame the click starts inside the button.
		shoot = Input.GetMouseButtonDown(0) && flareRect.Contains(Input.mousePosition);
		
		if (Input.GetAxis("Flare") > 0.5 || shoot)
		if (gun == true && rounds > 0 && GameControl.toFind != "Game Over")
		{
			shoot = false;
			// Leaves Update while a shot is still animating.
			if (firing == true) return;
			
			StartCoroutine(AnimateGun());
			
			GUISettingss.score -= 20;
			// Score is floored at zero: 10 drops to -10, then is clamped to 0.
			if (GUISettingss.score < 0) GUISettingss.score = 0;
		}
	}
	
	public IEnumerator AnimateGun()
	{
		firing = true;
		show = true;
		rounds--;
		
		transform.position = head.position - head.forward * 0.06f;
		target = GameObject.Find(GameControl.toFind).transform.position;
		lineTarget = transform.position;
		initSpeed = head.forward * 0.06f;
		initDistance = (target - transform.position).magnitude;
		mult = 1;
		start = Time.time;
		
		ParticleSystem.EmissionModule em = ps.emission;
		em.enabled = true;
		lt.enabled = true;
		
		// localEulerAngles reports 0–360, so a downward tilt of 30 degrees reads 330. The gun
		// turns at 200 degrees per second about the head's right axis until its angle leaves that
		// range.
		while (flaregun.localEulerAngles.x < 360 && flaregun.localEulerAngles.x > 180)
		{
			flaregun.RotateAround(head.position, head.TransformDirection(Vector3.right), -200 * Time.deltaTime);
			yield return null;
		}
		
		Vector3 hammerAngles = hammer.localEulerAngles;
		hammerAngles.x = 0;
		hammer.localEulerAngles = hammerAngles;
		
		myAudio.volume = GUISettingss.volumeFX;
		myAudio.Play();
		
		yield return new WaitForSeconds(0.3f);
		
		// Turns the gun back until its angle is between 180 and 335.
		while (flaregun.localEulerAngles.x > 335 || flaregun.localEulerAngles.x < 180)
		{
			flaregun.RotateAround(head.position, head.TransformDirection(Vector3.right), 200 * Time.deltaTime);
			yield return null;
		}
		
		hammerAngles = hammer.localEulerAngles;
		hammerAngles.x = 50f;
		// The hammer is set back to 50 degrees.
		hammer.localEulerAngles = hammerAngles;
		
		firing = false;
	}
}
