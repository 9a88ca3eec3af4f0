/*
 * Aims at a point ahead of the player on the first shot of each burst, and the other five shots
 * reuse that velocity. The first instance to start sets the bullet manager, target and bullet
 * settings shared by all. Bursts can begin 2 seconds after Awake, and shots within a burst are 0.1
 * seconds apart.
 */
using UnityEngine;

/// <summary>
/// Fires a burst of six aimed shots; if no clear aim is found, fires nothing until the next
/// interval.
/// </summary>
[System.Serializable]
public class SniperGunner : MonoBehaviour
{
    public float itsInterval;
    
    static private BulletManager itsBulletManager;
    static private Transform itsTargetTransform;
    static private GamePlayerController itsTargetController;
    static private float itsSpeed;
    static private float itsSize;
    static private float itsEnergy;
    static private Color itsColor;
    
    private Transform itsTransform;
    private Vector3 itsEmitPosition;
    private Vector3 itsEmitVelocity;
    private int itsFireCountShort;
    private Vector3 itsTargetLastPosition;
    private float itsFireTime;
    
    public void Awake () {
        itsTransform = transform;
        itsFireCountShort = 0;
        itsFireTime = Time.time + 2;
    }
    
    public void Start () {
        if (! itsBulletManager) {
            itsBulletManager = GameObject.Find ("BulletEmitter").GetComponent <BulletManager> ();
            itsTargetTransform = GameObject.FindWithTag ("Player").transform;
            itsTargetController = itsTargetTransform.GetComponent <GamePlayerController> ();
            itsSpeed = 10;
            itsSize = 0.22f;
            itsEnergy = 1.5f;
            itsColor = new Color (1, 1, 0);
        }
        itsEmitPosition = itsTransform.position;
        itsEmitVelocity = - Vector3.right * 10;
        itsTargetLastPosition = itsTargetTransform.position;
    }
    
    public void Update () {
        var aTargetPosition = itsTargetTransform.position;
        var isFire = false;
        var angle = 0.0f;
        
        // itsFireCountShort 0 aims, 1 to 5 repeat that aim; 9 marks a burst with no clear aim, which
        // fires nothing and ends at once.
        if (itsFireTime < Time.time) {
            if (itsFireCountShort == 0) {
                isFire = false;
                if (itsTargetController.IsTargetActive ()) {
                    itsEmitPosition = itsTransform.position;
                    // Speed comes from last frame's position, which is why the last position is
                    // stored at the end of every frame, whether or not it fires.
                    var aTargetVelocity = (aTargetPosition - itsTargetLastPosition) / Time.deltaTime;
                    Vector3 aTargetPredictedPosition;
                    // Above 1 unit per second the aim leads by half the current distance: a target
                    // 8 units away is aimed 4 units further along its heading.
                    if (1 < aTargetVelocity.magnitude)
                        aTargetPredictedPosition = aTargetPosition + aTargetVelocity.normalized * (aTargetPosition - itsEmitPosition).magnitude * 0.5f;
                    else aTargetPredictedPosition = aTargetPosition;
                    var aRelativePosition = aTargetPredictedPosition - itsEmitPosition;
                    var aDistance = aRelativePosition.magnitude;
                    // Fires only when the predicted point is closer than 15 units and within 45
                    // degrees of the local -x axis; the angle takes the sign of local y.
                    if (aDistance < 15) {
                        var aLocalDirection = itsTransform.InverseTransformDirection (aRelativePosition);
                        var aAngle = Vector3.Angle (aLocalDirection, - Vector3.right) * Mathf.Sign (aLocalDirection.y);
                        if (Mathf.Abs (aAngle) < 45) {
                            RaycastHit aHit;
                            // A clear path fires. If the radius 0.1 sphere hits something, the hit
                            // object's origin must lie within 0.1 of the predicted point.
                            if (Physics.SphereCast (itsEmitPosition, 0.1f, aRelativePosition, out aHit, aDistance)) {
                                if ((aHit.transform.position - aTargetPredictedPosition).magnitude < 0.1f) {
                                    isFire = true;
                                    // With no rotation and an angle of 30 degrees upward this
                                    // gives 150 degrees, so the velocity points up and to the left
                                    // at speed 10.
                                    angle = (180 + itsTransform.eulerAngles.z - aAngle) * Mathf.Deg2Rad;
                                }
                            } else {
                                isFire = true;
                                angle = (180 + itsTransform.eulerAngles.z - aAngle) * Mathf.Deg2Rad;
                            }
                        }
                    }
                }
                if (isFire) itsEmitVelocity = new Vector3 (Mathf.Cos (angle), Mathf.Sin (angle), 0) * itsSpeed;
                else {
                    itsEmitVelocity = - Vector3.right * 10;
                    itsFireCountShort = 9;
                }
            } else isFire = true;
            // Shots leave from the current position with a fire time of 0, so no lateness shift is
            // applied.
            if (isFire) itsBulletManager.SingleShot (itsTransform.position, itsEmitVelocity, itsSize, itsEnergy, itsColor, 0, true);
            if (itsFireCountShort < 5) {
                itsFireCountShort ++;
                itsFireTime = Time.time + 0.1f;
            } else {
                itsFireCountShort = 0;
                itsFireTime = Time.time + itsInterval;
            }
        }
        itsTargetLastPosition = aTargetPosition;
    }
}
