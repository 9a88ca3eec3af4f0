/*
 * Gives a boss attachment hit points against target type 5 and also makes it explode on its own
 * after the boss dies. Start is a coroutine that idles in phase 1 until BossDead moves it on. It
 * then waits a random 0.1 to 0.4 s before exploding.
 */
using System.Collections ;

[System.Serializable ]
public class BossCoveringAction : UnityEngine.MonoBehaviour {
	public		int				itsMaxLife ;
	public		UnityEngine.GameObject	itsExplosion ;

	private		int				itsLife ;
	private		int				itsPhase ;

	public	virtual void Awake(){
		itsLife = itsMaxLife ;
		itsPhase = 0 ;
	}
	public	virtual IEnumerator Start(){
		itsPhase = 1 ;
		while( itsPhase == 1 )	yield return new UnityEngine.WaitForSeconds( 0.2f ) ;
		yield return new UnityEngine.WaitForSeconds( UnityEngine.Random.Range(0.1f,0.4f) ) ;
		// Phase 9 means hits already destroyed it during the delay, so it does not explode twice.
		if( itsPhase < 9 ){
			itsPhase = 9 ;
			UnityEngine.Object.Instantiate( itsExplosion, transform.position, UnityEngine.Quaternion.identity ) ;
			UnityEngine.Object.Destroy( gameObject ) ;
		}
	}

	public	virtual void ObjectCollided( int theTargetType ){	//	プレイヤーの弾のみ
		if( theTargetType == 5 && itsPhase < 9 ){
			if( 1 < itsLife )	itsLife -- ;
			else{
				itsPhase = 9 ;
				UnityEngine.Object.Instantiate( itsExplosion, transform.position, UnityEngine.Quaternion.identity ) ;
				UnityEngine.Object.Destroy( gameObject ) ;
			}
		}
	}

	public	virtual void BossDead(){
		// Only phase 1 reacts, so a BossDead that arrives before Start has run is ignored.
		if( itsPhase == 1 )	itsPhase = 2 ;
	}
}
