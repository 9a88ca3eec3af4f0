/*
 * Loses a life per bullet hit, type 5, and explodes on the last one: a maximum life of 4 lasts
 * four hits. Phase 9 ignores further hits before the destroy lands.
 */
using UnityEngine;

[System.Serializable]
public class StreamerAction : MonoBehaviour
{
    public int itsMaxLife;
    public GameObject itsExplosion;
    
    private int itsLife;
    private int itsPhase;
    
    public void Awake () {
        itsLife = itsMaxLife;
        itsPhase = 0;
    }
    
    public void ObjectCollided (int theTargetType) {
        if (theTargetType == 5 && itsPhase < 9) {
            if (1 < itsLife) itsLife --;
            else {
                itsPhase = 9;
                Instantiate (itsExplosion, transform.position, Quaternion.identity);
                Destroy (gameObject);
            }
        }
    }
}
