/// <summary>
/// Fires repeating bursts of yellow bullets from five muzzle points through the shared
/// BulletManager. Each burst sweeps the five points in order, 0.03 s apart, repeats the sweep five
/// times with 0.1 s gaps, and then waits itsInterval seconds. Shared bullet settings live in static
/// fields that the first instance to start fills. Muzzle positions are fixed in world space at
/// Start.
/// </summary>
[System.Serializable ]
public class ArreyCannonGunner : UnityEngine.MonoBehaviour {
	public		float					itsInterval ;
	/// <summary>
	/// Static, so every instance shares one manager and one set of offsets, velocity, size, energy
	/// and colour.
	/// </summary>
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
	private		int					itsEmitIndex ;
	private		int					itsFireCountShort ;
	private		float					itsFireTime ;

	public	virtual void Awake(){
		itsTransform = transform ;
		itsEmitIndex = 0 ;
		itsFireCountShort = 0 ;
		itsFireTime = UnityEngine.Time.time + 2.0f ;
	}
	public	virtual void Start(){
		// Only the first instance to start, or one starting after the manager object has been
		// destroyed, runs this setup; later instances reuse the statics.
		if( !itsBulletManager ){
			itsBulletManager = UnityEngine.GameObject.Find("BulletEmitter").GetComponent<BulletManager>() ;
			itsOffset = new UnityEngine.Vector3[5] ;
			itsOffset[0] = new UnityEngine.Vector3( 0.209413f,	0.33807f,	0.0f ) ;
			itsOffset[1] = new UnityEngine.Vector3( 0.059413f,	0.33807f,	0.0f ) ;
			itsOffset[2] = new UnityEngine.Vector3( -0.090587f,	0.33807f,	0.0f ) ;
			itsOffset[3] = new UnityEngine.Vector3( -0.240587f,	0.33807f,	0.0f ) ;
			itsOffset[4] = new UnityEngine.Vector3( -0.390587f,	0.33807f,	0.0f ) ;
			itsVelocity = new UnityEngine.Vector3( -1.2941f,	4.8296f,	0.0f ) ;
			itsSize = 0.12f ;
			itsEnergy = 2.0f ;
			itsColor = new UnityEngine.Color( 1.0f, 1.0f, 0.0f ) ;
		}
		// Computed once, so moving or turning the cannon after Start does not change where or
		// which way its bullets leave.
		itsEmitPosition = new UnityEngine.Vector3[5] ;
		itsEmitPosition[0] = itsTransform.TransformPoint( itsOffset[0] ) ;
		itsEmitPosition[1] = itsTransform.TransformPoint( itsOffset[1] ) ;
		itsEmitPosition[2] = itsTransform.TransformPoint( itsOffset[2] ) ;
		itsEmitPosition[3] = itsTransform.TransformPoint( itsOffset[3] ) ;
		itsEmitPosition[4] = itsTransform.TransformPoint( itsOffset[4] ) ;
		itsEmitVelocity = itsTransform.TransformDirection( itsVelocity ) ;
	}
	public	virtual void Update(){
		if( itsFireTime < UnityEngine.Time.time ){
			// Update fires at most one shot, because the schedule advances by fixed steps. Slow
			// frames therefore delay shots rather than skip them.
			itsBulletManager.SingleShot( itsEmitPosition[itsEmitIndex],
										itsEmitVelocity,
										itsSize,
										itsEnergy + UnityEngine.Random.Range( 0.0f, 0.125f ),
										itsColor,
										itsFireTime,
										true ) ;

			// Indexes 0 to 3 step on by 0.03 s, and index 4 ends the sweep. Sweep counts 0 to 3
			// add 0.1 s, and count 4 ends the burst, for 25 shots in all.
			if( itsEmitIndex < 4 ){
				itsEmitIndex ++ ;
				itsFireTime += 0.03f ;
			}
			else{
				itsEmitIndex = 0 ;
				if( itsFireCountShort < 4 ){
					itsFireCountShort ++ ;
					itsFireTime += 0.1f ;
				}
				else{
					itsFireCountShort = 0 ;
					itsFireTime = UnityEngine.Time.time + itsInterval ;
				}
			}
		}
	}
}
