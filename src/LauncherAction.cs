/*
 * Builds a stack of four Mayfly0 pieces on a rising child guide, then fires repeated bursts of
 * five launches. Each launch animates the one reusable Mayfly1 and then hands its position to a
 * pooled MayflyMotor through Sortie. Phases 1 to 4 build the stack, phase 5 holds for a set time
 * and phase 6 launches. A separate launch index from 0 to 4 tracks the launch in progress.
 */
using UnityEngine;

public class LauncherAction : MonoBehaviour {

	public	GameObject	itsMayfly0;
	public	GameObject	itsMayfly1;
	public	GameObject	itsMayfly3;
	public	float			itsInterval;
	public	int				itsMaxLife;
	public	GameObject	itsExplosion;
	
	/// <summary>
	/// Shared by all launchers and filled only by the first Awake. Entry i is applied once the
	/// launch has run longer than timing i, so the face hub turns at 0, 0.04, 0.14 and 0.24
	/// seconds.
	/// </summary>
	[System.NonSerialized]	private	static	Vector3[]	itsLaunchEulerTable;
	[System.NonSerialized]	private	static	float[]		itsLaunchTimingTable;

	private	Transform		itsTransform;
	private	Transform		itsParent;
	private	Transform		itsLaunchGuide;
	private	Transform		itsLaunchTop;
	private	int			itsPhase;
	private	int			itsLife;
	private	float		itsHoldTime;
	private	int			itsLaunchCountShort;

	private	GameObject	itsMayfly1Instance;
	private	float			itsLaunchTime;
	private	int			itsLaunchIndex;
	private	Vector3		itsLaunchSpeed;

	private	MayflyMotor[]	itsMayfly3Table;	
	private	int			itsMayfly3Index;
	private	bool		itsMayfly3Mode;

	public void Awake() {
		if(itsLaunchEulerTable == null) {
			itsLaunchEulerTable = new Vector3[4];
			itsLaunchEulerTable[0] = new Vector3(0, 0, 0);
			itsLaunchEulerTable[1] = new Vector3(120, 0, 0);
			itsLaunchEulerTable[2] = new Vector3(240, 0, 0);
			itsLaunchEulerTable[3] = new Vector3(0, 0, 0);
			
			itsLaunchTimingTable = new float[4];
			itsLaunchTimingTable[0] = 0;
			itsLaunchTimingTable[1] = 0.04f;
			itsLaunchTimingTable[2] = 0.14f;
			itsLaunchTimingTable[3] = 0.24f;
			}

		itsTransform = transform;
		itsPhase = 0;
		itsLife = itsMaxLife;
		itsHoldTime = Mathf.Infinity;
		itsLaunchCountShort = 0;

		// A value of 4 means no launch is running, and Update starts one by setting it to 0.
		itsLaunchIndex = 4;

		// Ring of 50 motors: the first 50 launches create them, and later launches reuse them in
		// order.
		itsMayfly3Table = new MayflyMotor[50];
		itsMayfly3Index = 0;
		itsMayfly3Mode = true;
		}

	public void Start() {
		itsParent = itsTransform.parent;

		itsLaunchGuide = new GameObject("LaunchGuide").transform;
		itsLaunchGuide.parent = itsTransform;
		itsLaunchGuide.localPosition = new Vector3(0, -0.75f, 0);
		itsLaunchGuide.localRotation = Quaternion.identity;

		// The single Mayfly1 is parked 50 units back along z whenever it is not being launched.
		itsMayfly1Instance = Instantiate(itsMayfly1, itsTransform.position + new Vector3(0, 0, -50), Quaternion.identity);
		itsMayfly1Instance.transform.parent = itsTransform;

		itsLaunchSpeed = itsTransform.TransformDirection(new Vector3(-2.4f, 1, 0));

		itsPhase = 1;
		}

