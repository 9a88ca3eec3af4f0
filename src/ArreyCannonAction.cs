/// <summary>
/// Loses one hit point per collision of target type 5 and, on the final hit, spawns its explosion
/// and destroys itself.
/// </summary>
[System.Serializable ]
public class ArreyCannonAction : UnityEngine.MonoBehaviour {
	public		int				itsMaxLife ;
	public		UnityEngine.GameObject	itsExplosion ;

	private		int				itsLife ;
	private		int				itsPhase ;

	public	virtual void Awake(){
		itsLife = itsMaxLife ;
		itsPhase = 0 ;
	}

	public	virtual void ObjectCollided( int theTargetType ){	//	プレイヤーの弾のみ
		if( theTargetType == 5 && itsPhase < 9 ){
			// Phase 9 blocks a second death. With itsMaxLife 3 the third hit destroys it, and a
			// value of 0 or 1 dies on the first hit.
			if( 1 < itsLife )	itsLife -- ;
			else{
				itsPhase = 9 ;
				UnityEngine.Object.Instantiate( itsExplosion, transform.position, UnityEngine.Quaternion.identity ) ;
				UnityEngine.Object.Destroy( gameObject ) ;
			}
		}
	}
}
