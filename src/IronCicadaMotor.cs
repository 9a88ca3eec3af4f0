using UnityEngine;

/// <summary>
/// The player's ship: the arrow keys move it; on Start it hands itself to the camera to follow.
/// </summary>
public class IronCicadaMotor : MonoBehaviour {
	public	float	itsSpeed;

	private	Transform	itsTransform;

	public void Awake() {
		itsTransform = transform;
		}

	public void Start() {
		Camera.main.GetComponent<ObjectFollower>().SetTarget(itsTransform);
		}

	public void FixedUpdate() {
		itsTransform.position += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0) * itsSpeed * Time.deltaTime;
		}

	}
