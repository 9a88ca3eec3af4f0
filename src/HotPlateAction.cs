/*
 * Takes itsMaxLife hits of target type 5, then spawns the explosion and destroys the object; other
 * types and hits after phase 9 are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class HotPlateAction : MonoBehaviour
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
    if (theTargetType != 5 || 9 <= this.itsPhase)
      return;
    if (1 < this.itsLife)
    {
      --this.itsLife;
    }
    else
    {
      this.itsPhase = 9;
      // The explosion is placed 0.4 units against the object's up axis and takes its rotation,
      // unlike the others, which spawn unrotated at the centre.
      Instantiate(this.itsExplosion, this.transform.position - this.transform.up * 0.4f, this.transform.rotation);
      Destroy(this.gameObject);
    }
  }
}
