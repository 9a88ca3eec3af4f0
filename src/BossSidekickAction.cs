/*
 * Gives a sidekick hit points against target type 5 and makes it explode by itself after the boss
 * dies. Its Start coroutine polls every 0.2 s in phase 1 until BossDead moves it on. After a
 * random 0.2 to 0.5 s it explodes, unless hits already destroyed it.
 */
using System.Collections ;

[System.Serializable ]
public class BossSidekickAction : UnityEngine.MonoBehaviour {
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
		yield return new UnityEngine.WaitForSeconds( UnityEngine.Random.Range(0.2f,0.5f) ) ;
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
		// Ignored outside phase 1, including before Start runs.
		if( itsPhase == 1 )	itsPhase = 2 ;
	}
}
