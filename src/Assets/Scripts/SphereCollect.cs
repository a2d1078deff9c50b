/*
 * Pickup that, when the Player-tagged collider enters its trigger, adds Value to the parent
 * ScoreManager's Score, plays PickupSound and destroys itself.
 */
using UnityEngine;

public class SphereCollect : MonoBehaviour {

	public int Value;
	public AudioClip PickupSound;
	public AudioSource SoundEffectSource;
	
	void Start () {
		SoundEffectSource = GameObject.Find("SoundEffects").GetComponent<AudioSource>();
	}
	
	void Update () {
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			GetComponentInParent<ScoreManager>().Score += Value;
			SoundEffectSource.PlayOneShot(PickupSound);

			Destroy(gameObject);
		}
	}
}
