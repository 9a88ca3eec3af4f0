/*
 * Emits particle bursts at a given point, scaled by a size factor and optionally skipped when the
 * player is far away. Start caches the player's position every 0.1 seconds, so the culling test in
 * Explosion reads a value up to 0.1 seconds old instead of reading the transform on each call.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ExplosionManager : MonoBehaviour
{
    private ParticleEmitter itsEmitter;
    private Transform itsPlayerTransform;
    private Vector3 itsPlayerPosition;

    public void Awake()
    {
        itsEmitter = GetComponent<ParticleEmitter>();
    }

    public IEnumerator Start()
    {
        itsPlayerTransform = GameObject.FindWithTag("Player").transform;

        for (;;)
        {
            itsPlayerPosition = itsPlayerTransform.position;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Explosion(Vector3 thePosition, float theSize, Vector2 theBias, bool theCullingMode)
    {
        var aVelocity = new Vector3();
        var aPointNum = default(int);
        var aPointSize = default(float);
        var aVisibility = default(bool);
        var s = default(int);

        // The culling box is 28 by 24 units centred on the explosion, and only the x and y of the
        // cached position are tested.
        if (theCullingMode) aVisibility = new Rect(thePosition.x - 14, thePosition.y - 12, 28, 24).Contains(itsPlayerPosition); else aVisibility = true;

        if (aVisibility)
        {
            // The particle count grows with the square of the size: size 0.5 gives 25 particles
            // and size 2 gives 400.
            aPointNum = Mathf.RoundToInt(theSize * theSize * 100);
            aPointSize = Mathf.Sqrt(theSize) * UnityEngine.Random.Range(0.12f, 0.18f);

            for (s = 0; s < aPointNum; ++s)
            {
                // Each particle starts up to 0.35 times the size from the centre and flies outward
                // along the same offset, with the 2D bias added before the 1.5 scale.
                aVelocity = theSize * UnityEngine.Random.insideUnitSphere;
                itsEmitter.Emit(thePosition + aVelocity * 0.35F, (aVelocity + (Vector3)theBias) * 1.5F, aPointSize, UnityEngine.Random.Range(0.3f, 0.5f), Color.white);
            }
        }
    }
}
