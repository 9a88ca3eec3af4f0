/*
 * Starts an explosion here through a shared manager, found once by object name, with the bias
 * turned into world space. It then destroys its object when its sound ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplosionAction : MonoBehaviour
{
    public float itsSize;
    public Vector2 itsBias;
    
    static private ExplosionManager itsExplosionManager;
    
    public IEnumerator Start () {
        if (! itsExplosionManager) itsExplosionManager = GameObject.Find ("ExplosionEmitter").GetComponent <ExplosionManager> ();
        var theTransform = transform;
        itsExplosionManager.Explosion (theTransform.position, itsSize, theTransform.TransformDirection (itsBias), true);
        var theAudio = GetComponent <AudioSource> ();
        // Clip length over pitch: a 2 second clip at pitch 0.5 lasts 4 seconds, plus 0.1 gives 4.1
        // seconds.
        yield return new WaitForSeconds ((theAudio ? theAudio.clip.length / theAudio.pitch : 0) + 0.1f);
        Destroy (gameObject);
    }
}
