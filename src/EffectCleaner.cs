/*
 * Waits out its audio clip, or 0.5 seconds without audio, then polls every 0.1 seconds until no
 * children remain and destroys its object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EffectCleaner : MonoBehaviour
{
    public IEnumerator Start () {
        var theAudio = GetComponent <AudioSource> ();
        if (theAudio) yield return new WaitForSeconds (theAudio.clip.length);
        else yield return new WaitForSeconds (0.5f);
        while (0 < transform.childCount) yield return new WaitForSeconds (0.1f);
        Destroy (gameObject);
    }
}
