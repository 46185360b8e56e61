/*
 * When a collider tagged Player enters this object's trigger, plays the collected animation and
 * the sound; each entry replays both.
 */
using UnityEngine;

public class MedallionAnim : MonoBehaviour {

	private Animator animatorMedallion;
	private AudioSource source;

	void Awake() {
		animatorMedallion = GetComponent<Animator>();
		source = GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			animatorMedallion.Play("anim_Medallion_Collected");
			source.Play();
		}
	}
}
