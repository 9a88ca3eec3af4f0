/*
 * Alternates single shots from two points 0.1 above and below the object: the upper shot moves up
 * and the lower shot moves down, both at speed 1. One shot fires each itsInterval after a
 * two-second start delay. The shared offsets and velocities use world axes and are set by the
 * first instance; each instance adds the offsets to its own position once in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class DipoleHeadGunner : MonoBehaviour
{
  public float itsInterval;
  [NonSerialized]
  private static BulletManager itsBulletManager;
  [NonSerialized]
  private static Vector3[] itsOffset;
  [NonSerialized]
  private static Vector3[] itsVelocity;
  [NonSerialized]
  private static float itsSize;
  [NonSerialized]
  private static float itsEnergy;
  [NonSerialized]
  private static Color itsColor;
  private Transform itsTransform;
  private Vector3[] itsEmitPosition;
  private int itsFireIndex;
  private float itsFireTime;

  public virtual void Awake()
  {
    this.itsTransform = this.transform;
    this.itsFireIndex = 0;
    this.itsFireTime = Time.time + 2f;
  }

  public virtual void Start()
  {
    if (!DipoleHeadGunner.itsBulletManager)
    {
      DipoleHeadGunner.itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
      DipoleHeadGunner.itsOffset = new Vector3[2];
      DipoleHeadGunner.itsOffset[0] = new Vector3(0.0f, 0.1f, 0.0f);
      DipoleHeadGunner.itsOffset[1] = new Vector3(0.0f, -0.1f, 0.0f);
      DipoleHeadGunner.itsVelocity = new Vector3[2];
      DipoleHeadGunner.itsVelocity[0] = new Vector3(0.0f, 1f, 0.0f);
      DipoleHeadGunner.itsVelocity[1] = new Vector3(0.0f, -1f, 0.0f);
      DipoleHeadGunner.itsSize = 0.25f;
      DipoleHeadGunner.itsEnergy = 10f;
      DipoleHeadGunner.itsColor = new Color(1f, 1f, 0.0f);
    }
    this.itsEmitPosition = new Vector3[2];
    // The offsets are added in world space, so the pair stays vertical whatever the rotation and
    // does not follow later movement.
    this.itsEmitPosition[0] = this.itsTransform.position + DipoleHeadGunner.itsOffset[0];
    this.itsEmitPosition[1] = this.itsTransform.position + DipoleHeadGunner.itsOffset[1];
  }

  public virtual void Update()
  {
    if (this.itsFireTime < Time.time)
    {
      // Index 0 fires the upper point upward and index 1 fires the lower point downward, each with
      // energy 10.
      DipoleHeadGunner.itsBulletManager.SingleShot(this.itsEmitPosition[this.itsFireIndex], DipoleHeadGunner.itsVelocity[this.itsFireIndex], DipoleHeadGunner.itsSize, DipoleHeadGunner.itsEnergy, DipoleHeadGunner.itsColor, 0.0f, true);
      // Toggles between 0 and 1, so the shots go up, down, up and so on.
      this.itsFireIndex = this.itsFireIndex != 0 ? 0 : 1;
      this.itsFireTime = Time.time + this.itsInterval;
    }
  }
}
