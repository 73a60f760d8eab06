/*
 * Makes a ghost leave its parent now and then, glide toward the parent's position, play an attack
 * clip and a scare sound, shake the camera and take 100 points, then rise away and snap back to
 * its saved local pose. Update counts idle time, which a visible banshee and a running scare keep
 * resetting. After 12 idle seconds it starts a scare attempt every frame until one passes its
 * checks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GhostControl : MonoBehaviour
{
	public Animation anim;	
	
	public AudioClip scareSound;
	
	public Animation camerAnim;
	private string[] clips;
	[System.NonSerialized]
	public static float idletime; 
	private AudioSource myAudio;
	private Vector3 mypos;
	private Vector3 myrot;
	
	private float starty;
	private int ghostcount=0;
	
	void Start()
	{
		if(GUISettingss.relaxMode)
			Destroy(gameObject);
		ghostcount=0;
		
		mypos=transform.localPosition;
		myrot=transform.localEulerAngles;
		starty=transform.position.y;
		idletime=0;
		myAudio=(AudioSource)gameObject.GetComponent(typeof(AudioSource));
		clips=new string[9]{"idle", "ability_bite", 
  "attack_basic_01",
  "attack_basic_02",
  "attack_basic_03",
  "attack_basic_04",
  "attack_basic_05",
  "attack_basic_06",
  "attack_basic_07",};
   		
		// Additive blending layers the hit shake over whatever the camera animation is already
		// doing.
		camerAnim["CameraHit"].blendMode=AnimationBlendMode.Additive;
	}
	
	void Update()
	{
		
		if(GameControl.playfinish)return;
		
		idletime+=Time.deltaTime;
		if(transform.parent!=null){
			Vector3 pos=transform.position;
			pos.y=starty;
			transform.position=pos;
		}
		if(idletime>12)
			StartCoroutine(ScareAnimation());
		if(BansheeControl.visible)idletime=0;
	}
	
	IEnumerator ScareAnimation()
	{	
		// A scare stops once ghostcount exceeds the level, so level 0 allows one scare; half of
		// the remaining attempts quit at random.
		if(ghostcount>GUISettingss.selectionLevel)
			yield break;
		if(BansheeControl.visible)
			yield break;
		int rannum=UnityEngine.Random.Range(0,2);
		if(rannum>0)
			yield break;		
		
		ghostcount++;
		
		idletime=0;
		
		Transform target=transform.parent;
		transform.parent=null;
		
		myAudio.pitch=UnityEngine.Random.Range(0.9f,1.05f);
		myAudio.volume=GUISettingss.volumeFX;
		myAudio.Play();
		
		// dir is the unnormalised starting offset, so the ghost moves a fifth of it per second
		// whatever the distance.
		Vector3 dir=target.position-transform.position;
		dir.y=0;
		while((transform.position-target.position).magnitude>3){
			transform.position+=dir*Time.deltaTime*0.2f;
			yield return null;
			idletime=0;
		}
		
		// Integer Random.Range excludes 9, so one of the eight attack clips plays, with idle
		// queued after it.
		anim.CrossFade(clips[UnityEngine.Random.Range(1,9)]);
		anim.CrossFadeQueued(clips[0]);		
		
		while((transform.position-target.position).magnitude>2){
			transform.position+=dir*Time.deltaTime*0.2f;
			yield return null;
			idletime=0;
			// Drifting beyond 10 units returns the ghost to its pose without a scare.
			if((transform.position-target.position).magnitude>10){
				transform.parent=target;
				transform.localPosition=mypos;
				transform.localEulerAngles=myrot;			
				yield break;
			}
		}		
		
		AudioSource.PlayClipAtPoint(scareSound, target.position, GUISettingss.volumeFX);
		camerAnim.Play();
		GUISettingss.score-=100;
		if(GUISettingss.score<0)GUISettingss.score=0;
		
		yield return new WaitForSeconds(0.5f);
		
		while((transform.position-target.position).magnitude<8){
			Vector3 pos=transform.position;
			pos.y=pos.y+Time.deltaTime*3;
			transform.position=pos;
			transform.Rotate((new Vector3(0,1,0))*Time.deltaTime*100);
			yield return null;
			idletime=0;
		}			
		
		transform.parent=target;
		transform.localPosition=mypos;
		transform.localEulerAngles=myrot;		
	}
	

}
