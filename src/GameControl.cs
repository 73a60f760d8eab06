/*
 * Runs one search round: Start draws a random target name and sets a level-based timer, and Update
 * counts down, toggles zoom, plays sounds and keeps the score. Other scripts act only through
 * static fields: they raise play flags or clear toFind, and the next Update consumes them. Each
 * cleared target earns a bonus and draws a new name until ten are found. After five finds, play
 * goes on only if unlocked or a coin is charged through checkPPPRegister.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameControl : MonoBehaviour
{	
	public int fixedLength;
	public GameObject[] objs;
	public List<string> names=new List<string>();
	[System.NonSerialized]
	public static string toFind;
	
	public AudioClip removeSound;
	public AudioClip clickSound;
	public AudioClip gunSound;
	public AudioClip switchSound;
	public AudioClip flightSound;
	public AudioClip startSound;
	public AudioClip winSound;
	public AudioClip looseSound;
	public AudioClip zoomSound;
	public AudioClip koin;
	[System.NonSerialized]
	public static bool playgun=false;
	[System.NonSerialized]
	public static bool playswitch=false;
	[System.NonSerialized]
	public static bool playflight=false;
	[System.NonSerialized]
	public static int findcount=0;
	[System.NonSerialized]
	public static float gameTime=0;
	
	[System.NonSerialized]
	public static Rect zoomRect;
	[System.NonSerialized]
	public static bool zoom=false;
	
	private AudioSource myAudio;
	private bool zoomaxis=false;
	[System.NonSerialized]
	public static bool playfinish=false;
	private float objecttime=0;
	private int prevfindcount;
	
	void Start()
	{	
		zoom=false;
		objecttime=0;
		GUISettingss.score=0;
		playfinish=false;		
		// Level 0 gives 420 seconds, level 1 gives 300 and level 2 gives 180.
		gameTime=420-GUISettingss.selectionLevel*120;
		RenderSettings.ambientLight=Color.black;		
		playgun=false;	
		findcount=10;
		prevfindcount=findcount;
		
		FixedPlacement.r=UnityEngine.Random.Range(0, fixedLength);		
		Debug.Log("Placement: "+FixedPlacement.r);
		
		// Drawn names are removed so none repeats; ten draws happen per round, so objs needs at
		// least ten entries.
		for(int i=0;i<objs.Length; i++)
			names.Add(objs[i].name);		
		int r=UnityEngine.Random.Range(0, names.Count);	
		toFind=names[r];		
		names.RemoveAt(r);
		

		myAudio=(AudioSource)gameObject.GetComponent(typeof(AudioSource));
		
		myAudio.clip=startSound;
		myAudio.pitch=1;
		myAudio.volume=GUISettingss.volumeFX;
		myAudio.Play();
		
		GUIAbout.coincharged=false;
		if(GUISettingss.relaxMode)
			GUIScores.posted=true;
		else
			GUIScores.posted=false;		
	}	
	
	void Update()
	{			
		zoomRect= new Rect(0,0,GameGUI.buttonsize, GameGUI.buttonsize);
		
		if(findcount>0 && !GUISettingss.relaxMode && !playfinish){
			gameTime-=Time.deltaTime;
			objecttime+=Time.deltaTime;
		}
		if(gameTime<0){
			gameTime=0;
			toFind="Game Over";			
			StartCoroutine(GameOver());
		}		
		
		// The axis must fall below 0.1 before another push above 0.5 toggles again, so holding it
		// flips zoom only once.
		if(Input.GetAxis("Zoom")<0.1f && zoomaxis)
			zoomaxis=false;
		if((Input.GetAxis("Zoom")>0.5f && !zoomaxis)||(Input.GetMouseButtonDown(0)&&zoomRect.Contains(Input.mousePosition))){			
			zoomaxis=true;
			zoom=!zoom;
			myAudio.clip=zoomSound;
			myAudio.pitch=1.0f;			
			myAudio.volume=GUISettingss.volumeFX;
			myAudio.Play();
		}
		
		// Field of view eases toward 25 when zoomed and 60 otherwise; the 25.1 and 59.9 limits
		// stop the lerp near its target.
		if(zoom && Camera.main.fieldOfView>25.1f)
			Camera.main.fieldOfView=Mathf.Lerp(Camera.main.fieldOfView, 25, Time.deltaTime*4);
		if(!zoom && Camera.main.fieldOfView<59.9f)
			Camera.main.fieldOfView=Mathf.Lerp(Camera.main.fieldOfView, 60, Time.deltaTime*4);	
		
		
		if(playswitch){
			myAudio.clip=switchSound;
			myAudio.pitch=UnityEngine.Random.Range(0.9f,1.11f);
			myAudio.volume=GUISettingss.volumeFX;
			myAudio.Play();
			playswitch=false;
		}		
		if(playflight){
			myAudio.clip=flightSound;
			myAudio.pitch=UnityEngine.Random.Range(0.9f,1.11f);
			myAudio.volume=GUISettingss.volumeFX;
			myAudio.Play();
			playflight=false;
			GUISettingss.score+=20;
		}
		
		// A click made while no sound is playing costs one point, floored at zero, unless it hits
		// the flare button while a gun with rounds is held.
		if(Input.GetMouseButtonDown(0) && !myAudio.isPlaying)
			if(!FlareControl.flareRect.Contains(Input.mousePosition) || !FlareControl.gun || FlareControl.rounds<=0){
				myAudio.clip=clickSound;
				myAudio.pitch=UnityEngine.Random.Range(0.9f,1.11f);			
				myAudio.volume=GUISettingss.volumeFX;
				myAudio.Play();
				GUISettingss.score--;
				if(GUISettingss.score<0)GUISettingss.score=0;
			}
		if(playgun){			
			myAudio.clip=gunSound;
			myAudio.pitch=UnityEngine.Random.Range(0.9f,1.11f);
			myAudio.volume=GUISettingss.volumeFX;
			myAudio.Play();
			playgun=false;
			GUISettingss.score+=5;
		}
		
		// Example at level 1 after 15.7 seconds: 60-15.7 truncates to 44, plus (1+1)*50 = 100,
		// giving 144 on top of the object's own points.
		if(toFind==string.Empty){
			GUISettingss.score+=Mathf.Max(0,(int)(60-objecttime));
			objecttime=0;
			GUISettingss.score+=(GUISettingss.selectionLevel+1)*50;
			if(SwitchControl.lightsOn==0){
				if(SwitchControl.flfound)
					GUISettingss.score+=50;
				else
					GUISettingss.score+=50;
			}			
			findcount-=1;
			myAudio.clip=removeSound;
			myAudio.pitch=UnityEngine.Random.Range(0.9f,1.11f);			
			myAudio.volume=GUISettingss.volumeFX;
			myAudio.Play();
			if(findcount==0){			
				toFind="Game Over";			
				StartCoroutine(GameOver());
			}else{
				int r=UnityEngine.Random.Range(0, names.Count);		
				toFind=names[r];		
				names.RemoveAt(r);				
			}
		}
		
		if(Input.GetAxis("Select")>0.5f){			
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit=new RaycastHit();
			// Only the target and the named pickups, switches and doors within 50 units get
			// OnMouseDown; any other hit costs a point.
			if(Physics.Raycast(ray, out hit ,50))
				if(hit.transform.name==toFind || hit.transform.name=="FlareGun" || hit.transform.name=="FlareRound" || hit.transform.name=="Switch1" || hit.transform.name=="Switch2" || hit.transform.name=="FlashLight" || hit.transform.name=="Puerta 1" || hit.transform.name=="Puerta 3" || hit.transform.name=="Puerta 4")
					hit.transform.gameObject.SendMessage("OnMouseDown");
				else{
					GUISettingss.score--;
					if(GUISettingss.score<0)GUISettingss.score=0;
					myAudio.clip=clickSound;
					myAudio.pitch=UnityEngine.Random.Range(0.9f,1.11f);			
					myAudio.volume=GUISettingss.volumeFX;
					myAudio.Play();
				}
		}
		
		// On the frame findcount drops past five, locked play without coins ends, while play with
		// coins and no charge yet tries to charge one.
		if((GUIAbout.unlocked) || (GUIAbout.koins>0)){
			if(!GUIAbout.coincharged){
				if(GUIAbout.koins>0 && findcount<=5 && prevfindcount>5)
					StartCoroutine(checkPPPRegister());
			}
		}else {
			if(findcount<=5 && prevfindcount>5)
				StartCoroutine(GameOver());
		}
		
		
		
		prevfindcount=findcount;
	}
	
	/// <summary>
	/// playfinish makes the result sound play once; only ten finds count as a win, and any other
	/// ending marks scores as posted.
	/// </summary>
	IEnumerator GameOver()
	{
		
		if(!playfinish){			
			playfinish=true;
			if(findcount==0){
				myAudio.clip=winSound;
				myAudio.pitch=1.0f;			
				myAudio.volume=GUISettingss.volumeFX;			
				myAudio.Play();	
			}else{
				myAudio.clip=looseSound;
				myAudio.pitch=1.0f;			
				myAudio.volume=GUISettingss.volumeFX;			
				myAudio.Play();	
				GUIScores.posted=true;
			}
		}	
		// Unlocked or coin play loads Scores only on a non-relax win; locked play clears the score
		// and loads About.
		yield return new WaitForSeconds(3);		
		if(GUIAbout.unlocked||GUIAbout.koins>0){
			if(!GUISettingss.relaxMode && findcount==0)
				Application.LoadLevel("Scores");
		}else{
			GUISettingss.score=0;	
			Application.LoadLevel("About");	
		}
	}
	
	/// <summary>
	/// Posts the stored key, reads an identifier and a coin count from the reply, and matches the
	/// identifier against this machine's network addresses or device identifier. On a match with at
	/// least one coin, a second post that succeeds deducts one coin, sets coincharged and plays the
	/// coin sound.
	/// </summary>
	IEnumerator checkPPPRegister()
	{		
		int tempkoins=0;
		string theresult=string.Empty;
		WWWForm myform = new WWWForm();
		myform.AddField( "id", "null" );
		myform.AddField( "Key", PlayerPrefs.GetString("KeyCode", string.Empty) );
		
		WWW macaddress_post=new WWW(GUIAbout.thepaddress, myform);
		yield return macaddress_post;		
		if(!string.IsNullOrEmpty(macaddress_post.error)){
			theresult="Error";
		}else{	
			theresult=macaddress_post.text;
			if(theresult!=null && theresult!=string.Empty){
				theresult=theresult.Replace("<br","");
				// After removing line-break markers, the reply is split at '>'; piece two is the
				// identifier and piece three the coin count.
				string [] lines = theresult.Split('>');
				theresult=lines[1];
				tempkoins=int.Parse(lines[2]);
			}
		}
		
		if(theresult==null){
			yield return new WaitForSeconds(2);
			macaddress_post=new WWW(GUIAbout.thepaddress, myform);
			yield return macaddress_post;
			if(!string.IsNullOrEmpty(macaddress_post.error)){
				theresult="Error";
			}else{	
				theresult=macaddress_post.text;
				if(theresult!=null && theresult!=string.Empty){
					theresult=theresult.Replace("<br","");
					string [] lines = theresult.Split('>');
					theresult=lines[1];
					tempkoins=int.Parse(lines[2]);
				}
			}
		}
		
		if(theresult=="Error")GUIAbout.koins=0;
			
		string[] themacaddress;
		// On mobile the list holds one null entry, so only the device identifier can match.
		if(PlayIntroSound.mobile)
			themacaddress=new string[1];
		else
			themacaddress=MacFinder.GetMacAddress();
		
		if(Containss(themacaddress, theresult.ToUpper())||theresult== SystemInfo.deviceUniqueIdentifier){		
			if(tempkoins<1){
				GUIAbout.koins=0;
			}else{
				myform = new WWWForm();
				myform.AddField( "id", "null" );
				myform.AddField( "Key", PlayIntroSound.thecode);
			
				macaddress_post=new WWW(GUIAbout.theppaddress, myform);
				yield return macaddress_post;
				if(string.IsNullOrEmpty(macaddress_post.error)){
					GUIAbout.koins=tempkoins-1;
					GUIAbout.coincharged=true;
					GetComponent<AudioSource>().clip=koin;	
					GetComponent<AudioSource>().volume=GUISettingss.volumeFX;		
					GetComponent<AudioSource>().Play();
				}
			}		
		}
		
	}
	
	
	bool Containss(string[] arreglo, string palabra){		
		bool flag=false;
		
		for(int i=0;i<arreglo.Length;i++)
			if(arreglo[i]==palabra)flag=true;
		
		return flag;
	}

}
