/// <summary>
/// Moves the boss shell and ties its lifetime to the core inside it. After BossAwake, FixedUpdate
/// swings it up and down between 1.55 units above and below its start height, braking with drag at
/// each end. If the core disappears, the shell explodes 0.2 s later. If hits destroy the shell
/// first, it hands the core to its own parent before dying.
/// </summary>
[System.Serializable ]
public class BossShellMotor : UnityEngine.MonoBehaviour {
	public		int				itsMaxLife ;
	public		UnityEngine.GameObject	itsExplosion ;

	private		UnityEngine.Transform	itsTransform ;
	private		UnityEngine.Rigidbody	itsRigidbody ;
	private		UnityEngine.Transform	itsKernelTransform ;
	private		UnityEngine.Vector3		itsStartPosition ;
	private		float					itsMoveRangeUp ;
	private		float					itsMoveRangeDown ;
	private		UnityEngine.Vector3		itsMoveSpeed ;
	private		int						itsLife ;
	private		int						itsPhase ;
	private		int						itsMovePhase ;
	private		float					itsLifeTime ;

	public	virtual void Awake(){
		itsTransform = transform ;
		itsRigidbody = GetComponent<UnityEngine.Rigidbody>() ;
		itsMoveSpeed = 5.0f * UnityEngine.Vector3.up ;
		itsLife = itsMaxLife ;
		itsPhase = 0 ;
		itsMovePhase = 0 ;
	}
	public	virtual void Start(){
		// Finds the core by child name. A null result makes the shell explode 0.2 s after its
		// first Update.
		itsKernelTransform = itsTransform.Find( "BossKernelPrefab(Clone)" ) ;
		itsStartPosition = itsTransform.position ;
		itsMoveRangeUp = itsStartPosition.y + 1.55f ;
		itsMoveRangeDown = itsStartPosition.y - 1.55f ;
		itsPhase = 1 ;
	}
	public	virtual void Update(){
		switch( itsPhase ){
		case	1:
			if( !itsKernelTransform ){
				itsPhase = 2 ;
				itsLifeTime = UnityEngine.Time.time + 0.2f ;
			}
			break ;
		case	2:
			if( itsLifeTime < UnityEngine.Time.time ){
				itsPhase = 9 ;
				UnityEngine.Object.Instantiate( itsExplosion, itsTransform.position, UnityEngine.Quaternion.identity ) ;
				UnityEngine.Object.Destroy( gameObject ) ;
			}
			break ;
		}
	}
	public	virtual void FixedUpdate(){
		switch( itsMovePhase ){
		case	1:
			// A force of 5 times (1 - vy) drives upward speed toward 1: at vy 0 the push is 5, at
			// vy 0.8 it is 1, and above 1 it pulls back.
			if( itsTransform.position.y < itsMoveRangeUp )	itsRigidbody.AddForce( itsMoveSpeed * (1.0f - itsRigidbody.velocity.y) ) ;
			else{
				itsMovePhase = 2 ;
				itsRigidbody.drag = 2.0f ;
			}
			break ;
		case	2:	//	停止
			// Drag 2 brakes the shell past the top. Once vertical speed drops below 0.1, the shell
			// heads down.
			if( itsRigidbody.velocity.y < 0.1f ){
				itsMovePhase = 3 ;
				itsRigidbody.drag = 0.0f ;
			}
			break ;
		case	3:
			if( itsTransform.position.y > itsMoveRangeDown )	itsRigidbody.AddForce( itsMoveSpeed * (-1.0f - itsRigidbody.velocity.y) ) ;
			else{
				itsMovePhase = 4 ;
				itsRigidbody.drag = 2.0f ;
			}
			break ;
		case	4:	//	停止
			if( -0.1f < itsRigidbody.velocity.y ){
				itsMovePhase = 1 ;
				itsRigidbody.drag = 0.0f ;
			}
			break ;
		}
	}
	public	virtual void ObjectCollided( int theTargetType ){	//	プレイヤーの弾のみ
		if( theTargetType == 5 && itsPhase < 9 ){
			if( 1 < itsLife )	itsLife -- ;
			else{
				itsPhase = 9 ;
				if( itsKernelTransform ){
					// Destroying the shell also destroys its children, so the core moves to the
					// shell's parent first and survives.
					itsKernelTransform.parent = itsTransform.parent ;
					itsKernelTransform = null ;
				}
				UnityEngine.Object.Instantiate( itsExplosion, itsTransform.position, UnityEngine.Quaternion.identity ) ;
				UnityEngine.Object.Destroy( gameObject ) ;
			}
		}
	}
	public	virtual void BossAwake()	=>	itsMovePhase = 1 ;
}
