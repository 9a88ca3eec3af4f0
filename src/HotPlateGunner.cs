/*
 * Every 0.4 s, after a two-second start delay, emits a row of seven slow, dark bullets from points
 * fixed at Start, all moving along the object's up axis. The first instance sets the shared size,
 * energy and colour, while each instance owns its positions and velocity. No inspector interval is
 * used.
 */
using System;
using UnityEngine;

[Serializable]
public class HotPlateGunner : MonoBehaviour
{
  [NonSerialized]
  private static BulletManager itsBulletManager;
  [NonSerialized]
  private static float itsSize;
  [NonSerialized]
  private static float itsEnergy;
  [NonSerialized]
  private static Color itsColor;
  private Transform itsTransform;
  private Vector3[] itsEmitPosition;
  private Vector3 itsEmitVelocity;
  private float itsFireTime;

  public virtual void Awake()
  {
    this.itsTransform = this.transform;
    this.itsFireTime = Time.time + 2f;
  }

  public virtual void Start()
  {
    if (!HotPlateGunner.itsBulletManager)
    {
      HotPlateGunner.itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
      HotPlateGunner.itsSize = 0.15f;
      HotPlateGunner.itsEnergy = 2.5f;
      HotPlateGunner.itsColor = new Color(0.25f, 0.1f, 0.0f);
    }
    // The seven points sit 0.11 apart along world x, from 0.33 left to 0.33 right of the centre.
    // World x is used whatever the rotation, and the points do not follow later movement.
    this.itsEmitPosition = new Vector3[7];
    this.itsEmitPosition[0] = this.itsTransform.position - Vector3.right * 0.33f;
    this.itsEmitPosition[1] = this.itsTransform.position - Vector3.right * 0.22f;
    this.itsEmitPosition[2] = this.itsTransform.position - Vector3.right * 0.11f;
    this.itsEmitPosition[3] = this.itsTransform.position;
    this.itsEmitPosition[4] = this.itsTransform.position + Vector3.right * 0.11f;
    this.itsEmitPosition[5] = this.itsTransform.position + Vector3.right * 0.22f;
    this.itsEmitPosition[6] = this.itsTransform.position + Vector3.right * 0.33f;
    // The velocity is the up axis at Start with speed 0.4, so later rotation does not change it.
    this.itsEmitVelocity = this.itsTransform.up * 0.4f;
  }

  public virtual void Update()
  {
    if (this.itsFireTime >= Time.time)
      return;
    // Each bullet gets energy 2.5 plus a random value from -0.25 to 0.25, giving 2.25 to 2.75,
    // drawn separately for each point.
    HotPlateGunner.itsBulletManager.SingleShot(this.itsEmitPosition[0], this.itsEmitVelocity, HotPlateGunner.itsSize, HotPlateGunner.itsEnergy + UnityEngine.Random.Range(-0.25f, 0.25f), HotPlateGunner.itsColor, 0.0f, true);
    HotPlateGunner.itsBulletManager.SingleShot(this.itsEmitPosition[1], this.itsEmitVelocity, HotPlateGunner.itsSize, HotPlateGunner.itsEnergy + UnityEngine.Random.Range(-0.25f, 0.25f), HotPlateGunner.itsColor, 0.0f, true);
    HotPlateGunner.itsBulletManager.SingleShot(this.itsEmitPosition[2], this.itsEmitVelocity, HotPlateGunner.itsSize, HotPlateGunner.itsEnergy + UnityEngine.Random.Range(-0.25f, 0.25f), HotPlateGunner.itsColor, 0.0f, true);
    HotPlateGunner.itsBulletManager.SingleShot(this.itsEmitPosition[3], this.itsEmitVelocity, HotPlateGunner.itsSize, HotPlateGunner.itsEnergy + UnityEngine.Random.Range(-0.25f, 0.25f), HotPlateGunner.itsColor, 0.0f, true);
    HotPlateGunner.itsBulletManager.SingleShot(this.itsEmitPosition[4], this.itsEmitVelocity, HotPlateGunner.itsSize, HotPlateGunner.itsEnergy + UnityEngine.Random.Range(-0.25f, 0.25f), HotPlateGunner.itsColor, 0.0f, true);
    HotPlateGunner.itsBulletManager.SingleShot(this.itsEmitPosition[5], this.itsEmitVelocity, HotPlateGunner.itsSize, HotPlateGunner.itsEnergy + UnityEngine.Random.Range(-0.25f, 0.25f), HotPlateGunner.itsColor, 0.0f, true);
    HotPlateGunner.itsBulletManager.SingleShot(this.itsEmitPosition[6], this.itsEmitVelocity, HotPlateGunner.itsSize, HotPlateGunner.itsEnergy + UnityEngine.Random.Range(-0.25f, 0.25f), HotPlateGunner.itsColor, 0.0f, true);
    // The next row is timed 0.4 s from the current time, not from the previous schedule.
    this.itsFireTime = Time.time + 0.4f;
  }
}
