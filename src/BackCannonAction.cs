/// <summary>
/// Loses one hit point per collision of target type 5. On the final hit it spawns its explosion and
/// destroys itself, and it ignores any later hits.
/// </summary>
[System.Serializable ]
public class BackCannonAction : UnityEngine.MonoBehaviour {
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
			if( 1 < itsLife )	itsLife -- ;
			else{
				itsPhase = 9 ;
				// The explosion appears 0.2 units back along the object's local right axis rather
				// than at its centre.
				UnityEngine.Object.Instantiate( itsExplosion, transform.position-transform.right*0.2f, UnityEngine.Quaternion.identity ) ;
				UnityEngine.Object.Destroy( gameObject ) ;
			}
		}
	}
}
