/*
 * Gives a scene object its click behaviour: the current target scores and flies away, pickups set
 * static flags read by GameControl and other scripts, and any other rigid body can be flicked or
 * pushed with the mouse. Collision sounds scale with impact speed but stay muted for about 3.5
 * seconds while objects settle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectControl : MonoBehaviour
{	
	public bool corrector;
	private Rigidbody rigBod;
	private bool grabbed;
	private Vector3 initpos;
	private Vector3 mousepos;
	private AudioSource myAudio;
	public int points=30;
	private bool mute=true;
	
	IEnumerator Start()
	{
		mute=true;
		myAudio=(AudioSource)gameObject.GetComponent(typeof(AudioSource));
		rigBod=(Rigidbody)gameObject.GetComponent(typeof(Rigidbody));		
		StartCoroutine(DelayedStop());
		
		// At difficulty 0 the flashlight counts as found and is removed after one frame.
		if(gameObject.name=="FlashLight" && GUISettingss.selectionLevel==0){			
			yield return null;
			SwitchControl.flfound=true;
			Destroy(gameObject);
		}
		
	}
	
	IEnumerator DelayedStop()
	{		
		if(!rigBod)yield break;

		yield return new WaitForSeconds(0.2f);
		if(corrector)transform.LookAt(new Vector3(0,1.5f,0), Vector3.up);
		yield return new WaitForSeconds(0.3f);
		if(gameObject.name=="Candle 1"||gameObject.name=="Candle 2")
			rigBod.AddForce(Vector3.right*50);
		yield return new WaitForSeconds(3);
		mute=false;		
	}
	
	
	
	void OnCollisionStay()
	{
		if(!mute && gameObject.name=="Broom")
			rigBod.isKinematic=true;
	}

	void OnMouseDown()
	{
		if(gameObject.name==GameControl.toFind){
			GUISettingss.score+=points;
			GameControl.toFind=string.Empty;
			StartCoroutine(AnimateOut());
		}else if(gameObject.name=="FlareGun"){
			GameControl.playgun=true;
			FlareControl.gun=true;
			Destroy(gameObject);
		}else if(gameObject.name=="FlareRound"){
			GameControl.playgun=true;
			FlareControl.rounds+=1;
			Destroy(gameObject);
		}else if(gameObject.name=="FlashLight"){
			GameControl.playflight=true;
			SwitchControl.flfound=true;
			Destroy(gameObject);
		}else if(rigBod){			
			initpos=Input.mousePosition;
			grabbed=true;
			
		}
	}
	
	void OnMouseDrag()
	{		
		if(rigBod && grabbed){
			
			mousepos=Input.mousePosition;	
			// Once the pointer moves more than 10 pixels, both points are projected 10 units deep.
			// A spin about the axis across the drag and view directions is applied once per press,
			// scaled by drag length.
			if((mousepos-initpos).magnitude>10){
			mousepos.z=10;
			initpos.z=10;
			Vector3 tmouse=Camera.main.ScreenToWorldPoint(mousepos);
			Vector3 tinit=Camera.main.ScreenToWorldPoint(initpos);			
				
			rigBod.AddForce(Vector3.up*20);
			Vector3 torque=Vector3.Cross(Vector3.Normalize(tmouse-tinit), Vector3.Normalize(transform.position-Camera.main.transform.position));
			rigBod.AddTorque(torque*(mousepos-initpos).magnitude*2000, ForceMode.VelocityChange);
								
			grabbed=false;
			}
		}
		
		
		
	}
	
	/// <summary>
	/// A press released without a flick pushes the object away from the camera.
	/// </summary>
	void OnMouseUp()
	{
		if(rigBod && grabbed){
			Vector3 fwd=transform.position-Camera.main.transform.position;
			rigBod.AddForce(fwd*30);
			grabbed=false;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(myAudio && !myAudio.isPlaying && !mute){
			myAudio.pitch=UnityEngine.Random.Range(0.9f,1.11f);			
			myAudio.volume=collision.relativeVelocity.magnitude*0.1f*GUISettingss.volumeFX;
			myAudio.Play();
		}
	}
	
	/// <summary>
	/// Joints and the rigid body are removed so physics stops acting. The object then spins and
	/// drifts toward the camera with growing lift until it is above height 7.
	/// </summary>
	IEnumerator AnimateOut()
	{
		Vector3 gocenter=Camera.main.transform.position-transform.position;
		Vector3 goup=Vector3.zero;
		HingeJoint hjoint=(HingeJoint)gameObject.GetComponent(typeof(HingeJoint));
		if(hjoint)
			Destroy(hjoint);
		ConfigurableJoint cjoint=(ConfigurableJoint)gameObject.GetComponent(typeof(ConfigurableJoint));
		if(cjoint)
			Destroy(cjoint);
		if(rigBod)
			Destroy(rigBod);
		
		while(transform.position.y<7){
			yield return null;
			transform.Rotate(Vector3.up*Time.deltaTime*200, Space.World);
			goup+=new Vector3(0,0.001f,0);
			transform.Translate((gocenter*0.01f+goup)*Time.deltaTime*20, Space.World);
		}
		Destroy(gameObject);
	}

}
