/*
 * Fires a three-way fan in groups. Start builds fifteen emit points and velocities on a circle,
 * five per group, and Update fires one group of five each itsInterval, cycling through groups 0, 1
 * and 2. The first instance builds the shared tables in local space, and each instance converts
 * them to world space with its own transform. Each bullet gets a small random extra energy.
 */
using System;
using UnityEngine;

[Serializable]
public class CounterBlockGunner : MonoBehaviour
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
  private Vector3[] itsEmitVelocity;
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
    float angle;
    if (!CounterBlockGunner.itsBulletManager)
    {
      CounterBlockGunner.itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
      CounterBlockGunner.itsOffset = new Vector3[15];
      CounterBlockGunner.itsVelocity = new Vector3[15];
      for (int group = 0; group < 3; ++group)
      {
        for (int step = 0; step < 5; ++step)
        {
          int slot = group * 5 + step;
          // Slot group*5+step sits at 148.5 + 30*group + 0.75*step degrees. The three groups
          // centre on 150, 180 and 210 degrees, each spanning 3 degrees; group 1, for example,
          // runs from 178.5 to 181.5.
          angle = (148.5f + group * 30f + step * 0.75f) * Mathf.Deg2Rad;
          Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0.0f);
          // The emit point lies 0.65 units from the centre along the direction, and the bullet
          // leaves along it at speed 8.
          CounterBlockGunner.itsOffset[slot] = direction * 0.65f;
          CounterBlockGunner.itsVelocity[slot] = direction * 8f;
        }
      }
      CounterBlockGunner.itsSize = 0.15f;
      CounterBlockGunner.itsEnergy = 2.5f;
      CounterBlockGunner.itsColor = new Color(1f, 1f, 0.0f);
    }
    this.itsEmitPosition = new Vector3[15];
    this.itsEmitVelocity = new Vector3[15];
    for (int index = 0; index < 15; ++index)
    {
      // The offsets and velocities are turned into world space through this block's transform once
      // at start, so the fan follows the block's rotation but not later movement.
      this.itsEmitPosition[index] = this.itsTransform.TransformPoint(CounterBlockGunner.itsOffset[index]);
      this.itsEmitVelocity[index] = this.itsTransform.TransformDirection(CounterBlockGunner.itsVelocity[index]);
    }
  }

  public virtual void Update()
  {
    if (this.itsFireTime >= Time.time)
      return;
    // Any index other than 0 or 1 takes the default branch, which fires group 2 and resets the
    // cycle to 0.
    switch (this.itsFireIndex)
    {
      case 0:
        this.SingleShot(0);
        this.SingleShot(1);
        this.SingleShot(2);
        this.SingleShot(3);
        this.SingleShot(4);
        this.itsFireIndex = 1;
        break;
      case 1:
        this.SingleShot(5);
        this.SingleShot(6);
        this.SingleShot(7);
        this.SingleShot(8);
        this.SingleShot(9);
        this.itsFireIndex = 2;
        break;
      default:
        this.SingleShot(10);
        this.SingleShot(11);
        this.SingleShot(12);
        this.SingleShot(13);
        this.SingleShot(14);
        this.itsFireIndex = 0;
        break;
    }
    // The next group is timed from the current time, not the previous schedule, so a slow frame
    // delays the rest of the cycle.
    this.itsFireTime = Time.time + this.itsInterval;
  }

  /// <summary>
  /// Fires the precomputed world-space point and velocity for theIndex, which must be from 0 to 14.
  /// </summary>
  private void SingleShot(int theIndex)
  {
    // Energy is 2.5 plus a random 0 to 0.125, drawn per bullet.
    CounterBlockGunner.itsBulletManager.SingleShot(this.itsEmitPosition[theIndex], this.itsEmitVelocity[theIndex], CounterBlockGunner.itsSize, CounterBlockGunner.itsEnergy + UnityEngine.Random.Range(0.0f, 0.125f), CounterBlockGunner.itsColor, 0.0f, true);
  }
}
