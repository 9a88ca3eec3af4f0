using UnityEngine;

/// <summary>
/// The player's guns: Fire1 fires TriShot, three bullets in a narrow fan forward; Fire2 fires
/// GhostShot, whose emitter collides with enemies only, so it passes through blocks.
/// </summary>
public class IronCicadaGunner : MonoBehaviour {
	public	float	itsInterval;

	[System.NonSerialized]	private	static	Vector3[]	itsTriShotVelocity;
	[System.NonSerialized]	private	static	Vector3		itsGhostShotVelocity;
	[System.NonSerialized]	private	static	Vector3		itsOffset;
	[System.NonSerialized]	private	static	float		itsSize;
	[System.NonSerialized]	private	static	float		itsEnergy;
	[System.NonSerialized]	private	static	Color		itsColor;

	private	Transform		itsTransform;
	private	ParticleEmitter	itsTriShot;
	private	ParticleEmitter	itsGhostShot;
	private	float	itsFireTime;

	public void Awake() {
		if(itsTriShotVelocity == null) {
			// Forward is +x, where the enemies are; the fan spreads 4 degrees to each side.
			itsTriShotVelocity = new Vector3[3];
			for(int i = 0; i < 3; i++)
				itsTriShotVelocity[i] = new Vector3(Mathf.Cos((i - 1) * 4 * Mathf.Deg2Rad), Mathf.Sin((i - 1) * 4 * Mathf.Deg2Rad), 0) * 20;
			itsGhostShotVelocity = Vector3.right * 16;
			itsOffset = new Vector3(0.5f, 0, 0);
			itsSize = 0.2f;
			itsEnergy = 0.6f;
			itsColor = new Color(0.5f, 1, 1);
			}

		itsTransform = transform;
		itsTriShot = itsTransform.Find("TriShot").GetComponent<ParticleEmitter>();
		itsGhostShot = itsTransform.Find("GhostShot").GetComponent<ParticleEmitter>();
		itsFireTime = 0;
		}

	public void Update() {
		if(itsFireTime < Time.time) {
			bool isFire = false;

			if(Input.GetButton("Fire1")) {
				for(int i = 0; i < 3; i++)
					itsTriShot.Emit(itsTransform.position + itsOffset, itsTriShotVelocity[i], itsSize, itsEnergy, itsColor);
				isFire = true;
				}

			if(Input.GetButton("Fire2")) {
				itsGhostShot.Emit(itsTransform.position + itsOffset, itsGhostShotVelocity, itsSize, itsEnergy, itsColor);
				isFire = true;
				}

			// A steady rate while a button is held.
			if(isFire) itsFireTime = Time.time + itsInterval;
			}
		}

	}
