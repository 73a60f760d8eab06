/*
 * Drives an intro camera that follows a four-point iTween curve for time2 seconds while looking at
 * _target, which starts on quabetixLogo. Whenever the camera passes two thirds of the curve, the
 * curve slides forward and gains a fresh point. After that the cubes and games rigidbodies are
 * thrown once by an explosion, and the camera and target ease toward gameLogo.
 */
using UnityEngine;
using System;

[Serializable]
public class RandomCamera : MonoBehaviour
{

    public float speed = 2.0f;
    public Transform _target;
    public Transform quabetixLogo;
    public Transform gameLogo;
    /// <summary>
    /// Seconds of game time: random path points are drawn until time1, and the flight lasts until
    /// time2.
    /// </summary>
    float time1 = 2, time2 = 4;
    private Transform[] markers = new Transform[4];
    Vector3[] path = new Vector3[4];
    float fraction;
    float _speed;
    /// <summary>
    /// With four points iTween splits the curve into three sections, so 2/3 is path[2] and 1/3 is
    /// path[1].
    /// </summary>
    float boundary=0.6666667f;
    bool godown;
    public Transform quabetix;
    public Transform cubes;
    public Transform games;
    public VolumetricLightRenderer vlr;

    public void Start()
    {
        if (PlayIntroSound.mobile)
            vlr.enabled = false;
        // fill the array with markers
        for (int i = 0; i < path.Length; i++)
        {
            if (i < 10)
            {
                path[i] = new Vector3(0, 1.48f, -1);
            }
            else
                path[i] = RandomPoint();
            GameObject marker = new GameObject();
            marker.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            marker.transform.position = path[i];
            markers[i] = marker.transform;
        }
        // Converts speed in units per second into fraction per second, e.g. speed 2 over a 4-unit
        // path gives 0.5.
        _speed = speed / GetPathLength();

        _target.position = quabetixLogo.position;
    }
    public void Update()
    {
        if (Time.time < time2)
        {
            transform.position = iTween.PointOnPath(path, fraction);
            transform.LookAt(_target);
            fraction += Time.deltaTime * _speed; // Our position on the curve
            if (fraction > boundary)
            {
                // Drops the oldest point and makes the current position path[1]; resetting
                // fraction to 1/3 then puts the camera on that point, so it does not jump.
                path[0] = path[1];
                path[1] = transform.position;
                path[2] = path[3];
                path[3] = RandomPoint();
                fraction = 0.33333334f;
                _speed = speed / GetPathLength();
                SetMarkers();
            }
        }
        else if(!godown)
        {
            // The centre sits 0.1 behind the logo in z; the force is 200 and the radius 20, with
            // no upward lift.
            Vector3 explosionCentre=quabetixLogo.position; explosionCentre.z=explosionCentre.z-0.1f;
            foreach(Transform tran in cubes){
                tran.GetComponent<Rigidbody>().isKinematic = false;
                tran.GetComponent<Rigidbody>().WakeUp();
                tran.GetComponent<Rigidbody>().AddExplosionForce(200, explosionCentre,20,0);    
            }
            foreach(Transform tran in games){
                tran.GetComponent<Rigidbody>().isKinematic = false;
                tran.GetComponent<Rigidbody>().WakeUp();
                tran.GetComponent<Rigidbody>().AddExplosionForce(200, explosionCentre,20,0);    
            }
			godown=true;
        }
        if (godown)
        {
            // Each frame moves a share of 2*deltaTime of the remaining gap, so the motion eases in
            // and never quite arrives.
            _target.position = Vector3.Lerp(_target.position, gameLogo.position+new Vector3(0,0.2f,0), Time.deltaTime * 2);
            transform.position = Vector3.Lerp(transform.position, new Vector3(0, 0.48f, -1.5f), Time.deltaTime * 2);
            transform.LookAt(_target);
			AnimateGoggles.animate=true;
        }
    }
    public void SetMarkers()
    {
        for (int i = 0; i < markers.Length; i++)
            markers[i].position = path[i];
    }
    public float GetPathLength()
    {
        float dist = 0;
        // Sums the straight segments between points, not the length of the curve.
        for (int i = 1; i < path.Length; i++)
            dist += Vector3.Distance(path[i - 1], path[i]);
        return dist;
    }

    public Vector3 RandomPoint()
    {
        // After time1 every new point is the fixed (0, 0, -1).
        if (Time.time < time1)
        {
            float x = UnityEngine.Random.Range(-0.5f, 0.5f);
            float y = UnityEngine.Random.Range(1.18f, 1.78f);
            float z = UnityEngine.Random.Range(-0.3f, -1.0f);

            return new Vector3(x, y, z);
        }
        else
            return new Vector3(0, 0, -1);
    }
}
