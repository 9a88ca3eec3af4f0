/*
 * Fires a burst of five volleys, 0.05 seconds apart, drawn from a fan of 21 bullet lanes through a
 * shared BulletManager, then waits itsInterval. The first volley comes 2 seconds after Awake.
 */
using UnityEngine;

public class MultiCannonGunner : MonoBehaviour {
	public	float	itsInterval;

	[System.NonSerialized]	private	static	BulletManager	itsBulletManager;
	[System.NonSerialized]	private	static	Vector3[]		itsOffset;
	[System.NonSerialized]	private	static	Vector3[]		itsVelocity;
	[System.NonSerialized]	private	static	float			itsSize;
	[System.NonSerialized]	private	static	float			itsEnergy;
	[System.NonSerialized]	private	static	Color			itsColor;
	
	private	Transform	itsTransform;
	private	Vector3[]	itsEmitPosition;
	private	Vector3[]	itsEmitVelocity;

	private	int		itsFireCountShort;
	private	float	itsFireTime;

	public void Awake() {
		itsTransform = transform;

		itsFireCountShort = 0;
		itsFireTime = Time.time + 2;
		}

	public void Start() {
		// Only the first gunner to start, or one that finds the stored manager destroyed, builds
		// the shared tables.
		if(!itsBulletManager) {
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();

			itsOffset = new Vector3[21];
			itsVelocity = new Vector3[21];
			float anAngle;
			for(int i = 0; i < 21; i++) {
	 			// Index 0 points at 165 degrees and each step is 3 degrees lower, down to 105 at
	 			// index 20. Offsets lie 0.8 from the centre and velocities have magnitude 4.
	 			anAngle = (165 - i * 3) * Mathf.Deg2Rad;
				itsOffset[i] = new Vector3(Mathf.Cos(anAngle) * 0.8f, Mathf.Sin(anAngle) * 0.8f, 0);
				itsVelocity[i] = itsOffset[i] * 5;
				}

			itsSize = 0.1f;
			itsEnergy = 2;
			itsColor = new Color(1, 1, 0);
			}			

		itsEmitPosition = new Vector3[21];
		itsEmitVelocity = new Vector3[21];
		// Converted to world space once, so a cannon moved or turned after Start keeps firing from
		// its old pose.
		for(int i = 0; i < 21; i++) {
			itsEmitPosition[i] = itsTransform.TransformPoint(itsOffset[i]);
			itsEmitVelocity[i] = itsTransform.TransformDirection(itsVelocity[i]);
			}
		}

	public void Update() {
		if(itsFireTime < Time.time) {
			// Counts 0 and 4 fire the nine even indices 2 to 18, counts 1 and 3 fire the ten odd
			// indices 1 to 19, and count 2 fires all eleven even indices 0 to 20. That gives 49
			// bullets per burst.
			switch(itsFireCountShort) {
				case 0:
				case 4:
 					SingleShot(2);
 					SingleShot(4);
 					SingleShot(6);
 					SingleShot(8);
 					SingleShot(10);
 					SingleShot(12);
 					SingleShot(14);
 					SingleShot(16);
 					SingleShot(18);
					break;
					
				case 1:
				case 3:
 					SingleShot(1);
 					SingleShot(3);
 					SingleShot(5);
 					SingleShot(7);
 					SingleShot(9);
 					SingleShot(11);
 					SingleShot(13);
 					SingleShot(15);
 					SingleShot(17);
 					SingleShot(19);
					break;
					
				default:
 					SingleShot(0);
 		 			SingleShot(2);
 					SingleShot(4);
 					SingleShot(6);
 					SingleShot(8);
 					SingleShot(10);
 					SingleShot(12);
 					SingleShot(14);
 					SingleShot(16);
 					SingleShot(18);
 					SingleShot(20);
					break;
				}

			if(itsFireCountShort < 4) {
				itsFireCountShort++;
				itsFireTime = Time.time + 0.05f;
				}
			else {
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
				}
			}
		}
		
	private void SingleShot(int theIndex) {
		itsBulletManager.SingleShot(itsEmitPosition[theIndex], itsEmitVelocity[theIndex], itsSize, itsEnergy + Random.Range(0.00f, 0.125f), itsColor, 0, true);
		}

	}
