/*
 * Governs a fired projectile, either a real "Bullet" or a probing "BulletScan", which it tells
 * apart by object name. Each frame it turns the projectile along its flight path and removes it
 * once it falls below a set height; a lost Bullet also advances the turn. Gun2 stores firing data
 * through Get_Degree_Force. On the first trigger contact, a Bullet damages a hit tank, shows the
 * number, advances the turn and explodes. A BulletScan touching the Player layer instead returns
 * that data to its Gun2. In both cases the power meter is cleared and the projectile destroyed.
 */
using UnityEngine;

public class BulletManage : MonoBehaviour {
	private GameObject From;
	private float Degree2;
	private float Force;
	private float Vx;
	private float Vy;

	//Damage
	[System.NonSerialized]public int Damage=100;

	private GameObject Explosion;
	private GameObject ExplosionEffect;
	private bool Close;


	private void Awake()
	{
		Explosion=Resources.Load("Prefab/Explosion") as GameObject;

		// Random.Range with ints excludes the maximum, so damage ends between 100 and 249.
		Damage=Damage+Random.Range(0,150);
	}

	// Use this for initialization
	void Start () {

		if(transform.name=="Bullet")
		{
			GameObject.Find("Main Camera").GetComponent<MoveCamera>().Bullet=transform.FindChild("Tail");
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(transform.position - rigidbody.velocity);
		transform.Rotate(0f,-90f,0f);

		// Falling below -12 counts as a miss, so the turn still has to advance.
		if(transform.position.y < -12 && transform.name=="Bullet")
		{
			Destroy(gameObject);
			GameObject.Find("Mission").GetComponent<GamePlay>().NextPlay();
		}

		//bullet scan
		if(transform.position.y < -10 && transform.name=="BulletScan")
		{
			Destroy(gameObject);
		}

	}

	//ดึงค่าข้อมูลจาก Gun2 มาจะได้ใช้ส่งต่อให้ Gun2 เพื่อคำนวน
	public void Get_Degree_Force(GameObject Who,float DG,float F,float Vx_,float Vy_)
	{
		From=Who;
		Degree2=DG;
		Force=F;
		Vx=Vx_;
		Vy=Vy_;
	}

	void OnTriggerEnter(Collider other) 
	{

		// Destroy is deferred to the end of the frame, so this flag stops a second contact in the
		// same frame from repeating damage or NextPlay.
		if(!Close)
		{
			//Hit Player or Bot
			if(other.gameObject.layer==LayerMask.NameToLayer("Player") ||other.gameObject.layer==LayerMask.NameToLayer("Bot"))
			{
				if(transform.name=="Bullet")
				{
					// Expects the hit collider to sit two levels below the object holding
					// Tank_Manage.
					GameObject ObjectHit=other.transform.parent.parent.gameObject;
					ObjectHit.GetComponent<Tank_Manage>().GetDamage(Damage);
				
					GetComponent<Number_Point>().Create_Sprite_Number(Damage);
				}
				//TargetScan
				if(transform.name=="BulletScan" && other.gameObject.layer==LayerMask.NameToLayer("Player"))
				{
					From.GetComponent<Gun2>().GetInfoBullet(other.gameObject,Degree2,Force,Vx,Vy);
				}

			}


			//Ground
			if(transform.name=="Bullet")
			{
				// Any contact by a Bullet, whether tank or ground, ends the turn.
				GameObject.Find("Mission").GetComponent<GamePlay>().NextPlay();
			}
			
			//Explosion Effect
			if(transform.name=="Bullet")
			{
				Hit_Explode();
			}


		}

		// Runs on every contact, including ones after Close is set.
		GameObject.Find("Mission/Canvas").GetComponent<Canvas_PowerPrice>().PowerPrice_AllOff();
		//Destroy
		Close=true;
		Destroy(gameObject);

		
	}
	
	//Explosion Effect
	//สร้าง effect ระเบิดทั้ง bullet ที่ยิงโดน player และโดน ground
	private void Hit_Explode()
	{
		//สร้าง effect
		ExplosionEffect= Instantiate(Explosion,transform.position,Quaternion.identity) as GameObject;
		// Instantiate appends "(Clone)" to the name; this restores the prefab's name.
		ExplosionEffect.name=Explosion.name;
	}
    
}
