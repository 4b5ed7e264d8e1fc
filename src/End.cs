/*
 * Handles the end-of-mission screen and hides the mission canvas when it starts. Its buttons
 * either open a store page, or destroy the current Mission object and, after a 0.1-second Invoke,
 * instantiate a replacement from MoveCamera's mission prefabs. Both creation paths name the copy
 * "Mission" and point MoveCamera's GamePlay and canvas references at it. They also set its three
 * camera flags and call StartPosition.
 */
using UnityEngine;

public class End : MonoBehaviour {
	MoveCamera MoveCamera;
	private void Awake()
	{
		MoveCamera=GameObject.Find("Main Camera").GetComponent<MoveCamera>();
	}

	// Use this for initialization
	void Start () {
		GameObject.Find("Mission/Canvas").SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void RateGame()
	{
		Application.OpenURL("market://details?id=APP_ID_PLACEHOLDER");
	}

	public void Replay()
	{
		Destroy(GameObject.Find("Mission"));
		gameObject.SetActive(false);
		// The delay lets the deferred Destroy finish before a new object with the same name
		// appears for Find calls.
		Invoke("CreateCurrentMission",0.1f);

	}

	public void Next()
	{
		Destroy(GameObject.Find("Mission"));
		gameObject.SetActive(false);
		Invoke("CreateNextMission",0.1f);

	}

	private void CreateNextMission()
	{
		int i=PlayerPrefs.GetInt("CurrentMap");
		// The index is capped at 3; for example, a saved CurrentMap of 5 loads prefab 3.
		if(i>3)
		{
			i=3;
		}
		GameObject Mis=Instantiate(MoveCamera.MissionPrefab[i],MoveCamera.MissionPrefab[i].transform.position,Quaternion.identity) as GameObject;Mis.name="Mission";
		MoveCamera.GamePlay=Mis.GetComponent<GamePlay>();
		MoveCamera.CanvasUI=Mis.transform.FindChild("Canvas").gameObject;

		MoveCamera.Cam1=true;MoveCamera.Cam2=true;MoveCamera.Cam3=true;
		MoveCamera.StartPosition();
	}

	private void CreateCurrentMission()
	{
		// Reloads the map index of the mission that was just destroyed.
		int i=MoveCamera.GamePlay.MapNumber;
		GameObject Mis=Instantiate(MoveCamera.MissionPrefab[i],MoveCamera.MissionPrefab[i].transform.position,Quaternion.identity) as GameObject;Mis.name="Mission";
		MoveCamera.GamePlay=Mis.GetComponent<GamePlay>();
		MoveCamera.CanvasUI=Mis.transform.FindChild("Canvas").gameObject;
		
		MoveCamera.Cam1=true;MoveCamera.Cam2=true;MoveCamera.Cam3=true;
		MoveCamera.StartPosition();
	}
}
