/*
 * Drives a tank's gun. Each frame it folds the gun's z rotation into an angle from 0 to 180 and
 * maps it to direction factors Vx and Vy. It also reorders the gun parts in depth by facing and
 * turns the barrel by UI input. Shells are launched by SimulateProjectile with Force scaled by Vx
 * and Vy. For bots, TargetScan sweeps the barrel, firing scan shells, and GetInfoBullet stores
 * reported hits in parallel arrays. AI_DegreeSet later aims from the first stored hit, and
 * ShootByAI fires it.
 */
using UnityEngine;
using System.Collections;

public class Gun2 : MonoBehaviour {
	private GameObject Bullet;
	private GameObject BulletScan;
	private GameObject Smoke;
	private Transform ShootPoint;
	private Transform Tank;
	//ค่าพื้นฐานต่าง ๆ 
	public float Degree_2D;
	public float World360;
	private float World180;
	public float Vx;
	public float Vy;
	[System.NonSerialized]
	public float Force = 7.5f;
	public float ForceBot = 6.0f;
	//TargetScan
	private bool CanTargetScan = true;
	/// <summary>
	/// Parallel arrays with 20 slots, where slot i of each array describes the same recorded hit.
	/// </summary>
	public GameObject[] Target2 = new GameObject[20];
	public float[] Degree2 = new float[20];
	public float[] Force2 = new float[20];
	public float[] Vx2 = new float[20];
	public float[] Vy2 = new float[20];

