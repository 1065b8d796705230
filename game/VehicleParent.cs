/*
 * Plain vehicle settings that the race menu and garage upgrades write; nothing here acts on them.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleParent : MonoBehaviour
{
    public bool autoShift;

    public int boostType;

    public float boostBurnRate;

    public float boostPower;

    public float maxDrive;

    public float nitrous;

    public float bulletDamge;
}