	public void Update() {
		GameObject anInstance = null;

		if(itsPhase < 5) {
			// The guide starts at -0.75 and rises at 0.75 per second, and each stack step waits
			// for it to pass -1 + 0.25 × phase. Phase 1 fires at once and phase 4 fires at 0, with
			// the pieces placed at guide-local y 0.375 down to -0.375.
			if(-1 + 0.25f * itsPhase <= itsLaunchGuide.localPosition.y) {
				anInstance = Instantiate(itsMayfly0, itsLaunchGuide.TransformPoint(new Vector3(0, 0.625f - 0.25f * itsPhase, 0)), Quaternion.identity);
				anInstance.transform.parent = itsLaunchGuide;

				if(itsPhase == 1) itsLaunchTop = anInstance.transform;
			
				itsPhase++;
				}

			if(itsPhase < 5)
				itsLaunchGuide.Translate(Vector3.up * 0.75f * Time.deltaTime);
			else {
				itsLaunchGuide.localPosition = Vector3.zero;
				itsHoldTime = Time.time + 2;
				}
			}
		else {
			// This block does not check the phase, so the launch started by the fifth launch of a
			// burst finishes while phase 5 holds.
			if(itsLaunchIndex < 4) {
				if(itsLaunchTimingTable[itsLaunchIndex] < Time.time - itsLaunchTime) {
					itsMayfly1Instance.transform.Find("FacePlaneHub").eulerAngles = itsLaunchEulerTable[itsLaunchIndex];
				 	itsLaunchIndex++;
					}
			
				if(itsLaunchIndex < 4)
					itsMayfly1Instance.transform.Translate(itsLaunchSpeed * Time.deltaTime);
				else {
					itsMayfly1Instance.GetComponent<Collider>().enabled = false;
				
					if(itsMayfly3Mode) {
						itsMayfly3Table[itsMayfly3Index] = Instantiate(itsMayfly3, itsTransform.position, Quaternion.identity).GetComponent<MayflyMotor>();
						itsMayfly3Table[itsMayfly3Index].Setup(itsMayfly3Index);
						itsMayfly3Table[itsMayfly3Index].transform.parent = itsParent;
						}
					
					itsMayfly3Table[itsMayfly3Index].Sortie(itsMayfly1Instance.transform.position, itsLaunchSpeed);
				
					// After index 49 the index wraps to 0 and creation stops, so the next Sortie
					// reuses the oldest motor even if it is still flying.
					if(itsMayfly3Index < 49)
						itsMayfly3Index++;
					else {
					 	itsMayfly3Index = 0;
					 	itsMayfly3Mode = false;
					 	}
					
					itsMayfly1Instance.transform.position = itsTransform.position + new Vector3(0, 0, -50);
					}
				}

			if(itsPhase == 5) {
				if(itsHoldTime < Time.time) {
					itsLaunchCountShort = 0;
					itsPhase = 6;
				 	}
				}
			else {
				if(0.25f <= itsLaunchGuide.localPosition.y) {
					// A launch starts only when none is running. The guide then drops by 0.25, so
					// the next launch must wait for it to climb back at 1 per second.
					if(3 < itsLaunchIndex) {
						itsMayfly1Instance.transform.position = itsLaunchTop.position + itsLaunchGuide.TransformDirection(itsLaunchSpeed * Time.deltaTime);

						Vector3 aLaunchPosition = itsLaunchGuide.localPosition; aLaunchPosition.y = itsLaunchGuide.localPosition.y - 0.25f;
						itsLaunchGuide.localPosition = aLaunchPosition;
						itsMayfly1Instance.GetComponent<Collider>().enabled = true;

						itsLaunchCountShort++;

						itsLaunchTime = Time.time;

						itsLaunchIndex = 0;
						}
					}

				if(itsLaunchCountShort < 5)
					itsLaunchGuide.Translate(Vector3.up * Time.deltaTime);
				else {
					itsLaunchGuide.localPosition = Vector3.zero;
					itsHoldTime = Time.time + itsInterval;
				
					itsPhase = 5;
					}
				}
			}
		}

	public void ObjectCollided(int theTargetType) {
		// With itsMaxLife 3, two type 5 hits leave life at 1 and the third destroys the launcher.
		// Phase 9 stops repeated calls from spawning more explosions before Destroy takes effect
		// at the end of the frame.
		if(theTargetType == 5 && itsPhase < 9) {
			if(1 < itsLife)
				itsLife--;
			else {
	 		 	itsPhase = 9;
		 	 	Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
		 	 	Destroy(gameObject);
				}
			}
		}

	}
