/*
 * Fires three bullets at a time from points one unit out along its local -x axis and 15 and 30
 * degrees above it. Each bullet moves at speed 8 along its own line. The first instance to start
 * sets the shared offsets and velocities, and each instance turns them into world space once in
 * Start, so later motion is not followed. Bursts are three volleys 0.05 seconds apart, starting 2
 * seconds after Awake.
 */
using UnityEngine;

[System.Serializable]
public class TriCannonGunner : MonoBehaviour
{
    public float itsInterval;
    
    static private BulletManager itsBulletManager;
    static private Vector3 [] itsOffset;
    static private Vector3 [] itsVelocity;
    static private float itsSize;
    static private float itsEnergy;
    static private Color itsColor;
    
    private Transform itsTransform;
    private Vector3 [] itsEmitPosition;
    private Vector3 [] itsEmitVelocity;
    private int itsFireCountShort;
    private float itsFireTime;
    
    public void Awake () {
        itsTransform = transform;
        itsFireCountShort = 0;
        itsFireTime = Time.time + 2;
    }
    
    public void Start () {
        if (! itsBulletManager) {
            itsBulletManager = GameObject.Find ("BulletEmitter").GetComponent <BulletManager> ();
            itsOffset = new Vector3 [3];
            itsOffset[0] = new Vector3 (-0.866f, 0.5f, 0);
            itsOffset[1] = new Vector3 (-0.9659f, 0.2588f, 0);
            itsOffset[2] = new Vector3 (-1, 0, 0);
            itsVelocity = new Vector3 [3];
            // Each velocity is its offset times 8: for example, 8 * 0.866 is 6.9282 and 8 * 0.5 is
            // 4.
            itsVelocity[0] = new Vector3 (-6.9282f, 4, 0);
            itsVelocity[1] = new Vector3 (-7.7274f, 2.0706f, 0);
            itsVelocity[2] = new Vector3 (-8, 0, 0);
            itsSize = 0.2f;
            itsEnergy = 2.5f;
            itsColor = new Color (1, 1, 0);
        }
        itsEmitPosition = new Vector3 [3];
        itsEmitPosition[0] = itsTransform.TransformPoint (itsOffset[0]);
        itsEmitPosition[1] = itsTransform.TransformPoint (itsOffset[1]);
        itsEmitPosition[2] = itsTransform.TransformPoint (itsOffset[2]);
        itsEmitVelocity = new Vector3 [3];
        itsEmitVelocity[0] = itsTransform.TransformDirection (itsVelocity[0]);
        itsEmitVelocity[1] = itsTransform.TransformDirection (itsVelocity[1]);
        itsEmitVelocity[2] = itsTransform.TransformDirection (itsVelocity[2]);
    }
    
    public void Update () {
        if (itsFireTime < Time.time) {
            // The scheduled time lets the bullet manager make up for a late frame, and energy
            // varies by up to 0.125.
            itsBulletManager.SingleShot (itsEmitPosition[0], itsEmitVelocity[0], itsSize, itsEnergy + Random.Range (0, 0.125f), itsColor, itsFireTime, true);
            itsBulletManager.SingleShot (itsEmitPosition[1], itsEmitVelocity[1], itsSize, itsEnergy + Random.Range (0, 0.125f), itsColor, itsFireTime, true);
            itsBulletManager.SingleShot (itsEmitPosition[2], itsEmitVelocity[2], itsSize, itsEnergy + Random.Range (0, 0.125f), itsColor, itsFireTime, true);
            if (itsFireCountShort < 2) {
                itsFireCountShort ++;
                // This is added to the schedule, not to the current time, so volleys stay 0.05
                // seconds apart.
                itsFireTime += 0.05f;
            } else {
                itsFireCountShort = 0;
                itsFireTime = Time.time + itsInterval;
            }
        }
    }
}
