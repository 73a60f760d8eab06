/*
 * Handles a switch that toggles its lamp on click. All switches share lightsOn, the count of lit
 * lamps, and the flags flfound and prevfound. Once flfound is set, one lit lamp or none raises the
 * flashlight about head and lights it, while two or more lower it and put its light out. The first
 * effective click on each switch scores 10.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class SwitchControl : MonoBehaviour
{
    public Light myLight;
    public Transform flashlight;
    public GameObject flLight;
    public MeshRenderer lampRenderer;
    public Material lampOn;
    public Material lampOff;
    public Transform stick;
    [NonSerialized]
    public static int lightsOn = 0;
    private Transform head;
    [NonSerialized]
    public static bool flfound;
    [NonSerialized]
    public static bool prevfound;

    private bool turnedOn = false;

    private bool found = false;

    public void Start()
    {
        flfound = false;
        prevfound = false;
        myLight.enabled = false;
        turnedOn = false;
        lightsOn = 0;
        head = flashlight.parent;
    }
    public void Update()
    {
        // Acts only on the frame in which flfound turns true.
        if (flfound && !prevfound)
            if(lightsOn<2)
                StartCoroutine(AnimateUp());
        prevfound = flfound;
    }

    public void OnMouseDown()
    {
        GameControl.playswitch = true;

        turnedOn = !turnedOn;
        if (turnedOn)
        {
            Vector3 tempAngles = stick.localEulerAngles;
            tempAngles.x = 45;
            stick.localEulerAngles = tempAngles;
        }
        else
        {
            Vector3 tempAngles = stick.localEulerAngles;
            tempAngles.x = -45;
            stick.localEulerAngles = tempAngles;
        }
        // At selection level 2 only the stick moves, and the lamp, count and score stay unchanged.
        if (GUISettingss.selectionLevel == 2)
            return;
        if (!found)
            GUISettingss.score += 10;
        found = true;
        myLight.enabled = turnedOn;
        if (turnedOn)
        {
            lightsOn++;
            lampRenderer.material = lampOn;
        }
        else
        {
            lightsOn--;
            lampRenderer.material = lampOff;
        }
        if (flfound)
            if (lightsOn > 1)
                StartCoroutine(AnimateDown());
            else
                StartCoroutine(AnimateUp());
    }
    public IEnumerator AnimateUp()
    {

        flLight.SetActive(true);
        while (true)
        {
            // A switch that lights a second lamp meanwhile starts the lowering, which takes over.
            if (lightsOn > 1)
                yield break;
            // Stops once the local x angle is at most 180, then snaps the flashlight to a fixed
            // pose.
            if (flashlight.localEulerAngles.x >= 360 || flashlight.localEulerAngles.x <= 180)
                break;
            flashlight.RotateAround(head.position, head.TransformDirection(Vector3.right), -200 * Time.deltaTime);
            yield return null;
        }
        flashlight.localPosition = new Vector3(-0.166f, -0.109f, 0.647f);
        flashlight.localEulerAngles = new Vector3(4.231f, 183, 0.222f);
    }
    public IEnumerator AnimateDown()
    {
        while (true)
        {
            // A switch that leaves one lamp or none lit meanwhile starts the raising, which takes over.
            if (lightsOn < 2)
                yield break;
            if (flashlight.localEulerAngles.x <= 335 && flashlight.localEulerAngles.x >= 180)
                break;
            // Turns the opposite way until x lies between 180 and 335.
            flashlight.RotateAround(head.position, head.TransformDirection(Vector3.right), 200 * Time.deltaTime);
            yield return null;
        }
        flLight.SetActive(false);
    }
}
