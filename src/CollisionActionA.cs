/*
 * Reports what this collider touches, as a type number, to the first CollisionActionB on its own
 * object or nearest ancestor. A contact reports once on entry and again every 0.25 seconds while
 * it lasts. Bullet hits arrive as type 5 and area hits as type 6.
 */
using UnityEngine;

[System.Serializable]
public class CollisionActionA : MonoBehaviour
{
    public int itsType;
    
    private CollisionActionB itsSlave;
    private float itsContactTime;
    
    public void Start () {
        var aTransform = transform;
        itsSlave = null;
        while (aTransform) {
            itsSlave = (CollisionActionB)aTransform.GetComponent (typeof (CollisionActionB));
            if (itsSlave) break;
            aTransform = aTransform.parent;
        }
        if (! itsSlave) print ("Slave is not found.");
        itsContactTime = 0;
    }
    
    public void OnCollisionEnter (Collision theCollision) {
        if (itsSlave) {
            var aAction = (CollisionActionA)theCollision.collider.GetComponent (typeof (CollisionActionA));
            if (aAction) itsSlave.CollisionOccured (aAction.GetObjectType ());
        }
    }
    
    public void OnCollisionStay (Collision theCollision) {
        itsContactTime += Time.deltaTime;
        // One timer serves all current contacts, and any exit resets it for all of them.
        if (0.25f < itsContactTime) {
            if (itsSlave) {
                var aAction = (CollisionActionA)theCollision.collider.GetComponent (typeof (CollisionActionA));
                if (aAction) itsSlave.CollisionOccured (aAction.GetObjectType ());
            }
            // Subtracting keeps the surplus, so uneven frames still average one report per 0.25
            // seconds.
            itsContactTime -= 0.25f;
        }
    }
    
    public void OnCollisionExit () {
        itsContactTime = 0;
    }
    
    public void HitBullet () {
        if (itsSlave) itsSlave.CollisionOccured (5);
    }
    
    public void HitExtra () {
        if (itsSlave) itsSlave.CollisionOccured (6);
    }
    
    public int GetObjectType () {
        return itsType;
    }
}
