/*
 * Moves the object up and down along its own up axis around its starting point, using forces on
 * its Rigidbody. Start records the start point, waits two seconds, then enables the four-step
 * cycle that FixedUpdate runs: push up, brake, push down, brake, repeat. Hits of target type 5
 * lower its life, and the last one explodes and destroys it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FloatCannonMotor : MonoBehaviour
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
    // The push direction is fixed from the up axis at Awake, with magnitude 10.
    this.itsMoveSpeed = this.itsTransform.up * 10f;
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
    // Until this runs, itsMovePhase is 0, which matches no case, so FixedUpdate applies no force.
    this.itsMovePhase = 1;
    this.itsRigidbody.drag = 0.0f;
  }

  public virtual void FixedUpdate()
  {
    // This is the start point in local space. As the object rises along its up axis the value
    // turns negative, so -0.5 means it has moved 0.5 local units up.
    float startOffset = this.itsTransform.InverseTransformPoint(this.itsStartPosition).y;
    switch (this.itsMovePhase)
    {
      case 1:
        if (startOffset <= -0.5)
        {
          this.itsMovePhase = 2;
          // Drag 5 brakes the object until its vertical speed falls under 0.1, and then the push
          // in the other direction begins.
          this.itsRigidbody.drag = 5f;
          break;
        }
        // The force scales with 1 minus the local upward speed, steering that speed toward 1. At
        // rest the push is 10, at speed 0.5 it is 5, and at speed 1 it is zero.
        this.itsRigidbody.AddForce(this.itsMoveSpeed * (1f - this.itsTransform.InverseTransformDirection(this.itsRigidbody.velocity).y));
        break;
      case 2:
        // This step tests the world y speed, not the local speed used for the push.
        if (Mathf.Abs(this.itsRigidbody.velocity.y) >= 0.1f)
          break;
        this.itsMovePhase = 3;
        this.itsRigidbody.drag = 0.0f;
        break;
      case 3:
        if (startOffset >= 0.5)
        {
          this.itsMovePhase = 4;
          this.itsRigidbody.drag = 5f;
          break;
        }
        // The same steering aims at a local upward speed of -1, so the object heads back down
        // until it is 0.5 below the start.
        this.itsRigidbody.AddForce(this.itsMoveSpeed * (-1f - this.itsTransform.InverseTransformDirection(this.itsRigidbody.velocity).y));
        break;
      case 4:
        if (Mathf.Abs(this.itsRigidbody.velocity.y) >= 0.1f)
          break;
        this.itsMovePhase = 1;
        this.itsRigidbody.drag = 0.0f;
        break;
    }
  }

  public virtual void ObjectCollided(int theTargetType)
  {
    // Phase 9 blocks repeat explosions; phases 0 and 1 both count hits.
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
