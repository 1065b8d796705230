/*
 * Puts this object at the target's position plus a fixed world offset every frame, first in Start;
 * with no target it stays put.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraScript : MonoBehaviour
{
    public Transform target;

    public Vector3 offset = new Vector3(0f, 3f, -7f);

    public void Start()
    {
        Update();
    }

    public void Update()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
