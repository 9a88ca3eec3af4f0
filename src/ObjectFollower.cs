using UnityEngine;

/// <summary>
/// On the main camera: keeps the camera and its owner, the Player object, on the deployed ship,
/// and tells the owner when the ship is lost.
/// </summary>
public class ObjectFollower : MonoBehaviour {
	private Transform itsTransform;
	private GamePlayerController itsOwner;
	private Transform itsOwnerTransform;
	private Transform itsTarget;
	private bool isFollowing;
	
	public void Awake () {
		itsTransform = transform;
		isFollowing = false;
	}
	
	public void Update () {
		if (isFollowing) {
			if (itsTarget) {
				Vector3 targetPosition = itsTarget.position;
				itsTransform.position = new Vector3(targetPosition.x, targetPosition.y, itsTransform.position.z);
				itsOwnerTransform.position = new Vector3(targetPosition.x, targetPosition.y, itsOwnerTransform.position.z);
			}
			else {
				isFollowing = false;
				itsOwner.TargetLost();
			}
		}
	}
	
	public void SetOwner (GamePlayerController theOwner) {
		itsOwner = theOwner;
		itsOwnerTransform = theOwner.transform;
	}
	
	public void SetTarget (Transform theTarget) {
		itsTarget = theTarget;
		isFollowing = true;
	}
	
	/// <summary>
	/// Ends the round's ship without counting it as lost.
	/// </summary>
	public void DestroyTarget () {
		if (itsTarget) Destroy(itsTarget.gameObject);
		itsTarget = null;
		isFollowing = false;
	}
}
