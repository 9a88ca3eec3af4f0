/*
 * Sprays a curtain of bullets leftward from 17 points spaced 0.05 units apart in a vertical line,
 * reaching 0.4 above and below its starting position. Each burst is seven volleys 0.1 seconds
 * apart, the first 2 seconds after Awake. The first instance to start sets the bullet settings
 * shared by all.
 */
using UnityEngine;

[System.Serializable]
public class StreamerGunner : MonoBehaviour
{
    public float itsInterval;
    
    static private BulletManager itsBulletManager;
    static private Vector3 itsVelocity;
    static private float itsSize;
    static private float itsEnergy;
    static private Color itsColor;

    private Transform itsTransform;
    private Vector3 [] itsEmitPosition;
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
            itsVelocity = - Vector3.right * 4;
            itsSize = 0.12f;
            itsEnergy = 5;
            itsColor = new Color (1, 1, 0);
        }
        itsEmitPosition = new Vector3 [17];
        for (var i = 0; i < 17; i ++) itsEmitPosition[i] = itsTransform.position + Vector3.up * (i - 8) * 0.05f;
    }
    
    public void Update () {
        if (itsFireTime < Time.time) {
            // Volleys alternate rows: 7 even points, 8 odd, 9 even from 0 to 16, and so on back to
            // 7, which gives 56 bullets a burst.
            switch (itsFireCountShort) {
            case 0:
            case 6:
                SingleShot (2);
                SingleShot (4);
                SingleShot (6);
                SingleShot (8);
                SingleShot (10);
                SingleShot (12);
                SingleShot (14);
                break;
            case 1:
            case 3:
            case 5:
                SingleShot (1);
                SingleShot (3);
                SingleShot (5);
                SingleShot (7);
                SingleShot (9);
                SingleShot (11);
                SingleShot (13);
                SingleShot (15);
                break;
            default:
                SingleShot (0);
                SingleShot (2);
                SingleShot (4);
                SingleShot (6);
                SingleShot (8);
                SingleShot (10);
                SingleShot (12);
                SingleShot (14);
                SingleShot (16);
                break;
            }
            if (itsFireCountShort < 6) {
                itsFireCountShort ++;
                // Adding to the scheduled time keeps volleys on a 0.1 second grid whatever the
                // frame rate.
                itsFireTime += 0.1f;
            } else {
                itsFireCountShort = 0;
                itsFireTime = Time.time + itsInterval;
            }
        }
    }
    
    private void SingleShot (int theIndex) {
        // Passing the scheduled time lets the bullet manager move each bullet forward by how late
        // the frame is. The random extra staggers lifetimes by up to 0.125.
        itsBulletManager.SingleShot (itsEmitPosition[theIndex], itsVelocity, itsSize, itsEnergy + Random.Range (0, 0.125f), itsColor, itsFireTime, true);
    }
}
