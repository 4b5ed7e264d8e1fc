/*
 * Runs one mission: it spawns the player tank and three bot tanks at child spawn points, then
 * alternates turns between them using delayed Invoke calls. It spawns a boss once the regular bots
 * are gone and shows the end panel on a win or a loss. Each frame, Update prunes destroyed tanks
 * before it checks either list. MoveCamera reads Player, Bots, PlayNumber and BornPoint to aim the
 * camera. Gun2 hands the turn back through NextPlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour {
	[System.NonSerialized]
	public List<GameObject> Player = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> Bots = new List<GameObject>();
	[System.NonSerialized]
	public bool IsPlayer = true;
	private GameObject[] Prefab_Player = new GameObject[1];
	/// <summary>
	/// Indices 0 to 2 are the regular bot prefabs chosen by MapNumber, and index 3 is the boss
	/// prefab used by CreateBoss.
	/// </summary>
	private GameObject[] Prefab_Bots = new GameObject[4];
	/// <summary>
	/// Selects the regular bot prefab in Start, so it must be 0 to 3; a value of 3 or more also
	/// marks the last map when a win is saved in Update.
	/// </summary>
	public int MapNumber;
	private MoveCamera MoveCamera;
	[System.NonSerialized]
	public int PlayNumber;
	[System.NonSerialized]
	public float Speed;
	/// <summary>
	/// One-shot latches: Boss_Create lets the boss be scheduled once, EndGame lets one end panel
	/// open, and Boss_Created tells an empty Bots list after the boss appeared from one before it.
	/// </summary>
	private bool Boss_Create = true;
	private bool EndGame = true;
	private bool Boss_Created;
	public int PlayerHP;
	public int BossHP;
	public int BotHP;
	public int Boss_Pro;
	public int Bot_Pro;
	private Vector3 BornPointPlayer;
	[System.NonSerialized]
	public Vector3[] BornPoint = new Vector3[3];
	// Use this for initialization
	void Awake () {
		//Get Prefab
		Prefab_Player[0] = Resources.Load("Prefab/TankPlayer") as GameObject; //Player
		Prefab_Bots[0] = Resources.Load("Prefab/Tank_Bot1") as GameObject; //Bot1
		Prefab_Bots[1] = Resources.Load("Prefab/Tank_Bot2") as GameObject; //Bot2
		Prefab_Bots[2] = Resources.Load("Prefab/Tank_Bot3") as GameObject; //Bot3
		Prefab_Bots[3] = Resources.Load("Prefab/Tank_Bot4") as GameObject; //Bot_Boss
		MoveCamera = GameObject.Find("Main Camera").GetComponent<MoveCamera>();
		//Get Position
		BornPointPlayer = transform.FindChild("Born_Point/Born_Player").position;
		BornPoint[0] = transform.FindChild("Born_Point/Born_Bot1").position;
		BornPoint[1] = transform.FindChild("Born_Point/Born_Bot2").position;
		BornPoint[2] = transform.FindChild("Born_Point/Born_Bot3").position;
	}
	void Start (){
		GameObject PlayerTank = Instantiate(Prefab_Player[0], BornPointPlayer, Quaternion.identity) as GameObject;
		PlayerTank.name = Prefab_Player[0].name;
		PlayerTank.transform.parent = transform;
		Player.Add(PlayerTank);
		for (int i=0; i<BornPoint.Length; i++){
			GameObject BotTank = Instantiate(Prefab_Bots[MapNumber], BornPoint[i], Quaternion.identity) as GameObject;
			BotTank.name = Prefab_Bots[MapNumber].name;
			BotTank.transform.parent = transform;
			// Staggers the bots: for i = 0, 1, 2 this gives PlayerDis 13, 18, 23 and adds 0, 1.5
			// and 3 to each gun's ForceBot.
			BotTank.GetComponent<Bot>().PlayerDis = 13+5*i;
			BotTank.transform.FindChild("Degree45/Gun").GetComponent<Gun2>().ForceBot += 1.5f*i;
			Bots.Add(BotTank);
		}
		// IsPlayer starts true, so the first NextPlay2 pans to the player and then sets IsPlayer
		// to false for the next call.
		NextPlay();
	}
	// Update is called once per frame
	void Update () {
		// Destroyed tanks compare equal to null in Unity, so they are removed here before the
		// counts below are read.
		NullScan_Bot();
		// The first time the bots are cleared, Boss_Created is false, so only the boss branch
		// runs. Once the boss has been spawned and killed, the list empties again and the win
		// branch runs.
		if (Bots.Count <= 0){
			if (Boss_Created){
				if (EndGame){
					Boss_Created = false;
					EndGame = false;
					print("ชนะ");
					// On the last map the same index is saved and the Next button is hidden. On
					// other maps MapNumber + 1 is saved, and MoveCamera reads it as CurrentMap on
					// the next load.
					if (MapNumber >= 3){
						PlayerPrefs.SetInt("CurrentMap",MapNumber);
						MoveCamera.EndGame.transform.FindChild("FadeBG/Image/Button_Next").gameObject.SetActive(false);
						MoveCamera.EndGame.transform.FindChild("FadeBG/Image/Text").GetComponent<UnityEngine.UI.Text>().text = "Game Over";
						Invoke("OpenEnd",1.0f);
					} else {							
						PlayerPrefs.SetInt("CurrentMap",MapNumber+1);
						MoveCamera.EndGame.transform.FindChild("FadeBG/Image/Button_Next").gameObject.SetActive(true);
						MoveCamera.EndGame.transform.FindChild("FadeBG/Image/Text").GetComponent<UnityEngine.UI.Text>().text = "Mission Complete";
						Invoke("OpenEnd",1.0f);
					}
				}
			}
			if (Boss_Create){
				Boss_Create = false;
				Invoke("CamBoss",1.0f);
				Invoke("CreateBoss",2.0f);
			}
		}
		if (Player.Count <= 0){
			// EndGame is shared with the win branch, so only the first result to happen opens the
			// panel.
			if (EndGame){
				EndGame = false;
				print("แพ้");
				MoveCamera.EndGame.transform.FindChild("FadeBG/Image/Button_Next").gameObject.SetActive(false);
				MoveCamera.EndGame.transform.FindChild("FadeBG/Image/Text").GetComponent<UnityEngine.UI.Text>().text = "Mission Failed";
				Invoke("OpenEnd",1.0f);
			}
		}
	}
	void OpenEnd(){
		MoveCamera.EndGame.SetActive(true);
	}
	void CamBoss(){
		MoveCamera.CamAtBoss();
	}

	public void NextPlay(){
		Invoke("NextPlay2",1.5f);
	}
	/// <summary>
	/// Flips IsPlayer every call. A call made while it is true starts the player's turn, and a call
	/// made while it is false starts a bot's turn.
	/// </summary>
	void NextPlay2 (){
		Speed = 0f; //Speed
		//if Player count > 0 --> moveCam to Player
		if (IsPlayer == true && Player.Count != 0){
			MoveCamera.MoveCam("Player");
		}
		//if Bot turn --> next Play Number
		if (IsPlayer == false){
			// PlayNumber cycles through the bots. With three bots it goes 0 to 1, 1 to 2, then 2
			// to 3, which wraps to 0. With no bots, Count - 1 is -1, so it resets to 0 and no bot
			// is invoked.
			PlayNumber = PlayNumber+1;
			if (PlayNumber > Bots.Count-1){
				PlayNumber = 0;
			}
			//if Bot count > 0 --> moveCam to Bot
			if (Bots.Count != 0){
				// The method name is built from the index, so it reaches only Delay0, Delay1 or
				// Delay2.
				Invoke("Delay"+PlayNumber, 0.7f);
				MoveCamera.MoveCam("Bot");
			}
		}
		//สลับเทิร์น
		if (IsPlayer == true){
			IsPlayer = false;
		} else {
			IsPlayer = true;
		}
	}
	void Delay0(){ Bots[0].GetComponent<Bot>().MyTurn(); }
	void Delay1(){ Bots[1].GetComponent<Bot>().MyTurn(); }
	void Delay2(){ Bots[2].GetComponent<Bot>().MyTurn(); }
	void NullScan_Bot(){
		for (int i=0; i<Bots.Count; i++){
			if (Bots[i] == null){
				Bots.RemoveAt(i);
			}
		}
		for (int i=0; i<Player.Count; i++){
			if (Player[i] == null){
				Player.RemoveAt(i);
			}
		}
	}
	/// <summary>
	/// UI handlers forward input to Player[0], so they need a living player tank.
	/// </summary>
	public void Direction(float input){
		Player[0].GetComponent<Tank_Control>().DirectionControl(input);
	}
	public void Degree(int input){
		Player[0].transform.FindChild("Degree45/Gun").GetComponent<Gun2>().Input_Degree(input);
	}
	void CreateBoss(){
		Boss_Created = true;
		// The boss is the only entry in Bots here, because this runs after the list emptied.
		GameObject Boss = Instantiate(Prefab_Bots[3], BornPoint[1], Quaternion.identity) as GameObject;
		Boss.name = Prefab_Bots[3].name;
		Boss.transform.localScale = new Vector3(1.5f,1.5f,1.0f);
		Bots.Add(Boss);
		Boss.GetComponent<Tank_Manage>().ForBoss(BossHP);
		Boss.transform.parent = transform;
		Boss.GetComponent<Bot>().PlayerDis = 13;
		Boss.transform.FindChild("Degree45/Gun").GetComponent<Gun2>().ForceBot += 1;
		// The next NextPlay2 therefore takes the bot branch, where PlayNumber wraps to 0 and the
		// boss acts.
		IsPlayer = false;
		Invoke("LookPlayer",1.5f);
	}
	void LookPlayer(){
		MoveCamera.LookAtPlayer();
	}
}
