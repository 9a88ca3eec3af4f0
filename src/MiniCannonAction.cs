/*
 * Gives a cannon a life count that each type 5 collision lowers. The hit that finds life at 1 or
 * less spawns an explosion and destroys the cannon.
 */
using UnityEngine;

public class MiniCannonAction : MonoBehaviour {
	
	public	int				itsMaxLife;

	public	GameObject	itsExplosion;
	
	private	int			itsLife;
	private	int			itsPhase;
	
	public void Awake() {
		itsLife = itsMaxLife;

		itsPhase = 0;
	 	}

	public void ObjectCollided(int theTargetType) {
		if(theTargetType == 5 && itsPhase < 9) {
			if(1 < itsLife)
				itsLife--;
			else {
	 		 	itsPhase = 9;
		 	 	Instantiate(itsExplosion, transform.position, Quaternion.identity);
		 	 	Destroy(gameObject);
				}
			}
		}

	}
