/*
 * Swings a door about its local up axis when clicked, playing its AudioSource during the swing.
 * OnMouseDown starts Animate, which picks the direction from open, rotates at 50 degrees per
 * second until it passes a limit, snaps to that limit, flips open, then starts FadeAudio.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimateCellDoor : MonoBehaviour
{
	  public  bool open = false;

	  public  float wdt = 42.0f;

	  private AudioSource myAudio;

	  public virtual void Start()
	  {
	    myAudio = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
	  }

	  public virtual void OnMouseDown()
	  {
	    StartCoroutine(Animate());
	  }

	  public virtual IEnumerator Animate()
	  {
	    if (open)
	    {
	      myAudio.volume = GUISettingss.volumeFX;
	      myAudio.Play();
	      while (open)
	      {
	        transform.Rotate(Vector3.up * Time.deltaTime * -50.0f);
	        // Closing turns y down through 0, where localEulerAngles wraps to near 360; passing
	        // 350 marks that wrap and snaps the door to 0.
	        if (transform.localEulerAngles.y > 350.0f)
	        {
	          transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, transform.localEulerAngles.z);
	          open = false;
	        }
	        yield return null;
	      }
	      StartCoroutine(FadeAudio());
	    }
	    else
	    {
	      myAudio.volume = GUISettingss.volumeFX;
	      myAudio.Play();
	      while (!open)
	      {
	        transform.Rotate(Vector3.up * Time.deltaTime * 50.0f);
	        if (transform.localEulerAngles.y > wdt)
	        {
	          transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, wdt, transform.localEulerAngles.z);
	          open = true;
	        }
	        yield return null;
	      }
	      StartCoroutine(FadeAudio());
	    }
	  }

	  public virtual IEnumerator FadeAudio()
	  {
	    float startVolume = myAudio.volume;
	    while (myAudio.volume > 0)
	    {
	      // Each second removes ten times the starting volume, so the sound fades out in about 0.1
	      // s whatever level it began at.
	      myAudio.volume = myAudio.volume - startVolume * Time.deltaTime * 10.0f;
	      yield return null;
	    }
	    myAudio.Stop();
	    myAudio.volume = 1.0f;
	  }
}
