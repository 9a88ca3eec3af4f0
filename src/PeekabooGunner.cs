/*
 * Fires a three-bullet burst at the Player-tagged object when it is in range and in view. The aim
 * is taken once, at the first shot of the burst, and the second and third shots follow 0.03
 * seconds apart along the same velocity.
 */
using UnityEngine;

public class PeekabooGunner : MonoBehaviour {
	public	float	itsInterval;

	[System.NonSerialized]	private	static	BulletManager	itsBulletManager;
	[System.NonSerialized]	private	static	Transform		itsTargetTransform;
	[System.NonSerialized]	private	static	float			itsSpeed;
	[System.NonSerialized]	private	static	float			itsSize;
	[System.NonSerialized]	private	static	float			itsEnergy;
	[System.NonSerialized]	private	static	Color			itsColor;

	private	Transform	itsTransform;
	private	Vector3		itsEmitPosition;
	private	Vector3		itsEmitVelocity;

	private	int		itsFireCountShort;
	private	float	itsFireTime;

	public void Awake() {
		itsTransform = transform;

		itsFireCountShort = 0;
		itsFireTime = Time.time + 2;
		}

	public void Start() {
		if(!itsBulletManager) {
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();

			// Shared by every gunner and set by whichever gunner starts first.
			itsTargetTransform = GameObject.FindWithTag("Player").transform;

			itsSpeed = 12;
			itsSize = 0.25f;
			itsEnergy = 1.25f;
			itsColor = new Color(1, 1, 0);
			}

		itsEmitPosition = itsTransform.position;
		itsEmitVelocity = -Vector3.right * 10;
		}
		
	public void Update() {
		if(itsFireTime < Time.time) {
			bool isFire;
			if(itsFireCountShort == 0) {
				isFire = false;
				float anAngle = 0;

				itsEmitPosition = itsTransform.position;

				Vector3 aDelta = itsTargetTransform.position - itsEmitPosition;
				float aDistance = aDelta.magnitude;
				// Aims only if the target is within 15 units and within 45 degrees of the -x
				// direction. A 0.1-radius sphere cast along the line must also hit something
				// positioned within 0.1 of the target.
				if(aDistance < 15) {
	 				anAngle = Vector3.Angle(aDelta, -Vector3.right);
					if(anAngle < 45) {
	 					RaycastHit aRaycastHit;
						if(Physics.SphereCast(itsEmitPosition, 0.1f, aDelta, out aRaycastHit, aDistance)) {
				 			if((aRaycastHit.transform.position - itsTargetTransform.position).magnitude < 0.1f) {
	 							isFire = true;

								// Vector3.Angle has no sign, so the vertical side is added back.
								// For example, 30 degrees with the target above gives 150 degrees,
								// and with the target below gives 210.
								if(0 < aDelta.y)							
									anAngle = (180 - anAngle) * Mathf.Deg2Rad;
								else
									anAngle = (180 + anAngle) * Mathf.Deg2Rad;
								}
							}
						}
					}

				if(isFire)
					itsEmitVelocity = new Vector3(Mathf.Cos(anAngle), Mathf.Sin(anAngle), 0) * itsSpeed;
				else {
					itsEmitVelocity = -Vector3.right * 10;
					// A count of 9 fails the check below, so the burst ends with no shot and waits
					// itsInterval.
					itsFireCountShort = 9;
					}
				}
			else
	 			isFire = true;

			if(isFire)
 				itsBulletManager.SingleShot(itsTransform.position, itsEmitVelocity, itsSize, itsEnergy, itsColor, 0, true);

			if(itsFireCountShort < 2) {
				itsFireCountShort++;
				itsFireTime = Time.time + 0.03f;
				}
			else {
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
				}
			}
		}
	
	}
