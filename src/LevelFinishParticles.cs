/*
 * Hides four particle objects on start. Then, each frame, it turns on the two base effects once
 * the player's motor reports the finish platform, and the two burst effects once it reports
 * finished. None are turned off again.
 */
using UnityEngine;

public class LevelFinishParticles : MonoBehaviour {
	public GameObject partSysBase1;	// particle systems
	public GameObject partSysBase2;

	public GameObject partSysBurst1;
	public GameObject partSysBurst2;

	private PlayerMotor playerMotor;

	void Start() {
		playerMotor = GameObject.FindWithTag("Player").GetComponent<PlayerMotor>();

		partSysBase1.SetActive( false );
		partSysBase2.SetActive( false );

		partSysBurst1.SetActive( false );
		partSysBurst2.SetActive( false );
	}

	void Update() {
		if (playerMotor.isOnFinishPlatform) {
			if (partSysBase1.activeSelf == false) {
				partSysBase1.SetActive( true );
			}
			if (partSysBase2.activeSelf == false) {
				partSysBase2.SetActive( true );
			}
		}

		if (playerMotor.isFinished) {
			if (partSysBurst1.activeSelf == false) {
				partSysBurst1.SetActive( true );
			}
			if (partSysBurst2.activeSelf == false) {
				partSysBurst2.SetActive( true );
			}
		}
	}
}
