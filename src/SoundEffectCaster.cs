/*
 * Spawns one instance of the assigned sound-effect prefab when the object starts.
 */
using UnityEngine;

public class SoundEffectCaster : MonoBehaviour {
	public GameObject itsSoundEffect;
		
	public void Start () {
		Instantiate(itsSoundEffect);
	}
}
