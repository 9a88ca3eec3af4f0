/*
 * Pooled flyer that stays parked out of view until Sortie places it and gives it a velocity. It
 * then steers leftward along a vertical cosine wave until a collision other than type 2 parks it
 * again.
 */
using UnityEngine;

public class MayflyMotor : MonoBehaviour {
	public	float	itsSpeed;
	public	GameObject	itsExplosion;
	
	private	Transform		itsTransform;
	private	Rigidbody		itsRigidbody;

	private	int			itsOccurrenceId;
	private	int			itsPhase;

	private	float		itsStartTime;
	private	float		itsSpeedAmp;
	private	Vector3		itsBasePosition;
	
	public void Awake() {
		itsTransform = transform;
		itsRigidbody = GetComponent<Rigidbody>();

		itsOccurrenceId = -1;
		itsPhase = 0;
	 	}

	public void FixedUpdate() {
		if(itsPhase == 1) {
			Vector3 aFinalSpeed = new Vector3(
				-itsSpeed, 
				Mathf.Cos((Time.time - itsStartTime) * 7) * itsSpeedAmp,
				0
				);
				
			// Force is ten times the gap between the current velocity and (-itsSpeed, cos(7 ×
			// seconds since Sortie) × itsSpeedAmp, 0).
			itsRigidbody.AddForce((aFinalSpeed - itsRigidbody.velocity) * 10);
			}
		}

	public void Setup(int theId) {
		itsOccurrenceId = theId;
		// Each pool member is parked at its own depth, 100 plus its id behind where it was
		// created.
		itsBasePosition = itsTransform.position - Vector3.forward * (100 + itsOccurrenceId);
		}

	public void Sortie(Vector3 thePosition, Vector3 theVelocity) {
		itsStartTime = Time.time;

		// A recycled member that is still in flight explodes where it is before it is moved.
		if(itsPhase == 1) {
			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);

			itsRigidbody.isKinematic = true;
			}

		itsTransform.position = thePosition;
		itsRigidbody.isKinematic = false;
		itsRigidbody.velocity = theVelocity;

		itsSpeedAmp = theVelocity.y;

		itsPhase = 1;
		}
		
	public void ObjectCollided(int theTargetType) {
		if(theTargetType != 2 && itsPhase < 2) {
			itsPhase = 2;

			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
			
			itsRigidbody.isKinematic = true;
			itsTransform.position = itsBasePosition;
			}
		}
		
	}
