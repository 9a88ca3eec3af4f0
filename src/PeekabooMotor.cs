/*
 * Loops a body up and back along its local up axis. It holds near its start position, rises about
 * 1.2 units, stops, sinks back to within 0.12, stops, and holds again. Type 5 collisions wear down
 * its life until it explodes.
 */
using UnityEngine;

public class PeekabooMotor : MonoBehaviour {
	
	public	int	itsMaxLife;

	public	GameObject	itsExplosion;
	
	private	Transform	itsTransform;
	private	Rigidbody	itsRigidbody;

	private	Vector3	itsStartPosition;
	private	Vector3	itsMoveSpeed;
	private	int		itsLife;
	private	int		itsPhase;
	private	int		itsMovePhase;
	private	float	itsWaitTime;

	public void Awake() {
		itsTransform = transform;
		itsRigidbody = GetComponent<Rigidbody>();

		itsMoveSpeed = itsTransform.up * 5;
		itsLife = itsMaxLife;
		itsPhase = 0;
		itsMovePhase = 0;

		itsWaitTime = Time.time + 3;
	 	}

	public void Start() {
		itsStartPosition = itsTransform.position;

		itsPhase = 1;
	 	}

	public void FixedUpdate() {
		float aPosition;
		
		// This is the start position in local coordinates; its y becomes more negative as the body
		// rises above it.
		aPosition = itsTransform.InverseTransformPoint(itsStartPosition).y;
		
		switch(itsMovePhase) {
			case 0:
				if(Time.time < itsWaitTime)
					itsRigidbody.AddForce((itsStartPosition - itsTransform.position) * 0.5f);
				else {
					itsMovePhase = 1;
					itsRigidbody.drag = 0;
					}
				break;
				
			case 1:
				// A force of 5 × (1 - local upward speed) with no drag drives that speed toward 1.
				if(-1.2f < aPosition)
					itsRigidbody.AddForce(itsMoveSpeed * (1 - itsTransform.InverseTransformDirection(itsRigidbody.velocity).y));
				else {
					itsMovePhase = 2;
					itsRigidbody.drag = 5;
					}
				break;

			case 2:
				// Drag brakes the body, and the next stage begins once local vertical speed is
				// below 0.1.
				if(Mathf.Abs(itsTransform.InverseTransformDirection(itsRigidbody.velocity).y) < 0.1f) {
					itsMovePhase = 3;
					itsRigidbody.drag = 0;
					}
				break;

			case 3:
				if(aPosition < -0.12f)
					itsRigidbody.AddForce(itsMoveSpeed * (-1 - itsTransform.InverseTransformDirection(itsRigidbody.velocity).y));
				else {
					itsMovePhase = 4;
					itsRigidbody.drag = 10;
					}
				break;
			
			case 4:
				if(Mathf.Abs(itsTransform.InverseTransformDirection(itsRigidbody.velocity).y) < 0.1f) {
					itsMovePhase = 0;
					// Later holds last 1 second instead of the first 3.
					itsWaitTime = Time.time + 1;
					}
				break;
			}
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
