/*
 * Unity UI callbacks that pass slider and button input to a helicopter script. The slider value
 * sets the forward value v_2 and the velocity-loss flag, and scales a turning limit from 500.
 * Other handlers reset the slider, set turn and movement inputs, and play a muzzle flash with a
 * missile sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragHandler : MonoBehaviour
{
	public Slider sl;
	public BBHelicopterScript heliScript;
	public GameObject missile;
	public SmoothFollowOld cam1;
	private Camera aimcam;
	public ParticleSystem MuzzleFlash;
    public AudioClip missileSound;

	private float oldvalue;
	/// <summary>
	/// Full-slider turning limit, set in Start before any slider callback scales it.
	/// </summary>
	private float rotation_limit;
	void Start()
	{
		rotation_limit = 500f;
	}

	void Update()
	{
		
	}

	public void copteraccelrator()
	{
		// Both branches copy the slider value; only a negative value flags the helicopter as
		// losing velocity.
		if (sl.value >= 0)
		{
			heliScript.v_2 = sl.value;
			heliScript.isLoosingVelocity = false;
		}
		else if (sl.value < 0.0)
		{
			heliScript.v_2 = sl.value;
			heliScript.isLoosingVelocity = true;
		}
		// The cast truncates toward zero, so a limit of 500 at slider 0.5 gives 250, and a backward
		// slider gives a negative limit.
		heliScript.rotation_limit = (int)(rotation_limit * sl.value);
	}


	public void endSliderButton()
	{
		sl.value = 0;
		heliScript.v_2 = 0;
	}
	public void RotateHelicopter()
	{
	}

	public void firepointerdown()
	{
		
	}
	public void firepointerup()
	{
		
	}
	public void mosilepointerdown()
	{
		MuzzleFlash.Play (true);
        // Needs an AudioSource component on this same GameObject.
        GetComponent<AudioSource>().PlayOneShot(missileSound);
	}
	public void mosilepointerup()
	{

	}

	public void SetHeliRotation(float val)
	{
		// The same value goes to both h_2 and h.
		heliScript.h_2 = val;
		heliScript.h = val;
	}

	public void SetMovement(float val)
	{
		Debug.Log ("Inside Set Movement");
		heliScript.v = val;
	}
}
