/*
 * Launches a plankton along its up axis at each interval after a 3 second hold. It keeps a ring of
 * 100 that it fills once and then reuses in order. Bullet hits wear down its life until it
 * explodes.
 */
using UnityEngine;

[System.Serializable]
public class SprinklerAction : MonoBehaviour
{
    public GameObject itsPlankton;
    public float itsInterval;
    public int itsMaxLife;
    public GameObject itsExplosion;
    
    private Transform itsTransform;
    private Transform itsParent;
    private Vector3 itsCenterPosition;
    private int itsPhase;
    private float itsHoldTime;
    private int itsLife;
    private PlanktonMotor [] itsPlanktonTable;
    private int itsPlanktonIndex;
    private bool itsPlanktonMode;
    
    public void Awake () {
        itsTransform = transform;
        itsPhase = 0;
        // Worked out once here, so later movement of this object does not move the launch point.
        itsCenterPosition = itsTransform.TransformPoint (new Vector3 (0, -0.3f, 0));
        itsHoldTime = Time.time + 3;
        itsLife = itsMaxLife;
        itsPlanktonTable = new PlanktonMotor[100];
        itsPlanktonIndex = 0;
        itsPlanktonMode = true;
    }
    
    public void Start () {
        itsParent = itsTransform.parent;
        itsPhase = 1;
    }
    
    public void Update () {
        if (itsHoldTime < Time.time) {
            if (itsPlanktonMode) {
                itsPlanktonTable[itsPlanktonIndex] = Instantiate (itsPlankton, itsCenterPosition, Quaternion.identity).GetComponent <PlanktonMotor> ();
                itsPlanktonTable[itsPlanktonIndex].Setup (itsPlanktonIndex);
                // Parented to this object's parent rather than to it, so they are not destroyed
                // with it.
                itsPlanktonTable[itsPlanktonIndex].transform.parent = itsParent;
            }
            // The launch point sways up to 0.23 units left and right over time.
            itsPlanktonTable[itsPlanktonIndex].Sortie (itsCenterPosition + new Vector3 (Mathf.Sin (Time.time * 5) * 0.23f, 0, 0), itsTransform.up * 5);
            if (itsPlanktonIndex < 99) itsPlanktonIndex ++;
            else {
                itsPlanktonIndex = 0;
                itsPlanktonMode = false;
            }
            itsHoldTime = Time.time + itsInterval;
        }
    }
    
    public void ObjectCollided (int theTargetType) {
        if (theTargetType == 5 && itsPhase < 9) {
            if (1 < itsLife) itsLife --;
            else {
                itsPhase = 9;
                Instantiate (itsExplosion, itsCenterPosition, itsTransform.rotation);
                Destroy (gameObject);
            }
        }
    }
}
