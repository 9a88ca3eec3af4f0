/// <summary>
/// Fires an aimed three-shot burst at the player, but only when the shot would clearly reach them.
/// It stays idle until BossAwake and first fires one second later. At the start of each burst it
/// checks range, angle and line of sight; if any check fails, that burst fires nothing and the gun
/// waits itsInterval again. The later two shots reuse the aim taken at the burst's start.
/// </summary>
[System.Serializable ]
public class BossCoveringGunner : UnityEngine.MonoBehaviour {
	public		float					itsInterval ;
	[System.NonSerialized ]
	static		BulletManager			itsBulletManager ;
	[System.NonSerialized ]
	static		UnityEngine.Transform		itsTargetTransform ;
	[System.NonSerialized ]
	static		float					itsSpeed ;
	[System.NonSerialized ]
	static		float					itsSize ;
	[System.NonSerialized ]
	static		float					itsEnergy ;
	[System.NonSerialized ]
	static		UnityEngine.Color			itsColor ;

	private		UnityEngine.Transform		itsTransform ;
	private		UnityEngine.Vector3		itsEmitPosition ;
	private		UnityEngine.Vector3		itsEmitVelocity ;
	private		int					itsFireCountShort ;
	private		float					itsFireTime ;

	public	virtual void Awake(){
		itsTransform = transform ;
		itsFireCountShort = 0 ;
		// Infinity keeps Update from firing until BossAwake sets a real time.
		itsFireTime = float.PositiveInfinity ;
	}
	public	virtual void Start(){
		if( !itsBulletManager ){
			itsBulletManager = UnityEngine.GameObject.Find("BulletEmitter").GetComponent<BulletManager>() ;
			itsTargetTransform = UnityEngine.GameObject.FindWithTag("Player").transform ;
			itsSpeed = 15.0f ;
			itsSize = 0.2f ;
			itsEnergy = 0.7f ;
			itsColor = new UnityEngine.Color( 1.0f, 0.8f, 0.0f ) ;
		}
		itsEmitPosition = itsTransform.position ;
		itsEmitVelocity = -UnityEngine.Vector3.right * 10.0f ;
	}
	public	virtual void Update(){
		UnityEngine.Vector3 toTarget ;
		UnityEngine.RaycastHit hit ;
		float angleDeg = 0.0f ;
		float angleRad = 0.0f ;
		bool hitFlag ;

		if( itsFireTime < UnityEngine.Time.time ){
			if( itsFireCountShort == 0 ){
				hitFlag = false ;
				itsEmitPosition = itsTransform.position ;
				toTarget = itsTargetTransform.position - itsEmitPosition ;

				// The player must be within 10 units and within 30 degrees of straight left. Also,
				// the first thing a sphere cast of radius 0.4 meets must lie within 0.1 of the
				// player's position.
				if( toTarget.magnitude < 10.0f ){
					angleDeg = UnityEngine.Vector3.Angle( toTarget, -UnityEngine.Vector3.right ) ;
					if( angleDeg < 30.0f && UnityEngine.Physics.SphereCast( itsEmitPosition, 0.4f, toTarget, out hit, toTarget.magnitude ) )
						if( (hit.transform.position - itsTargetTransform.position).magnitude < 0.1f ){
							hitFlag = true ;
							// Vector3.Angle is unsigned, so the side comes from toTarget.y.
							// Example: a player 20 degrees above left gives 160 degrees, a
							// velocity of about (-14.1, 5.1).
							if( 0.0f < toTarget.y )	angleRad = (180.0f-angleDeg) * UnityEngine.Mathf.Deg2Rad ;
							else		angleRad = (180.0f+angleDeg) * UnityEngine.Mathf.Deg2Rad ;
						}
				}
				if( hitFlag )	itsEmitVelocity = new UnityEngine.Vector3( UnityEngine.Mathf.Cos(angleRad), UnityEngine.Mathf.Sin(angleRad), 0.0f ) * itsSpeed ;
				else{
					itsEmitVelocity = -UnityEngine.Vector3.right * 10.0f ;
					// Count 9 fails the below-2 test further down, so the burst ends at once with
					// no shot and the long interval starts.
					itsFireCountShort = 9 ;
				}
			}
			else	hitFlag = true ;

			if( hitFlag )	itsBulletManager.SingleShot( itsTransform.position,
													itsEmitVelocity,
													itsSize,
													itsEnergy,
													itsColor,
													itsFireTime,
													true ) ;

			// Counts 0, 1 and 2 each fire, 0.05 s apart, and then the count resets.
			if( itsFireCountShort < 2 ){
				itsFireCountShort ++ ;
				itsFireTime += 0.05f ;
			}
			else{
				itsFireCountShort = 0 ;
				itsFireTime = UnityEngine.Time.time + itsInterval ;
			}
		}
	}

	public	virtual void BossAwake()	=>	itsFireTime = UnityEngine.Time.time + 1.0f ;
}
