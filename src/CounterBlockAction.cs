/*
 * Counts hits of target type 5 down from itsMaxLife, ignoring other types, and on the last hit
 * spawns the explosion prefab at the block and destroys it.
 */
using System;
using UnityEngine;

[Serializable]
public class CounterBlockAction : MonoBehaviour
{
  public int itsMaxLife;
  public GameObject itsExplosion;
  private int itsLife;
  private int itsPhase;

  public virtual void Awake()
  {
    this.itsLife = this.itsMaxLife;
    this.itsPhase = 0;
  }

  public virtual void ObjectCollided(int theTargetType)
  {
    // Phase 9 marks a block already exploding, so calls made before Destroy takes effect spawn no
    // second explosion.
    if (theTargetType != 5 || 9 <= this.itsPhase)
      return;
    // With itsMaxLife 3, the first two hits bring life to 1 and the third destroys the block; a
    // max life of 0 or 1 dies on the first hit.
    if (1 < this.itsLife)
    {
      --this.itsLife;
    }
    else
    {
      this.itsPhase = 9;
      Instantiate(this.itsExplosion, this.transform.position, Quaternion.identity);
      Destroy(this.gameObject);
    }
  }
}
