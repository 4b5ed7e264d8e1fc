/*
 * Controls the main camera. StatToPlay builds the mission chosen by the saved CurrentMap, then
 * coroutines pan to spawn points, the boss, the player or the current bot before following them.
 * While Bullet is set, the camera chases an anchor attached to the shell. Each frame the position
 * is clamped to the Left, Right, Top and bottom bounds. The Cam1, Cam2 and Cam3 flags are shared
 * between the pans and the follow loops, and clearing any one of them ends the follow loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MoveCamera : MonoBehaviour {
	[System.NonSerialized]
	public GamePlay GamePlay;
	/// <summary>
	/// Limits enforced by GameRoom, drawn in red by OnDrawGizmos.
	/// </summary>
	public float Right;
	public float Left;
	public float Top;
	public float bottom;
	[System.NonSerialized]
	public Transform Bullet;
	private Transform Target;
	private Vector3 Target2;
	/// <summary>
	/// Latch that schedules GetTransform only once per shell; it resets when Bullet becomes null.
	/// </summary>
	private bool StopInvoke;
	[System.NonSerialized]
	public bool Cam1;
	[System.NonSerialized]
	public bool Cam2;
	[System.NonSerialized]
	public bool Cam3;
	[System.NonSerialized]
	public GameObject CanvasUI;
	private int MapNumber;
	public GameObject EndGame;
	public List<GameObject> MissionPrefab = new List<GameObject>();
	// Use this for initialization
	void Awake () {
		// PlayerPrefs returns 0 when the key is missing, so a first run loads Mission1; GamePlay
		// saves at most 3, matching the four prefabs.
		MapNumber = PlayerPrefs.GetInt("CurrentMap");
		MissionPrefab.Add(Resources.Load("Prefab/Mission1") as GameObject);
		MissionPrefab.Add(Resources.Load("Prefab/Mission2") as GameObject);
		MissionPrefab.Add(Resources.Load("Prefab/Mission3") as GameObject);
		MissionPrefab.Add(Resources.Load("Prefab/Mission4") as GameObject);
	}
	void Start () {
	}
	void Update () {
		// Clamping runs before following, so a bullet chase can move the camera past a bound for
		// one frame before the next clamp.
		GameRoom();
		FollowBullet();
	}
	//เริ่มฉากเล่น
	public void StatToPlay(){
		GameObject Mission = Instantiate(MissionPrefab[MapNumber],MissionPrefab[MapNumber].transform.position,Quaternion.identity) as GameObject;
		Mission.name = "Mission";
		GamePlay = Mission.GetComponent<GamePlay>();
		CanvasUI = Mission.transform.FindChild("Canvas").gameObject;
		Cam1 = true;
		Cam2 = true;
		Cam3 = true;
		StartPosition();
		Destroy(GameObject.Find("StartPage"));
	}
	public void StartPosition(){transform.position = new Vector3(GamePlay.BornPoint[2].x,GamePlay.BornPoint[2].y+2.4f,transform.position.z);}
	//function Smoth แบบพิเศษ หาเอง เอาเอง
	public void CamAtBoss (){
		StartCoroutine(LookAtBoss());
	}IEnumerator LookAtBoss () {
		Vector3 Target2 = new Vector3(GamePlay.BornPoint[1].x,GamePlay.BornPoint[1].y,transform.position.z);
		while (Vector3.Distance(transform.position, Target2) >= 0.5f) {
			transform.position = Vector3.MoveTowards(transform.position, Target2, Time.deltaTime*30);
			yield return null;
		}
	}public void CamStandby (){
		StartCoroutine(CamStandby2());
	}IEnumerator CamStandby2() {
		Vector3 Target2 = new Vector3(GamePlay.Player[0].transform.position.x,transform.position.y,transform.position.z);
		while (Vector3.Distance(transform.position, Target2) >= 0.5f) {
			transform.position = Vector3.MoveTowards(transform.position, Target2, Time.deltaTime*20);
			yield return null;
		}
	}
	//ก๊องกล้องตามกระสุน
	void FollowBullet(){
		if (Bullet != null){
			if (StopInvoke == false){ StopInvoke = true;
				Invoke("GetTransform",0.1f);
			}
			if (Target != null){
				if (transform.position.x < Right){if (transform.position.x > Left){
						Target2 = new Vector3(Target.position.x, transform.position.y, transform.position.z);
					}}
				if (transform.position.y < Top){if (transform.position.y > bottom){
						Target2 = new Vector3(transform.position.x, Target.position.y, transform.position.z);
					}}
				if (transform.position.x < Right){if (transform.position.x > Left){
						if (transform.position.y < Top){if (transform.position.y > bottom){
								Target2 = new Vector3(Target.position.x, Target.position.y, transform.position.z);
							}}	}}
			}
			if (Target != null){transform.position = Vector3.MoveTowards(transform.position,Target2,5);}
			Cam1 = false;
		}else {Cam1 = true;StopInvoke = false;}
	}void GetTransform() {GameObject Anchor = new GameObject();Anchor.transform.parent = Bullet;Anchor.transform.position = transform.position;Target = Anchor.transform;}
	//ก๊องกล้องมาหาคน
	public void MoveCam(string name){
		if (name == "Player"){ StartCoroutine(MoveCamPlayer()); }
		if (name == "Bot"){ StartCoroutine(MoveCamBot());  }
	}public void LookAtPlayer(){
		StartCoroutine(MoveCamPlayer());
	}
	/// <summary>
	/// Cam2 is cleared after the first step, which ends a running follow loop. Once within 0.5 of
	/// the player, the shoot UI is turned on and the player is followed.
	/// </summary>
	IEnumerator MoveCamPlayer () {
		if (GamePlay.Player.Count > 0){
			if (GamePlay.Player[0] != null){
				Vector3 Target = new Vector3(GamePlay.Player[0].transform.position.x,GamePlay.Player[0].transform.position.y+2.4f,transform.position.z);
				while (Vector3.Distance(transform.position, Target) >= 0.5f) {
					transform.position = Vector3.MoveTowards(transform.position, Target, Time.deltaTime*30);
					yield return null;
					Cam2 = false;}
				Cam2=true;
				UI_StatusOn();
				StartCoroutine("WalkFollow_Player");
			}
		}
	}IEnumerator MoveCamBot() {
		// The index is read once at the start, so it must be inside Bots when the pan begins.
		int Num2 = GamePlay.PlayNumber;
		if (GamePlay.Bots[Num2] != null){
			Vector3 BotTarget = new Vector3(GamePlay.Bots[Num2].transform.position.x,GamePlay.Bots[Num2].transform.position.y+2.4f,transform.position.z);
			while (Vector3.Distance(transform.position,BotTarget) >= 0.5f) {
				transform.position = Vector3.MoveTowards(transform.position,BotTarget,Time.deltaTime*20);
				yield return null;
				Cam3 = false;
			} Cam3=true;
			StartCoroutine("WalkFollow_Bot");
		}
	}
	IEnumerator WalkFollow_Bot () {
		// Snaps the camera 2.4 above the current bot every frame until a pan or a bullet chase
		// clears a flag.
		while (Cam1 == true && Cam2 == true && Cam3 == true){
			Vector3 FollowCam = new Vector3(GamePlay.Bots[GamePlay.PlayNumber].transform.position.x,GamePlay.Bots[GamePlay.PlayNumber].transform.position.y+2.4f,transform.position.z);
			transform.position = FollowCam;
			yield return null;
		}
	}
	IEnumerator WalkFollow_Player () {
		while (Cam1 == true && Cam2 == true && Cam3 == true && GamePlay != null){
			Vector3 FollowCam = new Vector3(GamePlay.Player[0].transform.position.x,GamePlay.Player[0].transform.position.y+2.4f,transform.position.z);
			transform.position = FollowCam;
			yield return null;
		}
	}
	//Gizmos
	void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(Left,Top,0),new Vector3(Right,Top,0));
		Gizmos.DrawLine(new Vector3(Left,bottom,0),new Vector3(Right,bottom,0));
		Gizmos.DrawLine(new Vector3(Left,Top,0),new Vector3(Left,bottom,0));
		Gizmos.DrawLine(new Vector3(Right,Top,0),new Vector3(Right,bottom,0));
		Gizmos.color = Color.green;
		int Count = 8;
		int Count2 = 5;
		Gizmos.DrawLine(new Vector3(Left-Count,Top+Count2,0),new Vector3(Right+Count,Top+Count2,0));
		Gizmos.DrawLine(new Vector3(Left-Count,bottom-Count2,0),new Vector3(Right+Count,bottom-Count2,0));
		Gizmos.DrawLine(new Vector3(Left-Count,Top+Count2,0),new Vector3(Left-Count,bottom-Count2,0));
		Gizmos.DrawLine(new Vector3(Right+Count,Top+Count2,0),new Vector3(Right+Count,bottom-Count2,0));
		Gizmos.color = Color.yellow;
		int Count3 = 1;
		int Count4 = 1;
		Gizmos.DrawLine(new Vector3(Left+Count3,Top-Count4,0),new Vector3(Right-Count3,Top-Count4,0));
		Gizmos.DrawLine(new Vector3(Left+Count3,bottom+Count4,0),new Vector3(Right-Count3,bottom+Count4,0));
		Gizmos.DrawLine(new Vector3(Left+Count3,Top-Count4,0),new Vector3(Left+Count3,bottom+Count4,0));
		Gizmos.DrawLine(new Vector3(Right-Count3,Top-Count4,0),new Vector3(Right-Count3,bottom+Count4,0));
	}
	void GameRoom(){
		if (transform.position.x > Right){transform.position = new Vector3(Right,transform.position.y,transform.position.z);}
		if (transform.position.x < Left){transform.position = new Vector3(Left,transform.position.y,transform.position.z);}
		if (transform.position.y > Top){transform.position = new Vector3(transform.position.x,Top,transform.position.z);}
		if (transform.position.y < bottom){transform.position = new Vector3(transform.position.x,bottom,transform.position.z);}
	}private void UI_StatusOn(){
		if (CanvasUI != null){
			CanvasUI.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
			CanvasUI.transform.FindChild("Shoot_Button/Button/ImageStatuts").gameObject.SetActive(true);
			CanvasUI.transform.FindChild("Shoot_Button/Button/ImageOff").gameObject.SetActive(false);
		}
	}
}
