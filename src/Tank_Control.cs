/*
 * Drives a two-wheeled tank from one direction value set through DirectionControl. Each frame
 * Update turns the body 180 degrees to face the input, rights the hull when it is tilted and one
 * wheel is airborne, picks the drive force for slopes, and applies motor or brake torque to both
 * wheel colliders. It brakes when the input is zero or the measured speed passes MaxSpeed. The
 * rounded speed also feeds the Animator's "Speed" parameter.
 */
using UnityEngine;

public class Tank_Control : MonoBehaviour {

	public WheelCollider Wheel_A,Wheel_B;
	float Force = 100f;
	float MaxSpeed = 5f;
	float CurrentSpeed;
	public float Input_Direction;
	public bool TurnRight = true;
	Animator Animator_A;
	void Awake()
	{
		Wheel_A = transform.FindChild("Wheel_A").GetComponent<WheelCollider>();
		Wheel_B = transform.FindChild("Wheel_B").GetComponent<WheelCollider>();
		Animator_A = GetComponent<Animator>();
	}


	void Start () {

		// Facing comes from the exact starting yaw; any other angle keeps the default of true.
		if(transform.eulerAngles.y == 0) TurnRight = false;
		if(transform.eulerAngles.y == 180) TurnRight = true;
		
	}
	
	void Update () {

		// Circumference times rpm is distance per minute; times 60 gives per hour, and dividing by
		// 1000 gives km/h when the radius is in meters.
		CurrentSpeed = (2*Mathf.PI*Wheel_A.radius*Wheel_A.rpm*60)/1000;
		CurrentSpeed = Mathf.Abs(Mathf.Round(CurrentSpeed));
		Animator_A.SetFloat("Speed",CurrentSpeed);
		//左右轉向
		if(Input_Direction < 0 && TurnRight)
		{
			transform.Rotate(0,180,0); 
			TurnRight = false;
		}
		if(Input_Direction > 0 && !TurnRight)
		{
			transform.Rotate(0,-180,0);
			TurnRight = true;
		}
		//車身校正
		if(transform.localEulerAngles.z > 5)
		{
			if(transform.localEulerAngles.z < 90 && Wheel_B.isGrounded == false)
			{
				// Tilt is corrected by 2 degrees per frame, so how fast it rights depends on the
				// frame rate.
				transform.Rotate(0,0,-2);
			}
		}
		if(transform.localEulerAngles.z > 280)
		{
			if(transform.localEulerAngles.z < 330 && Wheel_A.isGrounded == false)
			{
				transform.Rotate(0,0,2);
			}
		}
		//上坡
		if((transform.localEulerAngles.z > 300) && (transform.localEulerAngles.z < 355))
		{
			Force = 140f;
			MaxSpeed = 4f;
		}
		else 
		{
			Force = 100f;
			MaxSpeed = 4f;
		}

		if(Input_Direction == 0)
		{
			Wheel_A.motorTorque = 0;
			Wheel_B.motorTorque = 0;
			Wheel_A.brakeTorque = 50;
			Wheel_B.brakeTorque = 50;
			// Returning here skips the speed cap below.
			return;
		}

		Wheel_A.brakeTorque = 0;
		Wheel_B.brakeTorque = 0;
		//移動
		if(TurnRight)
		{
			Wheel_A.motorTorque = Input_Direction * (-Force);
			Wheel_B.motorTorque = Input_Direction * (-Force);
		}
		if(!TurnRight)
		{
			Wheel_A.motorTorque = Input_Direction * Force;
			Wheel_B.motorTorque = Input_Direction * Force;
		}
		// Over the speed cap, drive torque is cut and the brakes applied.
		if(CurrentSpeed > MaxSpeed)
		{
			Wheel_A.motorTorque = 0;
			Wheel_B.motorTorque = 0;
			Wheel_A.brakeTorque = 50;
			Wheel_B.brakeTorque = 50;
		}

	}

	public void DirectionControl(float input)
	{
		Input_Direction = input;
	}
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Boxs"))
		{
			transform.FindChild("Collider/ColliderB").GetComponent<BoxCollider>().isTrigger = false;
		}
	}
	void OnTriggerExit(Collider other)
	{
		transform.FindChild("Collider/ColliderB").GetComponent<BoxCollider>().isTrigger = true;
	}
}
