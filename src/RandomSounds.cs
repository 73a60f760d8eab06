/*
 * Plays a random clip on its AudioSource every 20 to 30 seconds, without end, while orbiting the
 * world origin.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class RandomSounds : MonoBehaviour
{
    public AudioClip[] sounds;
    private AudioSource myAudio;
    public void Start()
    {
        myAudio = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
        // The volume is read once, at start.
        myAudio.volume = GUISettingss.volumeFX;
        StartCoroutine(PlaySounds());
    }

    public IEnumerator PlaySounds()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(20.0f, 30.0f));
            myAudio.clip = sounds[UnityEngine.Random.Range(0, sounds.Length)];
            myAudio.Play();
        }
    }

    public void Update()
    {
        // 20 degrees per second round the vertical axis is one turn every 18 seconds.
        transform.RotateAround(Vector3.zero, Vector3.up, 20 * Time.deltaTime);
    }
}
