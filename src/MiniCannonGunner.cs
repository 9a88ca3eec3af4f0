/*
 * Fires two seven-bullet volleys 0.1 seconds apart through a shared BulletManager, then waits
 * itsInterval before the next pair. The first pair comes 2 seconds after Awake.
 */
using UnityEngine;

public class MiniCannonGunner : MonoBehaviour {
	
	public	float	itsInterval;

	[System.NonSerialized]	private	static	BulletManager	itsBulletManager;
	[System.NonSerialized]	private	static	Vector3[]		itsOffset;
	[System.NonSerialized]	private	static	Vector3[]		itsVelocity;
	[System.NonSerialized]	private	static	float			itsSize;
	[System.NonSerialized]	private	static	float			itsEnergy;
	[System.NonSerialized]	private	static	Color			itsColor;
	
	private	Transform	itsTransform;
	private	Vector3[]	itsEmitPosition;

	private	int		itsFireCountShort;
	private	float	itsFireTime;

	public void Awake() {
		itsTransform = transform;
		
		itsFireCountShort = 0;
		itsFireTime = Time.time + 2;
		}

	public void Start() {
		// The first gunner to start fills the static tables that every instance reads. The check
		// also refills them if the stored manager has been destroyed.
		if(!itsBulletManager) {
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();

			itsOffset = new Vector3[7];
			itsVelocity = new Vector3[7];
			float anAngle;
			Vector3 anOffset;
			for(int i = 0; i < 7; i++) {
	 			// Directions fan out from 177 to 183 degrees. Speed is 5 at the centre (i = 3) and
	 			// 5 × 0.991 = 4.955 at both ends.
	 			anAngle = (177 + i) * Mathf.Deg2Rad;
	 			anOffset = new Vector3(Mathf.Cos(anAngle), Mathf.Sin(anAngle), 0);
				itsOffset[i] = anOffset * 0.1f;
				itsVelocity[i] = anOffset * 5 * (1 - Mathf.Pow(i - 3, 2) * 0.001f);
				}

			itsSize = 0.15f;
			itsEnergy = 3;
			itsColor = new Color(1, 1, 0);
			}			

		itsEmitPosition = new Vector3[7];
		
		// Emit points are computed once here, so they do not follow later movement.
		for(int i = 0; i < 7; i++)
			itsEmitPosition[i] = itsTransform.TransformPoint(itsOffset[i]);
		}

	public void Update() {
		if(itsFireTime < Time.time) {
			SingleShot(0);
			SingleShot(1);
			SingleShot(2);
			SingleShot(3);
			SingleShot(4);
			SingleShot(5);
			SingleShot(6);

			if(itsFireCountShort == 0) {
				itsFireCountShort = 1;
			 	// Adding to itsFireTime instead of Time.time keeps the second volley 0.1 seconds
			 	// after the first was due.
			 	itsFireTime += 0.1f;
			 	}
			else {
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
				}
			}
		}
		
	private void SingleShot(int theIndex) {
		itsBulletManager.SingleShot(itsEmitPosition[theIndex], itsVelocity[theIndex], itsSize, itsEnergy + Random.Range(0.00f, 0.125f), itsColor, itsFireTime, true);
		}

	}