	//Input Degree UI Input
	private Tank_Control Tank_Control;
	/// <summary>
	/// 1 lowers the local angle, -1 raises it, and any other value leaves it alone.
	/// </summary>
	private int Input_DegreeUp;
	private int DegreeCount;
	private Transform Arrow_Pos;
	private Transform Degree45_Pos;
	private GameObject SmokeEffect;
	void Awake () {
		Bullet = Resources.Load("Prefab/Bullet") as GameObject;
		BulletScan = Resources.Load("Prefab/BulletScan") as GameObject;
		Smoke = Resources.Load("Prefab/Rocket_Smoke") as GameObject;
		ShootPoint = transform.FindChild("Arrow/ShootPoint");
		Arrow_Pos = transform.FindChild("Arrow");
		Degree45_Pos = transform.parent;
		Sprite_Bullet = Resources.LoadAll<Sprite>("Pic/Bullet");
	}
	// Use this for initialization
	void Start () {
		// The tank is the gun's grandparent, matching the Degree45/Gun path that GamePlay looks
		// up.
		Tank = transform.parent.parent;
		Tank_Control = transform.parent.parent.GetComponent<Tank_Control>();
	}
	private Sprite[] Sprite_Bullet;
	// Update is called once per frame
	void Update () {
		//หาองศา
		World360 = transform.eulerAngles.z;
		// Folds the angle: 30 stays 30 and 330 becomes 30. Exactly 180 matches neither test and
		// keeps the previous value.
		if (World360 < 180) { Degree_2D = World360;}
		if (World360 > 180) {World180 = Mathf.Abs(World360-360);Degree_2D = World180;}
		Degree_2D = Mathf.CeilToInt(Degree_2D);
		//หาค่า Vx Vy
		if (Degree_2D < 90 && World360 > 180){if (Degree_2D <= 45){Vx = -1*(Degree_2D*2.2f)/100; if (Degree_2D >= 45){Vx = -1;} Vy = 1;}}
		if (Degree_2D < 90 && World360 < 180){if (Degree_2D <= 45){Vx = ((Degree_2D)*2.2f)/100; if (Degree_2D >= 45){Vx = 1;}Vy=1;} if (Degree_2D>45 && Degree_2D <= 90){Vy = 2-((Degree_2D)*2.2f)/100;if(Degree_2D>=90){Vy=0;} Vx = 1;}}
		if (Degree_2D < 180 && Degree_2D > 90 && World360 < 180 ){if (Degree_2D < 135){Vy = 2-((Degree_2D)*2.2f)/100; if (Degree_2D >= 135){Vy = -1;} Vx = 1;}}
		// A tank turned past 100 degrees on y faces the other way, so the horizontal factor is
		// mirrored.
		if (Tank.eulerAngles.y > 100){Vx = -1*Vx;}
		// Swaps the z offsets of the mount, gun, arrow and shoot point by facing, so their depth
		// order stays the same when the tank turns.
		if (!Tank_Control.TurnRight) {Degree45_Pos.localPosition = new Vector3(Degree45_Pos.localPosition.x,Degree45_Pos.localPosition.y,0.1f);transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.parent.localPosition.z-0.3f);Arrow_Pos.localPosition = new Vector3(Arrow_Pos.localPosition.x,Arrow_Pos.localPosition.y,Arrow_Pos.parent.parent.localPosition.z+0.05f);ShootPoint.localPosition = new Vector3(ShootPoint.localPosition.x,ShootPoint.localPosition.y,ShootPoint.parent.localPosition.z-0.05f);}
		if (Tank_Control.TurnRight) {Degree45_Pos.localPosition = new Vector3(Degree45_Pos.localPosition.x,Degree45_Pos.localPosition.y,-0.1f);transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.parent.localPosition.z+0.3f);Arrow_Pos.localPosition = new Vector3(Arrow_Pos.localPosition.x,Arrow_Pos.localPosition.y,Arrow_Pos.parent.parent.localPosition.z-0.05f);ShootPoint.localPosition = new Vector3(ShootPoint.localPosition.x,ShootPoint.localPosition.y,ShootPoint.parent.localPosition.z);}
		//InCrease Degree UI
		if (Input_DegreeUp == 1){if (transform.localEulerAngles.z > 3f){transform.Rotate(0,0,-0.5f);}}
		if (Input_DegreeUp == -1){if (transform.localEulerAngles.z < 87f){transform.Rotate(0,0,0.5f);}}
	}
	/*----------------------------Degree_UI----------------------------*/
	public void Input_Degree(int input){Input_DegreeUp = input;}
	/*----------------------------Bot_AI---------------------------*/
	public void TargetScan(){
		// A sweep still running is not restarted, but the five-second check is scheduled on every
		// call.
		if (CanTargetScan){
			Target2 = new GameObject[20];
			Degree2 = new float[20];
			Force2 = new float[20];
			Vx2 = new float[20];
			Vy2 = new float[20];
			Force = ForceBot;
			StartCoroutine(Scan());
		}
		Invoke("NoTarget",5.0f);
	}void NoTarget(){if (Target2[0] == null){GameObject.Find("Mission").GetComponent<GamePlay>().NextPlay();}}
	/// <summary>
	/// Sweeps from 45 down by 2 every 0.1 seconds: 23 scan shells at 45, 43 and so on down to 1,
	/// over about 2.3 seconds. Each shell is fired after the wait, at the angle set before it.
	/// </summary>
	IEnumerator Scan() {
		CanTargetScan = false;
		DegreeCount = 45;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,DegreeCount);
		while (DegreeCount >= 0){
			transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,DegreeCount);
			DegreeCount = DegreeCount-2;
			yield return new WaitForSeconds (.1f);
			StartCoroutine(SimulateProjectile(BulletScan));
		}
		CanTargetScan = true;
	}
	/*----------------------------Shoot---------------------------*/
	public void Shoot(float Power){
		Force = Power;
		StartCoroutine(SimulateProjectile(Bullet));
	}
	public void ShootByAI(float Percent){
		AI_DegreeSet(Percent);
		Invoke("ShootDelay_Bot",1.0f);
	}
	IEnumerator SimulateProjectile(GameObject BulletA) {
		//สุ่มภาพต่กระสุน
		Sprite RandomSprite = Sprite_Bullet[Random.Range(0,Sprite_Bullet.Length)];
		//สร้างกระสุน
		GameObject Shell = Instantiate(BulletA, ShootPoint.position, transform.rotation) as GameObject;
		Shell.name = BulletA.name;
		Shell.transform.eulerAngles = new Vector3(Shell.transform.eulerAngles.x,Shell.transform.eulerAngles.y,World360-90);
		Shell.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = RandomSprite;
		//บอกค่าองศา Force ให้กับลูกกระสุน
		Shell.GetComponent<BulletManage>().Get_Degree_Force(gameObject,transform.localEulerAngles.z ,Force ,Vx ,Vy);
		if (BulletA.name == "Bullet"){
			SmokeEffect = Instantiate(Smoke, ShootPoint.position, transform.rotation) as GameObject;
			SmokeEffect.name = Smoke.name;
		}
		// With Force 7.5, Vx 0.44 and Vy 1, the force is (-3.3 * 150, 7.5 * 150) = (-495, 1125).
		float ForceX = -Force*Vx;
		float ForceY = Force*Vy;
		//ทำให้ลูกกระสุนเคลื่อนที่
		Shell.rigidbody.AddForce(new Vector3(ForceX*150,ForceY*150,0));
		yield return new WaitForSeconds(1.0f);
		// Smoke is only made for real shells, and SmokeEffect holds just the latest puff.
		Destroy(SmokeEffect);
		yield return null;
	}
	/// <summary>
	/// Stores the report in the first empty slot. Once all 20 slots are filled, further reports are
	/// dropped.
	/// </summary>
	public void GetInfoBullet(GameObject T2_ , float DG2_, float F2_, float Vx2_, float Vy2_){
		for (int i=0; i<Target2.Length; i++ ){
			if (Target2[i] == null){
				Target2[i] = T2_;
				Degree2[i] = DG2_;
				Force2[i] = F2_;
				Vx2[i] = Vx2_;
				Vy2[i] = Vy2_;
				break;
			}
		}
	}
	public void AI_DegreeSet(float Percent){
		// The integer overload returns 0 to 99, so a Percent of 70 keeps the exact values on 70 of
		// 100 rolls.
		float Roll = Random.Range(0,100);
		if (Roll < Percent){
			Force = Force2[0];
			Vx = Vx2[0];
			Vy = Vy2[0];
		}else{
			// On a miss the force is shifted by one of these offsets while the aim stays the same.
			float[] Miss = new float[4]{-1.2f,-1f,1f,1.2f};
			int Pick = Random.Range(0,Miss.Length);
			Force = Force2[0]+Miss[Pick];
			Vx = Vx2[0];
			Vy = Vy2[0];
		}
		// Only slot 0, the first recorded hit, sets the barrel angle and the force.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,Degree2[0]);
	}void ShootDelay_Bot(){StartCoroutine(SimulateProjectile(Bullet));}
}
