/// <summary>
/// Fires volleys of five parallel bullets from points spread along the sidekick's local x axis. It
/// stays idle until BossAwake and starts one second later. It then fires three volleys 0.1 s apart
/// every itsInterval seconds. The first instance to start fills the static bullet settings, and the
/// muzzle points and direction are fixed in world space at Start.
/// </summary>
[System.Serializable ]
public class BossSidekickGunner : UnityEngine.MonoBehaviour {
	public		float					itsInterval ;
	[System.NonSerialized ]
	static		BulletManager			itsBulletManager ;
	[System.NonSerialized ]
	static		UnityEngine.Vector3[]		itsOffset ;
	[System.NonSerialized ]
	static		UnityEngine.Vector3		itsVelocity ;
	[System.NonSerialized ]
	static		float					itsSize ;
	[System.NonSerialized ]
	static		float					itsEnergy ;
	[System.NonSerialized ]
	static		UnityEngine.Color			itsColor ;

	private		UnityEngine.Transform		itsTransform ;
	private		UnityEngine.Vector3[]		itsEmitPosition ;
	private		UnityEngine.Vector3		itsEmitVelocity ;
	private		int					itsFireCountShort ;
	private		float					itsFireTime ;

	public	virtual void Awake(){
		itsTransform = transform ;
		itsFireCountShort = 0 ;
		// Infinity keeps Update from firing until BossAwake.
		itsFireTime = float.PositiveInfinity ;
	}
	public	virtual void Start(){
		if( !itsBulletManager ){
			itsBulletManager = UnityEngine.GameObject.Find("BulletEmitter").GetComponent<BulletManager>() ;
			itsOffset = new UnityEngine.Vector3[5] ;
			// Five points 0.125 apart, running from 0.25 to -0.25 on local x, all 0.075 up.
			itsOffset[0] = new UnityEngine.Vector3(	 0.25f,	0.075f,	0.0f ) ;
			itsOffset[1] = new UnityEngine.Vector3(	0.125f,	0.075f,	0.0f ) ;
			itsOffset[2] = new UnityEngine.Vector3(	 0.00f,	0.075f,	0.0f ) ;
			itsOffset[3] = new UnityEngine.Vector3(	-0.125f,	0.075f,	0.0f ) ;
			itsOffset[4] = new UnityEngine.Vector3(	-0.25f,	0.075f,	0.0f ) ;
			itsVelocity = new UnityEngine.Vector3(	0.0f,	5.0f,	0.0f ) ;
			itsSize = 0.2f ;
			itsEnergy = 1.0f ;
			itsColor = new UnityEngine.Color( 1.0f, 0.8f, 0.0f ) ;
		}
		itsEmitPosition = new UnityEngine.Vector3[5] ;
		// Computed once, so later movement of the sidekick does not move the volley.
		itsEmitPosition[0] = itsTransform.TransformPoint( itsOffset[0] ) ;
		itsEmitPosition[1] = itsTransform.TransformPoint( itsOffset[1] ) ;
		itsEmitPosition[2] = itsTransform.TransformPoint( itsOffset[2] ) ;
		itsEmitPosition[3] = itsTransform.TransformPoint( itsOffset[3] ) ;
		itsEmitPosition[4] = itsTransform.TransformPoint( itsOffset[4] ) ;
		// Local up at speed 5, so a sidekick turned upside down fires straight down.
		itsEmitVelocity = itsTransform.TransformDirection( itsVelocity ) ;
	}
	public	virtual void Update(){
		if( itsFireTime < UnityEngine.Time.time ){
			// All five bullets of a volley go out in the same frame with the same velocity and
			// scheduled time.
			itsBulletManager.SingleShot( itsEmitPosition[0],
										itsEmitVelocity,
										itsSize,
										itsEnergy,
										itsColor,
										itsFireTime,
										true ) ;
			itsBulletManager.SingleShot( itsEmitPosition[1],
										itsEmitVelocity,
										itsSize,
										itsEnergy,
										itsColor,
										itsFireTime,
										true ) ;
			itsBulletManager.SingleShot( itsEmitPosition[2],
										itsEmitVelocity,
										itsSize,
										itsEnergy,
										itsColor,
										itsFireTime,
										true ) ;
			itsBulletManager.SingleShot( itsEmitPosition[3],
										itsEmitVelocity,
										itsSize,
										itsEnergy,
										itsColor,
										itsFireTime,
										true ) ;
			itsBulletManager.SingleShot( itsEmitPosition[4],
										itsEmitVelocity,
										itsSize,
										itsEnergy,
										itsColor,
										itsFireTime,
										true ) ;

			// Counts 0 and 1 add 0.1 s, and the third volley resets the count, so each cycle is
			// three volleys.
			if( itsFireCountShort < 2 ){
				itsFireCountShort ++ ;
				itsFireTime += 0.1f ;
			}
			else{
				itsFireCountShort = 0 ;
				// The long wait counts from the current time, while the short gaps step the old
				// schedule forward.
				itsFireTime = UnityEngine.Time.time + itsInterval ;
			}
		}
	}
	public	virtual void BossAwake()	=>	itsFireTime = UnityEngine.Time.time + 1.0f ;
}
