/*
 * Holds a tank's hit points, reads the maximum from the GamePlay component on the "Mission" object
 * according to layer, and each frame scales the "HP_Bar/Bar" child to the current HP. At zero HP
 * the tank object is destroyed. ForBoss replaces the HP and bar scale after Awake.
 */
using UnityEngine;

public class Tank_Manage : MonoBehaviour {
	[System.NonSerialized]
	public int CurrentHP;
	int MaxHP = 1;
	float HP_Unit;
	Transform HP_Bar;
	Transform Bar;
	bool IsBoss;
	void Awake()
	{
		if(gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			MaxHP = GameObject.Find("Mission").GetComponent<GamePlay>().PlayerHP;
		}
		// IsBoss is still false in Awake, since only ForBoss sets it.
		if(gameObject.layer == LayerMask.NameToLayer("Bot") && !IsBoss) 
		{
			MaxHP = GameObject.Find("Mission").GetComponent<GamePlay>().BotHP;
			GetComponent<Bot>().Percent = GameObject.Find("Mission").GetComponent<GamePlay>().Bot_Pro;
		}
		CurrentHP = MaxHP;
		HP_Bar = transform.FindChild("HP_Bar");
		Bar = transform.FindChild("HP_Bar/Bar");
		// Width per HP point: a bar scale of 2 with MaxHP 10 gives 0.2, so 5 HP draws width 1.
		HP_Unit = Bar.localScale.x/MaxHP;
	}
	void Update () {
		MaxHP_UI();
	}
	void MaxHP_UI()
	{
		Bar.localScale = new Vector3(CurrentHP*HP_Unit,1,1);
		// The bar is turned with the tank so it keeps the same world facing; a yaw between 100 and
		// 110 leaves it as it was.
		if(transform.eulerAngles.y < 100) HP_Bar.localEulerAngles = new Vector3(0,0,0);
		if(transform.eulerAngles.y > 110) HP_Bar.localEulerAngles = new Vector3(0,180,0);
	}
	public void GetDamage(int DMG)
	{
		CurrentHP -= DMG;
		if(CurrentHP <= 0)
		{
			CurrentHP = 0;
			Dead ();
		}
	}
	void Dead()
	{
		Destroy(gameObject);
	}
	public void ForBoss(int HP)
	{
		CurrentHP = HP;
		HP_Unit = Bar.localScale.x/HP;
		GetComponent<Bot>().Percent = GameObject.Find("Mission").GetComponent<GamePlay>().Boss_Pro;
		IsBoss = true;
	}
}
