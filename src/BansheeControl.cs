/*
 * Makes a banshee scream at the player when it is on screen, unblocked and within 25 degrees of
 * the camera's view, or when clicked. AnimateBanshee rushes it toward the camera and flashes its
 * material and scream sound for a second. It then spins the banshee upward and destroys it. The
 * animating flag keeps the sequence from running twice at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BansheeControl : MonoBehaviour
{
	  public  Animation anim;

	  public  SkinnedMeshRenderer bansheRenderer;

	  public  Material matoff;

	  public  Material maton;

	  private AudioSource myAudio;

	  private bool animating = false;

	  /// <summary>
	  /// Static, so shared by every banshee: set or cleared by whichever one last became visible or
	  /// invisible.
	  /// </summary>
	  public static bool visible = false;

	  public virtual void Start()
	  {
	    // In relax mode the banshee is removed before it can act.
	    if (GUISettingss.relaxMode) Object.Destroy(gameObject);
	    myAudio = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
	  }

	  public virtual void Update()
	  {
	    if (GameControl.playfinish) return;
	    if (visible)
	    {
	      transform.LookAt(Camera.main.transform);
	      Vector3 fwd = Camera.main.transform.TransformDirection(Vector3.forward) * 20;
	      Vector3 dir = transform.position + new Vector3(0, 1.2f, 0) - Camera.main.transform.position;
	      RaycastHit hit = new RaycastHit();
	      // The ray aims at a point 1.2 units above the pivot and must hit this object first, so
	      // nothing stands in between; Vector3.Angle ignores the factor 20 on fwd. This fires
	      // every frame while true, and the animating check ends the repeats at once.
	      if (Physics.Raycast(Camera.main.transform.position, dir, out hit) && hit.transform == transform && Vector3.Angle(fwd, dir) < 25) StartCoroutine(AnimateBanshee());
	    }
	  }

	  public virtual IEnumerator AnimateBanshee()
	  {
	    if (animating) yield break;
	    animating = true;
	    anim.CrossFade("ability_scream");
	    anim.CrossFadeQueued("idle");
	    Vector3 target = Camera.main.transform.position;
	    target.y -= 1.1f;
	    // dir is the full distance, not normalized, so the rush always takes about the same time
	    // whatever the starting distance; it stops within 1.5 units of the target, or where a
	    // long frame carried it past.
	    Vector3 dir = target - transform.position;
	    while ((transform.position - target).magnitude > 1.5f && Vector3.Dot(target - transform.position, dir) > 0)
	    {
	      transform.position += dir * Time.deltaTime * 1;
	      yield return null;
	    }
	    bansheRenderer.material = maton;
	    myAudio.pitch = Random.Range(0.9f, 1.05f);
	    myAudio.volume = GUISettingss.volumeFX;
	    myAudio.Play();
	    yield return new WaitForSeconds(1);
	    bansheRenderer.material = matoff;
	    while (transform.position.y < 8f)
	    {
	      transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * 3, transform.position.z);
	      transform.Rotate(Vector3.up * Time.deltaTime * 100);
	      yield return null;
	    }
	    Object.Destroy(gameObject);
	    animating = false;
	  }

	  public virtual void OnMouseUp()
	  {
	    StartCoroutine(AnimateBanshee());
	  }

	  public virtual void OnBecameVisible()
	  {
	    visible = true;
	  }

	  public virtual void OnBecameInvisible()
	  {
	    visible = false;
	  }
}
