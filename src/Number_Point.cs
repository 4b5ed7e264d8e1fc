using UnityEngine;

/// <summary>
/// Builds a floating damage number from per-digit sprites; up to five digits are handled, since
/// LvNumber only sets a digit count for values 0 to 99999.
/// </summary>
public class Number_Point : MonoBehaviour {
	int[] NamAll = new int[6]; 
	int[] D = new int[6];
	GameObject Damage_Number;
	Sprite[] Number;
	float Dis = 0.21f;
	int NamCount;
	int N;
	int F;
	void Start () {
		Number = Resources.LoadAll<Sprite>("Pic/Number_Red");
		Damage_Number = Resources.Load("Prefab/Damage_Number") as GameObject;
	}
	void Update () {
	
	}

	public void Create_Sprite_Number(int Num)
	{
		D = new int[6];
		Create(Num);
		GameObject Boom = GameObject.Instantiate(Damage_Number, Damage_Number.transform.position, Quaternion.identity) as GameObject;
		Boom.name = Damage_Number.name;
		// Keeps the prefab's own z so the popup stays on its render layer while taking the tank's
		// x and y.
		Boom.transform.position = new Vector3(transform.position.x, transform.position.y, Boom.transform.position.z);
		CreateChild(NamCount,Boom);
	}

	void Create(int Num)
	{
		// LvNumber runs again after GetNumber because GetNumber recurses and leaves NamCount and F
		// set for the remainder, not for Num.
		LvNumber(Num);
		GetNumber(NamCount,Num);
		LvNumber(Num);
	}
	void CreateChild(int NamCount,GameObject Prefab)
	{
		for(int I = 0; I < NamCount;I++)
		{
			Animation A = Prefab.GetComponent<Animation>();
			AnimationCurve Fade = new AnimationCurve(new Keyframe(0,0),
			                                         new Keyframe(0.13f,1),
			                                         new Keyframe(0.5f,1),	
			                                         new Keyframe(0.9f,0));
			// The animation path must match the child name given below, so each digit fades in by
			// 0.13s and out by 0.9s.
			A.clip.SetCurve("Number/Number0"+I,typeof(SpriteRenderer),"m_Color.a",Fade);
			            
			GameObject N = new GameObject();
			N.transform.parent = Prefab.transform.GetChild(0);
			N.name = "Number0"+I;
			// Digits sit left to right, 0.21 units apart; 345 gives sprites at x = 0, 0.21 and
			// 0.42.
			N.transform.localPosition = new Vector3(I*Dis,0,0);
			N.AddComponent<SpriteRenderer>().sprite = Number[NamAll[I]];
		}
	}
	void GetNumber(int Count,int Amount)
	{
		for(int Num = 1;Num < Count+1;Num++)
		{
			for(int I=1;I < 11 && Count == Num;I++)
			{
				if(Amount-F*I < F)
				{
					SetArray(I);
					N = Mathf.Abs(Amount-F*I);
					LvNumber(N);
					if(Num-1 == NamCount && Num != 1)
					{
						Create(N);
					}
					// When the remainder has fewer digits than expected, zeros are filled in
					// first, so 305 yields 3, 0, 5.
					if(Num-1 != NamCount && Num != 1)
					{
						int A = ((Num-1)-NamCount);
						for(int i = 0;i < A;i++)
						{
							SetArray(0);
						}
						Create(N);
					}
					break;
					
				}
			}
		}
	}

	/// <summary>
	/// Writes into the first unused slot; D marks slots as used and is cleared for each new number.
	/// </summary>
	void SetArray(int i)
	{
		for(int I = 0;I < NamAll.Length;I++)
		{
			if(D[I] == 0)
			{
				NamAll[I] = i;
				D[I] = 1;
				break;
			}
		}
	}
	void LvNumber(int AAA)
	{
		if(AAA >= 10000 && AAA <= 99999)
		{
			NamCount = 5;
			F = 10000;
		}
		if(AAA >= 1000 && AAA <= 9999)
		{
			NamCount = 4;
			F = 1000;
		}
		if(AAA >= 100 && AAA <= 999)
		{
			NamCount = 3;
			F = 100;
		}
		if(AAA >= 10 && AAA <= 99)
		{
			NamCount = 2;
			F = 10;
		}
		if(AAA >= 0 && AAA <= 9)
		{
			NamCount = AAA >= 0 ? 1:0;
			F = 1;
		}
		if(AAA == 0)
		{
			NamCount = 0;
			F = 0;
		}
	}
}
