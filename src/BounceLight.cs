/*
 * Rocks the object between +2 and -2 degrees about z following (cos t + 1)/2, a cycle of about 6.3
 * s; a random start of 0 to 2 s keeps lights out of step.
 */
using UnityEngine;

[System.Serializable]
public class BounceLight : MonoBehaviour
{
	  private Quaternion qStart;

	  private Quaternion qEnd;

	  private float startTime;

	  public virtual void Start()
	  {
	    startTime = Random.Range(0, 2.0f);
	    float ang = 2.0f;
	    qStart = Quaternion.AngleAxis(ang, Vector3.forward);
	    qEnd = Quaternion.AngleAxis(-(ang), Vector3.forward);
	  }

	  public virtual void Update()
	  {
	    startTime += Time.deltaTime;
	    transform.rotation = Quaternion.Lerp(qStart, qEnd, (Mathf.Sin(startTime * 1.0f + (1.57079637f)) + 1.0f) / 2);
	  }
}
