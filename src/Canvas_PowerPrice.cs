/*
 * Runs the hold-to-charge power meter. TabDown makes Update step RunMeter every 0.06 seconds,
 * which moves the counter N up to seven bars and back down, lighting that many bar images. TabUp
 * turns the bar count into a force, fires the player's gun with it and resets the meter.
 */
using UnityEngine;
using UnityEngine.UI;


public class Canvas_PowerPrice : MonoBehaviour {
	
	private GameObject[] PowerPrice=new GameObject[7];
	
	private int N;
	private bool Falling;
	
	private float Count;
	private bool OnTab;
	private float Force=5.5f;
	
	private void Awake()
	{
		GameObject PowBG=transform.FindChild("Shoot_Button/ImageBar/ImagePowBG").gameObject;
		// Expects children named Pow1, Pow2 and so on, no more than the seven array slots.
		for(int i=0;i<PowBG.transform.childCount;i++)
		{
			PowerPrice[i]=PowBG.transform.FindChild("Pow"+(i+1)).gameObject;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(OnTab)
		{
			Count+=Time.deltaTime;
			if(Count>0.06f)
			{
				RunMeter();
				// Resetting to zero drops leftover time, so steps can come slightly slower than
				// 0.06 seconds.
				Count=0f;
			}
		}
	}
	
	public void TabDown()
	{
		OnTab=true;
	}
	
	public void TabUp()
	{
		OnTab=false;
		Force_N(N);
		GameObject.Find("TankPlayer/Degree45/Gun").GetComponent<Gun2>().Shoot(Force);
		N=0;
		Falling=false;
		Force=5.5f;
		
	}
	
	private void RunMeter()
	{
		if(!Falling)
			N++;
		if(Falling)
			N--;
		if(N<=0)
			Falling=false;
		// N bounces: it climbs to 7, sets Falling, descends to 0, then climbs again.
		if(N>=PowerPrice.Length)
			Falling=true;
		
		SetPowerPrice(N);
	}
	
	private void SetPowerPrice(int ForceMeter)
	{
		for(int i=0;i<PowerPrice.Length;i++)
		{
			// For example, ForceMeter 3 lights bars 0 to 2 and hides the rest.
			if(ForceMeter>i)
			PowerPrice[i].GetComponent<Image>().enabled=true;
			else
			PowerPrice[i].GetComponent<Image>().enabled=false;
		}
	}
	
	private void Force_N(int Bars)
	{
		// Each bar adds 0.285: zero bars give 5.5, and seven give 5.5 + 1.995 = 7.495.
		Force=Force + (Bars*0.285f);
	}
	
	public void PowerPrice_AllOff()
	{
		for(int i=0;i<PowerPrice.Length;i++)
		{
			PowerPrice[i].GetComponent<Image>().enabled=false;
		}
	}
	
	public void UI_StatusOff()
	{
		GetComponent<GraphicRaycaster>().enabled=false;
		transform.FindChild("Shoot_Button/Button/ImageStatuts").gameObject.SetActive(false);
		
		transform.FindChild("Shoot_Button/Button/ImageOff").gameObject.SetActive(true);
	}
	
}
