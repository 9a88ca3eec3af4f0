/*
 * Moves the object back and forth along its own up axis around its starting point, using Rigidbody
 * forces and drag. It covers a wider range with stronger force and braking than a motion of 0.5
 * units. Start records the start point and enables the cycle after two seconds, and FixedUpdate
 * then repeats: push up, brake, push down, brake. Hits of target type 5 count down its life until
 * it explodes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FlyingDwarfMotor : MonoBehaviour
{
  public int itsMaxLife;
  public GameObject itsExplosion;
  private Transform itsTransform;
  private Rigidbody itsRigidbody;
  private Vector3 itsStartPosition;
  private Vector3 itsMoveSpeed;
  private int itsLife;
  private int itsPhase;
  private int itsMovePhase;
  private float itsWaitTime;

  public virtual void Awake()
  {
    this.itsTransform = this.transform;
    this.itsRigidbody = this.GetComponent<Rigidbody>();
    // The push direction is fixed from the up axis at Awake, with magnitude 20.
    this.itsMoveSpeed = this.itsTransform.up * 20f;
    this.itsLife = this.itsMaxLife;
    this.itsPhase = 0;
    this.itsMovePhase = 0;
    this.itsWaitTime = Time.time + 3f;
  }

  public virtual IEnumerator Start()
  {
    this.itsStartPosition = this.itsTransform.position;
    this.itsPhase = 1;
    yield return new WaitForSeconds(2f);
    this.itsMovePhase = 1;
    this.itsRigidbody.drag = 0.0f;
  }

  public virtual void FixedUpdate()
  {
    // This value turns negative as the object rises along its up axis; -1.2 means it has risen 1.2
    // local units.
    float startOffset = this.itsTransform.InverseTransformPoint(this.itsStartPosition).y;
    switch (this.itsMovePhase)
    {
      case 1:
        if (startOffset <= -1.2f)
        {
          this.itsMovePhase = 2;
          this.itsRigidbody.drag = 10f;
        }
        else
          this.itsRigidbody.AddForce(this.itsMoveSpeed * (1f - this.itsTransform.InverseTransformDirection(this.itsRigidbody.velocity).y));
        // Returning here acts the same as breaking out of the switch, since nothing follows it.
        return;
      case 2:
        // Drag 10 brakes the object until its world y speed is under 0.5, and then the next push
        // starts.
        if (Mathf.Abs(this.itsRigidbody.velocity.y) >= 0.5)
          break;
        this.itsMovePhase = 3;
        this.itsRigidbody.drag = 0.0f;
        break;
      case 3:
        if (startOffset >= 1.2f)
        {
          this.itsMovePhase = 4;
          this.itsRigidbody.drag = 10f;
          break;
        }
        // The force steers toward a local upward speed of -1. At rest it is 20 against up, until
        // the start point lies 1.2 above the object.
        this.itsRigidbody.AddForce(this.itsMoveSpeed * (-1f - this.itsTransform.InverseTransformDirection(this.itsRigidbody.velocity).y));
        break;
      case 4:
        if (Mathf.Abs(this.itsRigidbody.velocity.y) >= 0.5)
          break;
        this.itsMovePhase = 1;
        this.itsRigidbody.drag = 0.0f;
        break;
    }
  }

  public virtual void ObjectCollided(int theTargetType)
  {
    // Phase 9 ignores hits while the object is being destroyed, so only one explosion spawns.
    if (theTargetType != 5 || 9 <= this.itsPhase)
      return;
    if (1 < this.itsLife)
    {
      --this.itsLife;
    }
    else
    {
      this.itsPhase = 9;
      Instantiate(this.itsExplosion, this.itsTransform.position, Quaternion.identity);
      Destroy(this.gameObject);
    }
  }
}
