/// <summary>
/// Runs the boss core. At Start it spawns the shell, puts the shell under its own former parent,
/// and moves itself inside the shell so it rides along. It also arms BossShieldAction to broadcast
/// BossAwake. While the shell lives, the core copies the shell's velocity; once the shell is gone
/// it swaps face planes and coasts to a stop. Its death triggers GameClear and broadcasts BossDead
/// through the hub.
/// </summary>
[System.Serializable ]
public class BossKernelAction : UnityEngine.MonoBehaviour {
	public		int						itsMaxLife ;
	public		UnityEngine.GameObject		itsShell ;
	public		UnityEngine.GameObject		itsExplosion ;
	[System.NonSerialized ]
	static		GamePlayerController	itsPlayerController ;

	private		UnityEngine.Transform		itsTransform ;
	private		UnityEngine.Transform		itsHub ;
	private		int						itsLife ;
	private		int						itsPhase ;
	private		UnityEngine.GameObject		itsShellInstance ;
	private		UnityEngine.Vector3		itsVelocity ;

	public	virtual void Awake(){
		itsTransform = transform ;
		itsLife = itsMaxLife ;
		itsPhase = 0 ;
		itsVelocity = UnityEngine.Vector3.zero ;
	}
	public	virtual void Start(){
		// Static, so the player controller lookup happens once and every core shares it.
		if( !itsPlayerController )	itsPlayerController = UnityEngine.GameObject.FindWithTag("Player").GetComponent<GamePlayerController>() ;

		itsHub = itsTransform.parent ;
		itsShellInstance = UnityEngine.Object.Instantiate( itsShell, itsTransform.position, UnityEngine.Quaternion.identity ) ;
		itsShellInstance.transform.parent = itsHub ;
		// Order matters: the shell goes under the hub before the core moves into it, and
		// BossShellMotor then looks for the core among the shell's children.
		itsTransform.parent = itsShellInstance.transform ;

		BossShieldAction.itsMessageRequest = true ;
		itsPhase = 1 ;
	}

	public	virtual void Update(){
		switch( itsPhase ){
		case	1:
			if( !itsShellInstance ){
				itsPhase = 2 ;
				itsTransform.Find("FacePlane2").GetComponent<UnityEngine.Renderer>().enabled = true ;
				itsTransform.Find("FacePlane1").GetComponent<UnityEngine.Renderer>().enabled = false ;
				itsTransform.Translate( itsVelocity * UnityEngine.Time.deltaTime ) ;
			}
			else	itsVelocity = itsShellInstance.GetComponent<UnityEngine.Rigidbody>().velocity ;
			break ;
		//	殻が壊れたら減速
		case	2:
			itsTransform.Translate( itsVelocity * UnityEngine.Time.deltaTime ) ;
			// Damping per frame: at a deltaTime of 0.02 the factor is 0.972, so a speed of 1 falls
			// below 0.01 after about 160 frames.
			itsVelocity *= (1.0f - 1.4f*UnityEngine.Time.deltaTime) ;
			if( itsVelocity.magnitude < 0.01f )	itsPhase = 3 ;
			break ;
		}
	}
	public	virtual void ObjectCollided( int theTargetType ){	//	プレイヤーの弾のみ
		if( theTargetType == 5 && itsPhase < 9 ){
			if( 1 < itsLife )	itsLife -- ;
			else{
				itsPhase = 9 ;
				if( itsPlayerController )	itsPlayerController.GameClear() ;
				// Sent to the original parent and all its children, so attachments there start
				// their own delayed explosions.
				itsHub.BroadcastMessage( "BossDead", UnityEngine.SendMessageOptions.DontRequireReceiver ) ;
				UnityEngine.Object.Instantiate( itsExplosion, itsTransform.position, UnityEngine.Quaternion.identity ) ;
				UnityEngine.Object.Destroy( gameObject ) ;
			}
		}
	}
}
