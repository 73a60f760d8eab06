/*
 * Slides a door along its local x or z axis when clicked, with sound. Start records the closed
 * position, and OnMouseDown starts Animate. Animate moves the door at 2 units per second toward
 * the open or closed end chosen by open, clamps it there and flips open. FadeAudio then fades and
 * stops the sound and restores volume to 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimateDoor : MonoBehaviour
{
	  public  bool open = false;

	  public  bool xaxis = false;

	  /// <summary>
	  /// Closed-position x; the open end is orx + wdt.
	  /// </summary>
	  private float orx;

	  private float orz;

	  public  float wdt = 0.8f;

	  private AudioSource myAudio;

	  public virtual void Start()
	  {
	    orx = transform.localPosition.x;
	    orz = transform.localPosition.z;
	    // If the door begins open, its current position is the open end, so wdt is taken off to
	    // get the closed one; both axes are shifted whatever xaxis says. Example: open at z = 2.0
	    // with wdt 0.8 gives orz = 1.2.
	    if (open) orx -= wdt;
	    if (open) orz -= wdt;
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
	        if (xaxis)
	        {
	          transform.localPosition = new Vector3(transform.localPosition.x - Time.deltaTime * 2, transform.localPosition.y, transform.localPosition.z);
	          if (transform.localPosition.x < orx)
	          {
	            transform.localPosition = new Vector3(orx, transform.localPosition.y, transform.localPosition.z);
	            open = false;
	          }
	        }
	        else
	        {
	          transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - Time.deltaTime * 2);
	          if (transform.localPosition.z < orz)
	          {
	            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, orz);
	            open = false;
	          }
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
	        if (xaxis)
	        {
	          transform.localPosition = new Vector3(transform.localPosition.x + Time.deltaTime * 2, transform.localPosition.y, transform.localPosition.z);
	          // With wdt 0.8 at 2 units per second a full slide takes about 0.4 s; overshoot from
	          // the last frame is clamped back to the limit.
	          if (transform.localPosition.x > orx + wdt)
	          {
	            transform.localPosition = new Vector3(orx + wdt, transform.localPosition.y, transform.localPosition.z);
	            open = true;
	          }
	        }
	        else
	        {
	          transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + Time.deltaTime * 2);
	          if (transform.localPosition.z > orz + wdt)
	          {
	            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, orz + wdt);
	            open = true;
	          }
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
	      myAudio.volume = myAudio.volume - startVolume * Time.deltaTime * 10.0f;
	      yield return null;
	    }
	    myAudio.Stop();
	    myAudio.volume = 1.0f;
	  }
}
