/*
 * Fires aimed three-shot bursts at the object tagged Player, but only when it is in range and in
 * sight. At the start of each burst, Update checks distance, the angle from world -x and a sphere
 * cast for line of sight, then fixes one velocity for the whole burst. The next two shots follow
 * 0.04 s apart. If the check fails, nothing is fired and the burst ends at once, so it waits
 * itsInterval before trying again. The first instance looks up the target once, and all instances
 * share it.
 */
using System;
using UnityEngine;

[Serializable]
public class FatCannonGunner : MonoBehaviour
{
  public float itsInterval;
  [NonSerialized]
  private static BulletManager itsBulletManager;
  [NonSerialized]
  private static Transform itsTargetTransform;
  [NonSerialized]
  private static float itsSpeed;
  [NonSerialized]
  private static float itsSize;
  [NonSerialized]
  private static float itsEnergy;
  [NonSerialized]
  private static Color itsColor;
  private Transform itsTransform;
  private Vector3 itsEmitPosition;
  private Vector3 itsEmitVelocity;
  private int itsFireCountShort;
  private float itsFireTime;

  public virtual void Awake()
  {
    this.itsTransform = this.transform;
    this.itsFireCountShort = 0;
    this.itsFireTime = Time.time + 2f;
  }

  public virtual void Start()
  {
    if (!FatCannonGunner.itsBulletManager)
    {
      FatCannonGunner.itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
      FatCannonGunner.itsTargetTransform = GameObject.FindWithTag("Player").transform;
      FatCannonGunner.itsSpeed = 15f;
      FatCannonGunner.itsSize = 0.25f;
      FatCannonGunner.itsEnergy = 1f;
      FatCannonGunner.itsColor = new Color(1f, 1f, 0.0f);
    }
    this.itsEmitPosition = this.itsTransform.position;
    this.itsEmitVelocity = -Vector3.right * 10f;
  }

  public virtual void Update()
  {
    Vector3 toTarget;
    float distance;
    RaycastHit hitInfo;
    float angle;
    float fireAngle = 0.0f;
    bool willFire;
    if (this.itsFireTime >= Time.time)
      return;
    if (this.itsFireCountShort == 0)
    {
      willFire = false;
      this.itsEmitPosition = this.itsTransform.position;
      toTarget = FatCannonGunner.itsTargetTransform.position - this.itsEmitPosition;
      distance = toTarget.magnitude;
      // Only a target closer than 15 units and within 45 degrees of world -x is considered.
      if (distance < 15)
      {
        angle = Vector3.Angle(toTarget, -Vector3.right);
        if (angle < 45 && Physics.SphereCast(this.itsEmitPosition, 0.1f, toTarget, out hitInfo, distance))
        {
          // The sphere cast counts as clear sight only when the first thing it hits sits within
          // 0.1 of the player's position, so anything in between blocks the shot.
          Vector3 hitOffset = hitInfo.transform.position - FatCannonGunner.itsTargetTransform.position;
          if (hitOffset.magnitude < 0.1f)
          {
            willFire = true;
            // Vector3.Angle is unsigned, so the sign of y picks the side. A target at (-10, 2)
            // gives about 11.3 degrees and a fire angle of 168.7, which is a velocity of about
            // (-14.7, 2.9) at speed 15.
            if (0 < toTarget.y)
              fireAngle = (180f - angle) * Mathf.Deg2Rad;
            else
              fireAngle = (180f + angle) * Mathf.Deg2Rad;
          }
        }
      }
      if (willFire)
      {
        this.itsEmitVelocity = new Vector3(Mathf.Cos(fireAngle), Mathf.Sin(fireAngle), 0.0f) * FatCannonGunner.itsSpeed;
      }
      else
      {
        this.itsEmitVelocity = -Vector3.right * 10f;
        // Setting the count to 9 makes the check below end the burst at once and wait the full
        // interval.
        this.itsFireCountShort = 9;
      }
    }
    else
      willFire = true;
    if (willFire)
      FatCannonGunner.itsBulletManager.SingleShot(this.itsTransform.position, this.itsEmitVelocity, FatCannonGunner.itsSize, FatCannonGunner.itsEnergy, FatCannonGunner.itsColor, 0.0f, true);
    // Counts 0, 1 and 2 each fire one shot, giving three shots 0.04 s apart before the long wait.
    if (this.itsFireCountShort < 2)
    {
      ++this.itsFireCountShort;
      this.itsFireTime = Time.time + 0.04f;
    }
    else
    {
      this.itsFireCountShort = 0;
      this.itsFireTime = Time.time + this.itsInterval;
    }
  }
}
