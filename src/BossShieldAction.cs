/// <summary>
/// Explodes and destroys itself on its first collision of any target type. The first shield to fall
/// while the static flag is set broadcasts BossAwake to its parent's hierarchy and clears the flag,
/// so one request wakes the boss once.
/// </summary>
[System.Serializable ]
public class BossShieldAction : UnityEngine.MonoBehaviour {
	public		UnityEngine.GameObject		itsExplosion ;
	[System.NonSerialized ]
	public	static		bool	itsMessageRequest ;

	private		int						itsPhase ;

	public	virtual void Awake()	=>	itsPhase = 0 ;

	public	virtual void ObjectCollided( int theTargetType ){
		if( itsPhase < 9 ){
			itsPhase = 9 ;
			UnityEngine.Object.Instantiate( itsExplosion, transform.position, UnityEngine.Quaternion.identity ) ;
			if( itsMessageRequest ){
				itsMessageRequest = false ;
				transform.parent.BroadcastMessage( "BossAwake", UnityEngine.SendMessageOptions.DontRequireReceiver ) ;
			}
			UnityEngine.Object.Destroy( gameObject ) ;
		}
	}
}
