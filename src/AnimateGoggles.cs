/*
 * Plays the animation clip once, on the first frame the static animate flag is true; played stops
 * any replay.
 */
using UnityEngine;

[System.Serializable]
public class AnimateGoggles : MonoBehaviour
{
	  public static bool animate = false;

	  public  Animation anim;

	  private bool played = false;

	  public virtual void Update()
	  {
	    if (animate && !played)
	    {
	      played = true;
	      anim.clip.wrapMode = WrapMode.Once;
	      anim.Play();
	    }
	  }
}
