using UnityEngine;

/// <summary>
/// Every collision costs the ship damage, whatever its type: 5 an enemy bullet, 6 a close call,
/// else the type of what it touches; after itsMaxLife of them it explodes.
/// </summary>
public class IronCicadaAction : MonoBehaviour {
	public	int			itsMaxLife;

	public	GameObject	itsExplosion;

	private	ScoreManager	itsScoreManager;
	private	int			itsLife;
	private	int			itsPhase;

	public void Awake() {
		itsLife = itsMaxLife;

		itsPhase = 0;
		}

	public void Start() {
		itsScoreManager = GameObject.FindWithTag("Player").GetComponent<ScoreManager>();
		}

	public void ObjectCollided(int theTargetType) {
		if(itsPhase < 9) {
			itsScoreManager.LostScore(1);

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
