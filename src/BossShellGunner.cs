/// <summary>
/// Drives three independent guns, each with its own burst count, next-fire time and itsInterval
/// entry. Gun 0 fires ten single shots straight left, 0.03 s apart. Gun 1 fires five volleys of a
/// five-bullet fan, and gun 2 fires five volleys of a seven-bullet fan, both 0.04 s apart. All
/// three stay idle until BossAwake starts them with staggered delays, and the first instance to
/// start fills the static settings.
/// </summary>
[System.Serializable ]
public class BossShellGunner : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Needs at least three entries, one wait per gun, because Update indexes it directly.
	/// </summary>
	public		float[]					itsInterval	=	new float[3] ;
	[System.NonSerialized ]
	static		BulletManager			itsBulletManager ;
	[System.NonSerialized ]
	static		UnityEngine.Vector3[]		itsOffset ;
	[System.NonSerialized ]
	static		UnityEngine.Vector3[]		itsVelocity ;
	[System.NonSerialized ]
	static		float[]					itsSize ;
	[System.NonSerialized ]
	static		float[]					itsEnergy ;
	[System.NonSerialized ]
	static		UnityEngine.Color[]		itsColor ;

	private		UnityEngine.Transform		itsTransform ;
	private		int[]					itsFireCountShort ;
	private		float[]					itsFireTime ;
	private		bool				isCeiling ;

	public	virtual void Awake(){
		itsTransform = transform ;
		itsFireCountShort = new int[3] ;
		itsFireCountShort[0] = 0 ;
		itsFireCountShort[1] = 0 ;
		itsFireCountShort[2] = 0 ;
		itsFireTime = new float[3] ;
		// Infinity keeps each gun silent until BossAwake.
		itsFireTime[0] = float.PositiveInfinity ;
		itsFireTime[1] = float.PositiveInfinity ;
		itsFireTime[2] = float.PositiveInfinity ;
		isCeiling = ( 90 < UnityEngine.Vector3.Angle(itsTransform.up,UnityEngine.Vector3.up) ) ;
	}
	public	virtual void Start(){
		if( !itsBulletManager ){
			itsBulletManager = UnityEngine.GameObject.Find("BulletEmitter").GetComponent<BulletManager>() ;

			// Update adds these offsets to the world position without rotating them, so they stay
			// fixed on the world axes however the shell turns.
			itsOffset = new UnityEngine.Vector3[3] ;
			itsOffset[0] = new UnityEngine.Vector3(	-1.15f,	0.22f,	0.0f ) ;
			itsOffset[1] = new UnityEngine.Vector3(	-1.25f,	0.60f,	0.0f ) ;
			itsOffset[2] = new UnityEngine.Vector3(	-1.10f,	-0.5f,	0.0f ) ;
			// Index 0 is gun 0's straight shot. Indexes 1 to 5 form gun 1's fan and 6 to 12 form
			// gun 2's fan, matching the loop bounds in Update. Fan entries have a length of about
			// 8, for example (-7.30836, -3.25389).
			itsVelocity = new UnityEngine.Vector3[13] ;
			itsVelocity[0] = new UnityEngine.Vector3( -10.00000f,	0.00000f,	0.0f ) ;
			itsVelocity[1] = new UnityEngine.Vector3(  -7.30836f,	-3.25389f,	0.0f ) ;
			itsVelocity[2] = new UnityEngine.Vector3(  -7.65044f,	-2.33900f,	0.0f ) ;
			itsVelocity[3] = new UnityEngine.Vector3(  -7.87846f,	-1.38919f,	0.0f ) ;
			itsVelocity[4] = new UnityEngine.Vector3(  -7.98904f,	-0.41869f,	0.0f ) ;
			itsVelocity[5] = new UnityEngine.Vector3(  -7.98051f,	 0.55805f,	0.0f ) ;
			itsVelocity[6] = new UnityEngine.Vector3(  -7.85302f,	-1.52647f,	0.0f ) ;
			itsVelocity[7] = new UnityEngine.Vector3(  -7.98051f,	-0.55805f,	0.0f ) ;
			itsVelocity[8] = new UnityEngine.Vector3(  -7.98904f,	 0.41869f,	0.0f ) ;
			itsVelocity[9] = new UnityEngine.Vector3(  -7.87846f,	 1.38919f,	0.0f ) ;
			itsVelocity[10] = new UnityEngine.Vector3( -7.65044f,	 2.33900f,	0.0f ) ;
			itsVelocity[11] = new UnityEngine.Vector3( -7.30836f,	 3.25389f,	0.0f ) ;
			itsVelocity[12] = new UnityEngine.Vector3( -6.85734f,	 4.12030f,	0.0f ) ;

			itsSize = new float[3] ;
			itsSize[0] = 0.15f ;
			itsSize[1] = 0.25f ;
			itsSize[2] = 0.25f ;

			itsEnergy = new float[3] ;
			itsEnergy[0] = 2.0f ;
			itsEnergy[1] = 1.0f ;
			itsEnergy[2] = 1.0f ;

			itsColor = new UnityEngine.Color[3] ;
			itsColor[0] = new UnityEngine.Color( 1.0f, 0.8f, 0.6f ) ;
			itsColor[1] = new UnityEngine.Color( 1.0f, 0.8f, 0.0f ) ;
			itsColor[2] = new UnityEngine.Color( 1.0f, 0.8f, 0.0f ) ;
		}
	}
	public	virtual void Update(){
		UnityEngine.Vector3 aPosition = itsTransform.position ;
		int i ;

		if( itsFireTime[0] < UnityEngine.Time.time ){
			itsBulletManager.SingleShot( aPosition + itsOffset[0],
										itsVelocity[0],
										itsSize[0],
										itsEnergy[0] + UnityEngine.Random.Range( 0.0f, 0.125f ),
										itsColor[0],
										0.0f,
										true ) ;
			// Rescheduled from the current time, not the old fire time, so slow frames stretch the
			// gaps. Counts 0 to 8 continue, and the tenth shot ends the burst.
			if( itsFireCountShort[0] < 9 ){
				itsFireCountShort[0] = itsFireCountShort[0] + 1 ;
				itsFireTime[0] = UnityEngine.Time.time + 0.03f ;
			}
			else{
				itsFireCountShort[0] = 0 ;
				itsFireTime[0] = UnityEngine.Time.time + itsInterval[0] ;
			}
		}

		if( itsFireTime[1] < UnityEngine.Time.time ){
			// A volley fires all five fan bullets in the same frame from one point.
			for( i = 1 ; i < 6 ; i ++ )	itsBulletManager.SingleShot( aPosition + itsOffset[1],
																	itsVelocity[i],
																	itsSize[1],
																	itsEnergy[1] + UnityEngine.Random.Range( 0.0f, 0.125f ),
																	itsColor[1],
																	0.0f,
																	true ) ;
			// Five volleys per burst: counts 0 to 3 continue, and the fifth volley resets the
			// count.
			if( itsFireCountShort[1] < 4 ){
				itsFireCountShort[1] = itsFireCountShort[1] + 1 ;
				itsFireTime[1] = UnityEngine.Time.time + 0.04f ;
			}
			else{
				itsFireCountShort[1] = 0 ;
				itsFireTime[1] = UnityEngine.Time.time + itsInterval[1] ;
			}
		}

		if( itsFireTime[2] < UnityEngine.Time.time ){
			// Seven bullets per volley, otherwise timed like gun 1.
			for( i = 6 ; i < 13 ; i ++ )	itsBulletManager.SingleShot( aPosition + itsOffset[2],
																	itsVelocity[i],
																	itsSize[2],
																	itsEnergy[2] + UnityEngine.Random.Range( 0.0f, 0.125f ),
																	itsColor[2],
																	0.0f,
																	true ) ;
			if( itsFireCountShort[2] < 4 ){
				itsFireCountShort[2] = itsFireCountShort[2] + 1 ;
				itsFireTime[2] = UnityEngine.Time.time + 0.04f ;
			}
			else{
				itsFireCountShort[2] = 0 ;
				itsFireTime[2] = UnityEngine.Time.time + itsInterval[2] ;
			}
		}
	}

	public	virtual void BossAwake(){
		itsFireTime[0] = UnityEngine.Time.time + 0.5f ;
		itsFireTime[1] = UnityEngine.Time.time + 0.6f ;
		itsFireTime[2] = UnityEngine.Time.time + 0.7f ;
	}
}
