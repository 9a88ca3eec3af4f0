/*
 * Reports type 6 to the player's type 1 collider while the player stands within a 2 by 2 box
 * around this object. The player transform is looked up once and shared by all instances.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CollisionActionX : MonoBehaviour
{
    static private Transform itsTargetTransform;
    
    private Transform itsTransform;
    private Bounds itsBounds;
    private CollisionActionA itsTargetAction;
    
    public void Awake () {
        itsTransform = transform;
        itsBounds = new Bounds (itsTransform.position, new Vector3 (2, 2, 1));
        itsTargetAction = null;
    }
    
    public IEnumerator Start () {
        RaycastHit [] theHits = null;
        CollisionActionA theCollisionAction = null;
        if (! itsTargetTransform) itsTargetTransform = GameObject.FindWithTag("Player").transform;
        while (true) {
            // The wait grows with distance: at 10 units it is (10 - 2) / 4 = 2 seconds, and inside
            // 2.08 units it bottoms out at 0.02 seconds.
            yield return new WaitForSeconds (Mathf.Max (((itsTargetTransform.position - itsTransform.position).magnitude - 2) / 4, 0.02f));
            itsBounds.center = itsTransform.position;
            if (itsBounds.Contains (itsTargetTransform.position)) {
                if (! itsTargetAction) {
                    // Casts 2 units along +z from in front of the player and keeps the first
                    // collider of type 1, so later hits skip this search.
                    theHits = Physics.RaycastAll (itsTargetTransform.position + new Vector3 (0, 0, -2), Vector3.forward, 2);
                    if (theHits != null)
                        foreach (var theHit in theHits) {
                            theCollisionAction = theHit.collider.GetComponent <CollisionActionA> ();
                            if (theCollisionAction && theCollisionAction.GetObjectType () == 1) {
                                itsTargetAction = theCollisionAction;
                                break;
                            }
                        }
                }
                if (itsTargetAction) itsTargetAction.HitExtra ();
            }
        }
    }
}
