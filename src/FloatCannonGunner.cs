/*
 * Every itsInterval, after a two-second start delay, fires nineteen small bullets at once from the
 * object's current position. They spread in a fan opening toward world -x. The first instance
 * builds the fan's velocities in Start, and all instances share them.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatCannonGunner : MonoBehaviour
{
  public float itsInterval;
  [NonSerialized]
  private static BulletManager itsBulletManager;
  [NonSerialized]
  private static Vector3[] itsVelocity;
  [NonSerialized]
  private static float itsSize;
  [NonSerialized]
  private static float itsEnergy;
  [NonSerialized]
  private static Color itsColor;
  private Transform itsTransform;
  private float itsFireTime;

  public virtual void Awake()
  {
    this.itsTransform = this.transform;
    this.itsFireTime = Time.time + 2f;
  }

  public virtual void Start()
  {
    float angle;
    if (!FloatCannonGunner.itsBulletManager)
    {
      FloatCannonGunner.itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
      FloatCannonGunner.itsVelocity = new Vector3[19];
      for (int index = 0; index < 19; ++index)
      {
        // Indices 0 to 18 give 135 to 225 degrees in steps of 5, so index 9 points straight along
        // -x; each bullet moves at speed 5.
        angle = (135 + index * 5) * Mathf.Deg2Rad;
        FloatCannonGunner.itsVelocity[index] = new Vector3(Mathf.Cos(angle) * 5f, Mathf.Sin(angle) * 5f, 0.0f);
      }
      FloatCannonGunner.itsSize = 0.11f;
      FloatCannonGunner.itsEnergy = 1.5f;
      FloatCannonGunner.itsColor = new Color(1f, 1f, 0.0f);
    }
  }

  public virtual void Update()
  {
    if (this.itsFireTime >= Time.time)
      return;
    // The velocities are world vectors, so the fan ignores the object's rotation.
    foreach (Vector3 velocity in FloatCannonGunner.itsVelocity)
    {
      // Energy is 1.5 plus a random 0 to 0.125, drawn per bullet.
      FloatCannonGunner.itsBulletManager.SingleShot(this.itsTransform.position, velocity, FloatCannonGunner.itsSize, FloatCannonGunner.itsEnergy + UnityEngine.Random.Range(0.0f, 0.125f), FloatCannonGunner.itsColor, 0.0f, true);
    }
    this.itsFireTime = Time.time + this.itsInterval;
  }
}
