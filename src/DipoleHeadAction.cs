/*
 * Takes itsMaxLife hits of target type 5, ignoring other types, then spawns the explosion prefab
 * at its position and destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class DipoleHeadAction : MonoBehaviour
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
    // Phase 9 stops a second explosion if more hits arrive before Destroy completes.
    if (theTargetType != 5 || 9 <= this.itsPhase)
      return;
    // A max life of 0 or 1 dies on the first counted hit.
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
