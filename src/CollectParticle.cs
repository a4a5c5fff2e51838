/*
 * Draws the attached particles on the Foreground sorting layer at order 2 and replays them, with
 * their children, on every enable.
 */
using UnityEngine;

public class CollectParticle : MonoBehaviour {

	private ParticleSystem _particleSystem;

	void Awake() {
		_particleSystem = GetComponent<ParticleSystem>();
		
		_particleSystem.GetComponent<Renderer>().sortingLayerName = "Foreground";
		_particleSystem.GetComponent<Renderer>().sortingOrder = 2;
	}
	
	void OnEnable() {
		_particleSystem.Play(true);
	}
}
