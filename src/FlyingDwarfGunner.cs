/*
 * Fires aimed three-shot bursts at the object tagged Player when it is closer than 8 units, within
 * 35 degrees of world -x and in clear sight. A sphere cast must first hit the player's own
 * transform. The velocity is fixed at the first shot, and the two follow-ups come 0.025 s apart on
 * the schedule. A failed check fires nothing and waits itsInterval. The first instance looks up
 * the target once, and all instances share it.
 */
using System;
using UnityEngine;

[Serializable]
public class FlyingDwarfGunner : MonoBehaviour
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
    if (!FlyingDwarfGunner.itsBulletManager)
    {
      FlyingDwarfGunner.itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
      FlyingDwarfGunner.itsTargetTransform = GameObject.FindWithTag("Player").transform;
      FlyingDwarfGunner.itsSpeed = 16f;
      FlyingDwarfGunner.itsSize = 0.25f;
      FlyingDwarfGunner.itsEnergy = 0.5f;
      FlyingDwarfGunner.itsColor = new Color(1f, 1f, 0.0f);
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
      toTarget = FlyingDwarfGunner.itsTargetTransform.position - this.itsEmitPosition;
      distance = toTarget.magnitude;
      if (distance < 8)
      {
        angle = Vector3.Angle(toTarget, -Vector3.right);
        if (angle < 35 && Physics.SphereCast(this.itsEmitPosition, 0.1f, toTarget, out hitInfo, distance))
        {
          // Clear sight means the first hit sits within 0.1 of the player's position, so any
          // obstacle blocks the shot.
          Vector3 hitOffset = hitInfo.transform.position - FlyingDwarfGunner.itsTargetTransform.position;
          if (hitOffset.magnitude < 0.1f)
          {
            willFire = true;
            // The angle is unsigned, so y picks the side. A target at (-5, -1) gives about 11.3
            // degrees and a fire angle of 191.3, which is a velocity of about (-15.7, -3.1) at
            // speed 16.
            if (0 < toTarget.y)
              fireAngle = (180f - angle) * Mathf.Deg2Rad;
            else
              fireAngle = (180f + angle) * Mathf.Deg2Rad;
          }
        }
      }
      if (willFire)
      {
        this.itsEmitVelocity = new Vector3(Mathf.Cos(fireAngle), Mathf.Sin(fireAngle), 0.0f) * FlyingDwarfGunner.itsSpeed;
      }
      else
      {
        this.itsEmitVelocity = -Vector3.right * 10f;
        // A count of 9 fails the check below, which ends the burst with no shot.
        this.itsFireCountShort = 9;
      }
    }
    else
      willFire = true;
    if (willFire)
      FlyingDwarfGunner.itsBulletManager.SingleShot(this.itsTransform.position, this.itsEmitVelocity, FlyingDwarfGunner.itsSize, FlyingDwarfGunner.itsEnergy, FlyingDwarfGunner.itsColor, this.itsFireTime, true);
    if (this.itsFireCountShort < 2)
    {
      ++this.itsFireCountShort;
      // Adding to the schedule instead of the current time keeps follow-ups 0.025 s apart on
      // paper. After a long frame, though, they fire on consecutive frames, at most one per
      // Update.
      this.itsFireTime = this.itsFireTime + 0.025f;
    }
    else
    {
      this.itsFireCountShort = 0;
      this.itsFireTime = Time.time + this.itsInterval;
    }
  }
}
