/*
 * Moves each object in objs to its own slot in poss, in random order and with a random tilt, so
 * poss needs at least as many entries as objs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RandomPlacement : MonoBehaviour
{
    public GameObject[] objs;
    public Transform[] poss;
    List<int> nums = new List<int>();
    public void Start()
    {
        int i = 0;
        // nums holds the indices of objects not yet placed.
        for (; i < objs.Length; i++)
            nums.Add(i);
        for (i = 0; i < objs.Length; i++)
        {
            int x = UnityEngine.Random.Range(0, nums.Count);
            objs[nums[x]].transform.position = poss[i].position;
            // The integer overload gives whole degrees, from -45 to 44 and from 0 to 359.
            float rx = UnityEngine.Random.Range(-45, 45);
            float ry = UnityEngine.Random.Range(0, 360);
            float rz = UnityEngine.Random.Range(-45, 45);
            objs[nums[x]].transform.rotation = Quaternion.Euler(rx, ry, rz);

            nums.RemoveAt(x);
        }
    }

    // Update is called once per frame
    public void Update()
    {
    
    }
}
