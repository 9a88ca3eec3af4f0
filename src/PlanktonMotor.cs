/*
 * Pooled flyer that stays parked out of view until Sortie places it. It then steers toward a fixed
 * target velocity, with force twice the velocity gap, until a collision other than type 2 parks
 * it.
 */
using UnityEngine;

public class PlanktonMotor : MonoBehaviour {
	public	float	itsSpeed;
	public	GameObject	itsExplosion;
	
	private	Transform		itsTransform;
	private	Rigidbody		itsRigidbody;

	private	int			itsOccurrenceId;
	private	int			itsPhase;

	private	Vector3		itsFinalSpeed;
	private	Vector3		itsBasePosition;
	
	public void Awake() {
		itsTransform = transform;
		itsRigidbody = GetComponent<Rigidbody>();

		itsOccurrenceId = -1;
		itsPhase = 0;
	 	}

	public void FixedUpdate() {
		if(itsPhase == 1)
			itsRigidbody.AddForce((itsFinalSpeed - itsRigidbody.velocity) * 2);
		}

	public void Setup(int theId) {
		itsOccurrenceId = theId;
		itsBasePosition = itsTransform.position - Vector3.forward * (100 + itsOccurrenceId);
		}

	public void Sortie(Vector3 thePosition, Vector3 theVelocity) {
		if(itsPhase == 1) {
			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);

			itsRigidbody.isKinematic = true;
			}

		// The heading swings over time between -0.7854 and 0.7854 rad. The target velocity points
		// left, tilted up to about 45 degrees up or down, with length itsSpeed.
		float anAngle = Mathf.Cos(Time.time * 7) * 0.7854f;
		itsFinalSpeed = new Vector3(-Mathf.Cos(anAngle), Mathf.Sin(anAngle), 0) * itsSpeed;

		itsTransform.position = thePosition;
		itsRigidbody.isKinematic = false;
		itsRigidbody.velocity = theVelocity;
		
		itsPhase = 1;
		}
		
	public void ObjectCollided(int theTargetType) {
		// Only a flying member reacts, so a parked member cannot explode again.
		if(theTargetType != 2 && itsPhase == 1) {
			itsPhase = 2;
			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
			
			itsRigidbody.isKinematic = true;
			itsTransform.position = itsBasePosition;
			}
		}
		
	}
