/*
 * Toggles particle emission between two phases. After an idle wait it turns emission on, on this
 * object and, with doubleSilencer, on its BlackSmoke child. It turns emission off after an exhaust
 * period. Each phase's next length is drawn at random from its own list of seconds.
 */
using UnityEngine;

public class ScooterExust : MonoBehaviour {

	float currentTime;
	bool exustDone;
	public bool doubleSilencer;
	Transform child;

	int[]exustValues = new int[]{5,3,7,4,6};
	int[]idleValues = new int[]{10,14,16,8,12};
	int exustTime = 5;
	int idleTime = 5;
	// Use this for initialization
	void OnEnable () {
		// Only the exhaust length is reset. The idle wait keeps whatever value was last drawn.
		exustTime = 5;
		currentTime = 0;
		exustDone = false;
		if (doubleSilencer) {
			child = transform.FindChild ("BlackSmoke");
		}
	}
	
	// Update is called once per frame
	void Update () {

		currentTime = currentTime + Time.deltaTime;
		// Ending the idle phase draws the next idle length now, so it applies after the following
		// exhaust phase.
		if (currentTime > idleTime && !exustDone) {
			exustDone = true;
			currentTime = 0;
			idleTime = idleValues [Random.Range (0, idleValues.Length)];
			transform.GetComponent<ParticleSystem> ().enableEmission = true;
			if (doubleSilencer) {
				child.GetComponent<ParticleSystem> ().enableEmission = true;
			}
		}
		if (currentTime > exustTime && exustDone) {
			exustDone = false;
			currentTime = 0;
			exustTime = exustValues [Random.Range (0, exustValues.Length)];
			transform.GetComponent<ParticleSystem> ().enableEmission = false;
			if (doubleSilencer) {
				child.GetComponent<ParticleSystem> ().enableEmission = false;
			}
		}
	
	}
}
