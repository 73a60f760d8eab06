/*
 * Holds parallel arrays of saved positions and rotations and moves the object to one slot. Start
 * waits one frame, then uses the static r, which is shared by every instance, or a random slot for
 * banshee objects. Jointed objects then have their joint anchors reset. addPosition,
 * modifyPosition and loadPosition append, overwrite or apply slots; the last two reject an
 * out-of-range index.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FixedPlacement : MonoBehaviour
{
	public int mod;
	
	public Vector3[] poss;	
	public Quaternion[] rots;
	
	public static int r;
	
	public bool jointed;
	public bool banshee;
	
	public IEnumerator Start()
	{
		// Placement is deferred until the next frame.
		yield return null;
		
		if (banshee == true)
		{
			// The integer upper bound is exclusive, so this picks 0 to 3 and needs at least four
			// slots.
			int rr = Random.Range(0, 4);
			
			transform.position = poss[rr];
			transform.rotation = rots[rr];
			
			yield break;
		}
		
		
		transform.position = poss[r];
		transform.rotation = rots[r];
		
		if (jointed)
		if (gameObject.name == "Chandelier" || gameObject.name == "Crane Hook")
		{
			if (gameObject.name == "Chandelier")
			{
				ConfigurableJoint hj = (ConfigurableJoint) gameObject.GetComponent(typeof(ConfigurableJoint));
				Vector3 anchor = hj.anchor;
				// For an unrotated, unscaled object this keeps the anchor at height 5.9; at y 4.0
				// the anchor becomes 1.9.
				anchor.y = 5.9f - transform.position.y;
				hj.anchor = anchor;
			}
			
			if (gameObject.name == "Crane Hook")
			{
				HingeJoint hj = (HingeJoint) gameObject.GetComponent(typeof(HingeJoint));
				Vector3 anchor = hj.anchor;
				anchor.y = 6.3f - transform.position.y;
				hj.anchor = anchor;
			}
		}
		else
		{
			// This branch runs for a jointed object other than the Chandelier and the Crane Hook
			// and needs a HingeJoint, reattached at the new position.
			HingeJoint hj = (HingeJoint) gameObject.GetComponent(typeof(HingeJoint));
			hj.connectedAnchor = transform.position;
		}
	}
	
	public void addPosition()
	{
		// Arrays cannot grow, so each is copied into a new one with one more slot.
		Vector3[] nposs = poss;
		poss = new Vector3[nposs.Length + 1];
		
		for (int i=0; i<nposs.Length; i++)
		{
			poss[i] = nposs[i];
		}
		
		poss[poss.Length - 1] = transform.position;
		
		Quaternion[] nrots = rots;
		rots = new Quaternion[rots.Length + 1];
		
		for (int i=0; i<nrots.Length; i++)
		{
			rots[i] = nrots[i];
		}
		
		rots[rots.Length - 1] = transform.rotation;
	}
	
	public void modifyPosition()
	{
		if (mod < 0 || mod > poss.Length - 1)
			Debug.Log("Please enter a valid number in the mod value");
		else
		{
			poss[mod] = transform.position;
			rots[mod] = transform.rotation;
		}
	}
	
	public void loadPosition(int xm)
	{
		if (xm < 0 || xm > poss.Length - 1)
			Debug.Log("Please enter a valid number in the mod value");
		else
		{
			transform.position = poss[xm];
			transform.rotation = rots[xm];
			
			mod = xm;
		}
	}
}
