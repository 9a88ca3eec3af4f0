/*
 * Emits every gunner's bullets as particles and drops those that cannot reach a 17 by 13 box. A
 * coroutine re-centres that box on the player every 0.1 seconds, so culling can lag the player by
 * one refresh.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BulletManager : MonoBehaviour
{
    private ParticleEmitter itsEmitter;
    private Transform itsPlayerTransform;
    private Vector3 itsPlayerPosition;
    private Bounds itsPlayerBounds;
    private Vector3 [] itsScaleTable;
    
    public void Awake () {
        itsEmitter = GetComponent <ParticleEmitter> ();
        itsPlayerBounds = new Bounds (Vector3.zero, new Vector3 (17, 13, 1));
        // Entry i is 8.5 and 6.5 each over itself plus (i + 1) * 0.4. SingleShot indexes it by
        // energy times ten, so energy must stay below 15.
        itsScaleTable = new Vector3 [150];
        for (var i = 0; i < 150; i ++) itsScaleTable[i] = new Vector3 (8.5f / (8.5f + (i + 1) * 0.4f), 6.5f / (6.5f + (i + 1) * 0.4f), 1);
    }
    
    public IEnumerator Start () {
        itsPlayerTransform = GameObject.FindWithTag ("Player").transform;
        while (true) {
            itsPlayerPosition = itsPlayerTransform.position;
            itsPlayerBounds.center = itsPlayerPosition;
            yield return new WaitForSeconds (0.1f);
        }
    }
    
    public void SingleShot (Vector3 thePosition, Vector3 theVelocity, float theSize, float theEnergy, Color theColor, float theTime, bool theCulling) {
        var aVisibility = true;
        if (theCulling && ! itsPlayerBounds.Contains (thePosition)) {
            var aPosition = thePosition + theVelocity * theEnergy;
            var aScale = itsScaleTable[Mathf.FloorToInt (theEnergy * 10)];
            // For energy 1.5 the entry is 15, about (0.57, 0.50), which pulls the end point toward
            // the player. The ray must reach the box within this vector's length or the bullet is
            // not emitted.
            var aExt = Vector3.Scale (aPosition - itsPlayerPosition, aScale) - (thePosition - itsPlayerPosition);
            var aDistance = 0.0f;
            if (itsPlayerBounds.IntersectRay (new Ray (thePosition, aExt), out aDistance)) {
                if (aExt.magnitude < aDistance) aVisibility = false;
            } else aVisibility = false;
        }
        // A positive fire time moves the bullet along its velocity by how late this frame is.
        if (aVisibility) itsEmitter.Emit (0 < theTime ? thePosition + theVelocity * (Time.time - theTime) : thePosition, theVelocity, theSize, theEnergy, theColor);
    }
    
    public void FieldClear () {
        itsEmitter.ClearParticles ();
    }
}
