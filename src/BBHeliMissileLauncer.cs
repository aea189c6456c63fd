/*
 * Fires a missile from a randomly chosen launch point after a 0.4-second delay, on the space key
 * or MUI_Shoot, while canShoot and isLaucherActive hold.
 */
using UnityEngine;
using System.Collections;

public class BBHeliMissileLauncer : MonoBehaviour
{
		public GameObject missile;
		public AudioClip missileSound;
		public GameObject missileLaunchPoint_1;
		public GameObject missileLaunchPoint_2;
		public GameObject missileLaunchPoint_3;
		public bool isLaucherActive = false;
		bool missileFired = false;
		public bool canShoot = true;

		void MUI_Shoot ()
		{
		if ((canShoot) && (isLaucherActive) && (!missileFired)) {
			StartCoroutine (GunFire());
		}
		}

		void Update ()
		{
				if (Input.GetKeyDown ("space") && (canShoot) && (isLaucherActive) && (!missileFired)) {
						StartCoroutine (GunFire ());
				}
		}

	IEnumerator GunFire ()
	{
		// Set before the wait so repeated triggers during the delay are ignored.
		missileFired = true;
		yield return new WaitForSeconds(.4f);
		Vector3 positionT = missileLaunchPoint_1.transform.position;
		// Integer Range excludes 4, so rnd is 1, 2 or 3.
		int rnd = Random.Range (1, 4);
		switch (rnd) {
		case 1:
			positionT = missileLaunchPoint_1.transform.position;
				break;
		case 2:
			positionT = missileLaunchPoint_2.transform.position;
				break;
		case 3:
			positionT = missileLaunchPoint_3.transform.position;
				break;
			default:
				break;
		}
			
		Instantiate (missile, positionT, transform.rotation);
			// With source volume 0.5 the scale is 2, so the clip plays at full loudness.
			GetComponent<AudioSource> ().PlayOneShot (missileSound, 1 / GetComponent<AudioSource> ().volume);
		missileFired = false;

	}

	void _canShoot (bool canS)
	{
		canShoot = canS;
	}
}
