/*
 * Shows the target's speed on this object's Text: the distance moved since the last frame over
 * Time.deltaTime, from a position first taken in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class HUDScript : MonoBehaviour
{
    public Transform target;

    private Vector3 lastPosition;

    public void Start()
    {
        if (target != null)
        {
            lastPosition = target.position;
        }
    }

    public void Update()
    {
        if (target != null && Time.deltaTime > 0f)
        {
            float speed = (target.position - lastPosition).magnitude / Time.deltaTime;
            lastPosition = target.position;
            // The cast truncates: 51 units a second shows 183 KPH or 114 MPH.
            GetComponent<Text>().text = ControlScript.metricUnits ? (int)(speed * 3.6f) + " KPH" : (int)(speed * 2.23694f) + " MPH";
        }
    }
}
