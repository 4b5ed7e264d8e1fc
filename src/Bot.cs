/*
 * Drives a computer-controlled tank during its turn. MyTurn resets the turn flags and empties the
 * gun's target list. Update then waits until wheel-grounded time adds up to one second before it
 * calls AI_Manage each frame. AI_Manage drives toward the first player until within PlayerDis,
 * turns to face it, then has the gun fire a scan. Once a target is recorded, it schedules a real
 * shot and sets EndTerm, which stops all decisions until the next MyTurn.
 */
using UnityEngine;

public class Bot : MonoBehaviour {

	private float PlayerDistance;
	private Tank_Control Tank_Control;
	private Gun2 Gun2;
	private Transform[] Player = new Transform[3];
	private bool AI_Start=true;
	private bool WaitScan=true;

	private float StartDelay;
	/// <summary>
	/// Starts true, so Update does nothing until MyTurn clears it, even though AI_Start also starts
	/// true.
	/// </summary>
	private bool EndTerm=true;

	private bool Look;
	public int Percent=30;

	public float PlayerDis;

	// Use this for initialization
	private void Awake(){	
		Gun2=transform.FindChild("Degree45/Gun").GetComponent<Gun2>();
	}

	void Start () {
		Player[0]=GameObject.Find("Mission").GetComponent<GamePlay>().Player[0].transform;

		this.Tank_Control=GetComponent<Tank_Control>();

	}

	// Update is called once per frame
	void Update () {

		if(Tank_Control.Wheel_A.isGrounded||Tank_Control.Wheel_B.isGrounded)
		{
			if(!AI_Start)
			{
				// Only frames with a grounded wheel add time; airborne frames neither add to nor
				// reset the delay.
				StartDelay+=Time.deltaTime;
				if(StartDelay>=1f)
				{
					StartDelay=0;
					AI_Start=true;
				}
			}
		}

		if(AI_Start&&!EndTerm&&Player[0] != null)
		AI_Manage();

	}

	public void MyTurn()
	{
		AI_Start=false;

		WaitScan=false;
		EndTerm=false;
		Look=false;

		// A fresh array of three empty slots makes Target2[0] null, so each turn needs a new scan
		// to find a target.
		Gun2.Target2=new GameObject[3];
	}

	private void AI_Manage()
	{
		//หาระยะแล้วเดินเข้าไป
		if(Vector3.Distance(Player[0].position,transform.position) <= PlayerDis)
		{
			Tank_Control.Input_Direction=0f;
			LookAtPlayer();

			if(Look)
			{
				if(Gun2.Target2[0] != null)
				{
					WaitScan=false;
					// Within 8 units the shot is fired at 100 instead of Percent.
					if(Vector3.Distance(Player[0].position,transform.position)<=8)
					{
						Invoke("ShootDelay2",1.2f);
						// Set at once, so Update stops calling AI_Manage while the invoked shot is
						// still pending.
						EndTerm=true;
					}
					else
					{
						Invoke("ShootDelay",1.2f);
						EndTerm=true;
					}
				}
				else
				{
					// At most one scan is scheduled; WaitScan stays true until a found target or
					// MyTurn clears it.
					if(!WaitScan)
					{
						Invoke("ScanDelay",1f);
						WaitScan=true;
					}
				}
	
			}

		}
		else
		{
			// If both x positions are equal, Input_Direction keeps its previous value.
			if(Player[0].position.x > transform.position.x)
			{
				Tank_Control.Input_Direction=1f;
			}
			if(Player[0].position.x < transform.position.x)
			{
				Tank_Control.Input_Direction=-1f;
			}
		}



	}


	/// <summary>
	/// Yaw above 100 degrees counts as facing +x and below as facing -x; for example, a player to
	/// the right with yaw 180 sets Look. Look is only ever set here, and only MyTurn clears it.
	/// </summary>
	private void LookAtPlayer()
	{

			if(Player[0].position.x > transform.position.x)
			{
				if(transform.eulerAngles.y>100f)
				{
					Look=true;
					Tank_Control.Input_Direction=0f;
				}
				else
				{
					Tank_Control.Input_Direction=1f;
				}
			}
			
			if(Player[0].position.x < transform.position.x)
			{
				if(transform.eulerAngles.y<100f)
				{
					Look=true;
					Tank_Control.Input_Direction=0f;
				}
				else
				{
					Tank_Control.Input_Direction=-1f;
				}
			}

	}

	private void ScanDelay()
	{
		Gun2.TargetScan();
	}

	private void ShootDelay()
	{
		Gun2.ShootByAI(Percent);
	}

	private void ShootDelay2()
	{
		Gun2.ShootByAI(100f);
	}

}
