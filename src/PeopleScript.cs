/*
 * Moves a character forward while its Walk animation plays; on hitting a climbHurdle2-tagged
 * object it retags itself "climb" and switches to RopeGrabing. While climbing, Update lifts and
 * shrinks it each frame. When it then touches a climbHurdle1 object, it deactivates and logs how
 * many "people"-tagged objects remain.
 */
using UnityEngine;

public class PeopleScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	void OnTriggerEnter(Collider collision)
	{
	}
	void OnCollisionEnter(Collision collision) {
		if (GetComponent<Animation>().IsPlaying("Walk") && collision.gameObject.tag=="climbHurdle2") {
			gameObject.tag = "climb";
			GetComponent<Animation> ().Play ("RopeGrabing");
		}

		if (GetComponent<Animation>().IsPlaying("RopeGrabing")) {
			print ("is playing RopeGrabing");
			if (collision.gameObject.tag=="climbHurdle1") {
				print ("collision CLimbingHieght");
				// Deactivating first keeps this object out of the count, because
				// FindGameObjectsWithTag returns only active objects.
				gameObject.SetActive (false);
				CheckPeopleReached ();
			}
		}
	}

	void CheckPeopleReached(){
		GameObject[] people = GameObject.FindGameObjectsWithTag ("people");
		if (people.Length > 0) {
			Debug.Log ("Remaining People " + people.Length);
		} else {
			Debug.Log ("Remaining People " + people.Length);
		}
	}
	// Update is called once per frame
	void Update () {
		print("Remaining People ");
		if (GetComponent<Animation> ().IsPlaying ("Walk") && gameObject.CompareTag("people")) {
			gameObject.transform.Translate (0, 0, 0.4f);

		} 
		if (GetComponent<Animation>().IsPlaying("RopeGrabing") && gameObject.CompareTag("climb")) {
			gameObject.transform.Translate (0, 2f, 0);
			float scaleValue = 0.15f;
			// Each frame takes 0.15 off every axis, so a scale of 1 reaches zero after about seven
			// frames.
			gameObject.transform.localScale=new Vector3(gameObject.transform.localScale.x-scaleValue,gameObject.transform.localScale.y-scaleValue,gameObject.transform.localScale.z-scaleValue);
		}
	}
}
