using UnityEngine;
 
/// <summary>
/// This script needs a wheel collider attached to function. 
/// While isBrakeApplied is set, the wheel brake torque is set to BrakeTorque
/// </summary>
[AddComponentMenu("UnityFS/External/Wheel Brake")]
[RequireComponent(typeof(WheelCollider))]
public class WheelBrake : MonoBehaviour {
	WheelCollider Wheel;
	public bool isBrakeApplied = false;
	public float BrakeTorque = 1000000.0f;	
	Vector3 speedX;		
	[HideInInspector]
	public InputController Controller = new InputController();
 
	/// <summary>
	/// Start()
	/// </summary>
	void Start () {
		Wheel = GetComponent<WheelCollider>();
		speedX = new Vector3(0f, 0f, -0.1f);
	}

	/// <summary>
	/// Update() - Sets Brake Torque, or 0 when the brake is released
	/// </summary>
	void Update () 
	{				
		if(Wheel != null) {
			if(isBrakeApplied){
				// While braked, a backward force of 4 is also added to the root rigidbody every
				// frame, so the vehicle is pushed back as well as held.
				transform.root.GetComponent<Rigidbody>().AddForce(-transform.root.forward * 4, ForceMode.Force);
				Wheel.brakeTorque = BrakeTorque;	
			} else {
				// Torque returns to zero each frame the brake is off, so the wheel rolls freely
				// again.
				Wheel.brakeTorque = 0.0f;
			}
		}
	}
}
