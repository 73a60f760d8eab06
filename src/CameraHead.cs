/*
 * Tilts the camera up and down and slides it sideways in its parent's space from player input. On
 * desktop, pitch comes from the mouse while the Mouse Rotation axis is held and otherwise from the
 * Vertical Rotation axis, and Horizontal Slide moves it sideways. On mobile, MobileControls
 * supplies the slide and the touch pitch. The sideways offset stays within ±1 and eases back to 0
 * when there is no slide input.
 */
using UnityEngine;

[System.Serializable]
public class CameraHead : MonoBehaviour
{
	  private float xrot;

	  private float mult;

	  public virtual void Update()
	  {
	    if (!PlayIntroSound.mobile)
	    {
	      if (Input.GetAxis("Mouse Rotation") > 0.5f)
	      {
	        xrot = transform.eulerAngles.x;
	        // eulerAngles.x runs from 0 to 360. Folding it to -180..180 makes looking up negative,
	        // so 350 becomes -10, and the checks below keep pitch between about -60 and 40
	        // degrees, with up to one frame of overshoot.
	        if (xrot > 180.0f) xrot -= 360;
	        if (xrot > -60.0f && Input.GetAxis("Mouse Y") > 0 || xrot < 40.0f && Input.GetAxis("Mouse Y") < 0) transform.Rotate(Vector3.left * Time.deltaTime * 120.0f * Input.GetAxis("Mouse Y"), Space.Self);
	      }
	      else
	      {
	        // Holding either Shift doubles keyboard pitch speed from 30 to 60 degrees per second
	        // and also doubles the slide speed.
	        if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift)) mult = 2.0f; else mult = 1.0f;
	        if (Mathf.Abs(Input.GetAxis("Vertical Rotation")) > 0.5f)
	        {
	          xrot = transform.eulerAngles.x;
	          if (xrot > 180.0f) xrot -= 360;
	          if (xrot > -60.0f && Input.GetAxis("Vertical Rotation") > 0.5f || xrot < 40.0f && Input.GetAxis("Vertical Rotation") < -0.5f) transform.Rotate(Vector3.left * Time.deltaTime * 30.0f * mult * Input.GetAxis("Vertical Rotation"), Space.Self);
	        }
	      }
	      if (Mathf.Abs(Input.GetAxis("Horizontal Slide")) > 0.5f)
	      {
	        float x = transform.localPosition.x + Time.deltaTime * mult * Input.GetAxis("Horizontal Slide");
	        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
	        if (transform.localPosition.x > 1.0f)
	        {
	          transform.localPosition = new Vector3(1.0f, transform.localPosition.y, transform.localPosition.z);
	        }
	        if (transform.localPosition.x < -1.0f)
	        {
	          transform.localPosition = new Vector3(-1.0f, transform.localPosition.y, transform.localPosition.z);
	        }
	      }
	      else if (transform.localPosition.x > 0.01f || transform.localPosition.x < -0.01f)
	      {
	        // Moving a deltaTime fraction of the remaining offset each frame gives an ease-out; at
	        // 60 fps from x = 1 the first step lands near 0.983. The 0.01 dead zone ends the
	        // easing.
	        float to = Mathf.Lerp(transform.localPosition.x, 0, Time.deltaTime * 1);
	        transform.localPosition = new Vector3(to, transform.localPosition.y, transform.localPosition.z);
	      }
	    }
	    else
	    {
	      // Any movement input, moveY included, holds the sideways offset instead of letting it
	      // ease back.
	      if (MobileControls.moveX != 0 || MobileControls.moveY != 0)
	      {
	        float x = transform.localPosition.x + Time.deltaTime * MobileControls.moveX;
	        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
	        if (transform.localPosition.x > 1.0f)
	        {
	          transform.localPosition = new Vector3(1.0f, transform.localPosition.y, transform.localPosition.z);
	        }
	        if (transform.localPosition.x < -1.0f)
	        {
	          transform.localPosition = new Vector3(-1.0f, transform.localPosition.y, transform.localPosition.z);
	        }
	      }
	      else if (transform.localPosition.x > 0.01f || transform.localPosition.x < -0.01f)
	      {
	        float to = Mathf.Lerp(transform.localPosition.x, 0, Time.deltaTime);
	        transform.localPosition = new Vector3(to, transform.localPosition.y, transform.localPosition.z);
	      }
	      if (MobileControls.touchDeltaY != 0)
	      {
	        float val = 0.2f;
	        if (Application.platform == RuntimePlatform.Android) val = 1.0f;
	        xrot = transform.eulerAngles.x;
	        if (xrot > 180.0f) xrot -= 360;
	        if (xrot > -60.0f && MobileControls.touchDeltaY > 0 || xrot < 40.0f && MobileControls.touchDeltaY < 0) transform.Rotate(Vector3.left * Time.deltaTime * MobileControls.touchDeltaY * val, Space.Self);
	      }
	    }
	  }
}
