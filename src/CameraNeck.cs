/*
 * Turns the object about the world Y axis and slides it up and down, reading keyboard and mouse
 * axes on desktop and the MobileControls statics on mobile. Height is clamped to 0.7–2.5 on
 * desktop and 0.5–2.5 on mobile. With no vertical input it drifts back toward 1.5 and stops inside
 * the 1.49–1.51 band. Desktop rotation also resets GhostControl.idletime.
 */
using UnityEngine;

[System.Serializable]
public class CameraNeck : MonoBehaviour
{
	
	/// <summary>
	/// Shift speed factor, set only by the keyboard branch and kept between frames, so the vertical
	/// slide uses its last value.
	/// </summary>
	private float mult;
	
	public void Start()
	{
		// Random starting heading.
		transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);
	}
	
	public void Update()
	{
		if (PlayIntroSound.mobile == false)
		{
			if (Input.GetAxis("Mouse Rotation") > 0.5)
			{
				if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0)
				{	
					// At full mouse deflection this turns 120 degrees per second.
					transform.Rotate(Vector3.up * Time.deltaTime * 120 * Input.GetAxis("Mouse X"), Space.World);
					GhostControl.idletime = 0;
				}
			}
			else
			{
				if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
					mult = 2;
				else
					mult = 1;
				if (Mathf.Abs(Input.GetAxis("Horizontal Rotation")) > 0.5) 
				{
					// 30 degrees per second, or 60 with shift held.
					transform.Rotate(Vector3.up * Time.deltaTime * 30 * mult * Input.GetAxis("Horizontal Rotation"), Space.World);
					GhostControl.idletime = 0;
				}
			}
			
			if (Mathf.Abs(Input.GetAxis("Vertical Slide")) > 0.5)
			{
				float y = transform.position.y + Time.deltaTime * mult * Input.GetAxis("Vertical Slide");
				Vector3 pos = transform.position;
				pos.y = y;
				transform.position = pos;
				
				if (transform.position.y > 2.5)
				{
					Vector3 clamped = transform.position;
					clamped.y = 2.5f;
					transform.position = clamped;
				}
				
				if (transform.position.y < 0.7f)
				{
					Vector3 clamped = transform.position;
					clamped.y = 0.7f;
					transform.position = clamped;
				}
			}
			else
			{
				if (transform.position.y > 1.51f || transform.position.y < 1.49f)
				{
					// Eases toward 1.5: at 60 fps t is about 0.0167, so a height of 2.5 moves to
					// about 2.483 in one frame.
					float y = Mathf.Lerp(transform.position.y, 1.5f, Time.deltaTime * 1);
					Vector3 pos = transform.position; pos.y = y; transform.position = pos;
				}
			}
		}
		else // mobile
		{
			// detect the use arrows
			if (MobileControls.moveX != 0 || MobileControls.moveY != 0)
			{
				float y = transform.position.y + Time.deltaTime * MobileControls.moveY;
				Vector3 pos = transform.position; pos.y = y; transform.position = pos;
				
				if (transform.position.y > 2.5)
				{
					Vector3 clamped = transform.position;
					clamped.y = 2.5f;
					transform.position = clamped;
				}
				if (transform.position.y < 0.5f)
				{
					Vector3 clamped = transform.position;
					clamped.y = 0.5f;
					transform.position = clamped;
				}
			}
			else
			{
				if (transform.position.y > 1.51f || transform.position.y < 1.49f)
				{
					float y = Mathf.Lerp(transform.position.y, 1.5f, Time.deltaTime * 1);
					Vector3 pos = transform.position; pos.y = y; transform.position = pos;
				}
			}
			
			// detect the touch
			if (MobileControls.touchDeltaX != 0)
			{
				// This local shadows the field; touch turning is five times stronger on Android.
				float mult = 0.2f;
				if (Application.platform == RuntimePlatform.Android)
					mult = 1f;
				
				transform.Rotate(Vector3.up * Time.deltaTime * MobileControls.touchDeltaX * mult, Space.World);
			}
		}
	}
}
