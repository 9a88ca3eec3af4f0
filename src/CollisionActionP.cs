/*
 * Turns each particle hit on another object into a bullet hit, type 5, on that object's
 * CollisionActionA.
 */
using UnityEngine;

[System.Serializable]
public class CollisionActionP : MonoBehaviour
{
    public void OnParticleCollision (GameObject theOther) {
        theOther.GetComponent <CollisionActionA> ().HitBullet ();
    }
}
