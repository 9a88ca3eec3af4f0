/*
 * Fires one bullet along world +x through the shared BulletManager from a fixed point. The first
 * shot comes no sooner than two seconds after Awake, and later shots follow every itsInterval
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class BackCannonGunner : MonoBehaviour
{
  public float itsInterval;
  [NonSerialized]
  private static BulletManager itsBulletManager;
  [NonSerialized]
  private static Vector3 itsVelocity;
  [NonSerialized]
  private static float itsSize;
  [NonSerialized]
  private static float itsEnergy;
  [NonSerialized]
  private static Color itsColor;
  private Transform itsTransform;
  private Vector3 itsEmitPosition;
  private float itsFireTime;

  public virtual void Awake()
  {
    this.itsTransform = this.transform;
    this.itsFireTime = Time.time + 2f;
  }

  public virtual void Start()
  {
    // The statics are shared by every instance, so only the first Start that finds no manager
    // fills them in; later instances reuse those values.
    if (!BackCannonGunner.itsBulletManager)
    {
      BackCannonGunner.itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
      BackCannonGunner.itsVelocity = new Vector3(2.5f, 0.0f, 0.0f);
      BackCannonGunner.itsSize = 0.22f;
      BackCannonGunner.itsEnergy = 8f;
      BackCannonGunner.itsColor = new Color(1f, 1f, 0.0f);
    }
    // The emit point is captured once here, so shots keep leaving this point even if the object
    // moves later.
    this.itsEmitPosition = this.itsTransform.position;
  }

  public virtual void Update()
  {
    if (this.itsFireTime < Time.time)
    {
      BackCannonGunner.itsBulletManager.SingleShot(this.itsEmitPosition, BackCannonGunner.itsVelocity, BackCannonGunner.itsSize, BackCannonGunner.itsEnergy, BackCannonGunner.itsColor, 0.0f, true);
      // The next shot is timed from the current time; with itsInterval at zero or below, a shot
      // goes out every frame.
      this.itsFireTime = Time.time + this.itsInterval;
    }
  }
}
