/*
 * Shows an integer as a popup of digit sprites that fade in and out. Create_Sprite_Number clears
 * the slot marks, then Create splits the number into decimal digits through LvNumber, GetNumber
 * and SetArray, which share Digits, Used, DigitCount, Place and Rest as fields. CreateChild then
 * puts one sprite per digit under a copy of the Damage_Number prefab. Start must have loaded the
 * sprites and prefab before the first call.
 */
using UnityEngine;

public class Number_Point : MonoBehaviour {
	int[] Digits = new int[6]; 
	int[] Used = new int[6];
	GameObject Damage_Number;
	Sprite[] Number;
	float Spacing = 0.21f;
	int DigitCount;
	int Rest;
	int Place;
	void Start () {
		Number = Resources.LoadAll<Sprite>("Pic/Number_Red");
		Damage_Number = Resources.Load("Prefab/Damage_Number") as GameObject;
	}
	void Update () {
	
	}

	public void Create_Sprite_Number(int Num)
	{
		// Fresh marks let SetArray fill Digits from slot 0 again; Digits itself keeps old values
		// in slots that are not rewritten.
		Used = new int[6];
		Create(Num);
		GameObject Popup = GameObject.Instantiate(Damage_Number, Damage_Number.transform.position, Quaternion.identity) as GameObject;
		Popup.name = Damage_Number.name;
		// The popup sits at this object's x and y but keeps the prefab's own z.
		Popup.transform.position = new Vector3(transform.position.x, transform.position.y, Popup.transform.position.z);
		// DigitCount here belongs to Num, set by the last LvNumber in the outer Create; for 0 it
		// is 0 and no digit is drawn.
		CreateChild(DigitCount,Popup);
	}

	void Create(int Num)
	{
		// LvNumber runs again after GetNumber because GetNumber recurses and leaves DigitCount and
		// Place set for the remainder, not for Num.
		LvNumber(Num);
		GetNumber(DigitCount,Num);
		LvNumber(Num);
	}
	void CreateChild(int DigitCount,GameObject Prefab)
	{
		for(int I = 0; I < DigitCount;I++)
		{
			Animation Anim = Prefab.GetComponent<Animation>();
			AnimationCurve Fade = new AnimationCurve(new Keyframe(0,0),
			                                         new Keyframe(0.13f,1),
			                                         new Keyframe(0.5f,1),	
			                                         new Keyframe(0.9f,0));
			// Alpha curve for this digit's path: 0 at the start, full by 0.13 s, held to 0.5 s,
			// gone by 0.9 s.
			Anim.clip.SetCurve("Number/Number0"+I,typeof(SpriteRenderer),"m_Color.a",Fade);
			            
			GameObject Digit = new GameObject();
			Digit.transform.parent = Prefab.transform.GetChild(0);
			Digit.name = "Number0"+I;
			// Digits step right by Spacing, so the third digit sits at x 0.42.
			Digit.transform.localPosition = new Vector3(I*Spacing,0,0);
			// The digit's value is used as the index into the loaded Number sprites.
			Digit.AddComponent<SpriteRenderer>().sprite = Number[Digits[I]];
		}
	}
	void GetNumber(int Count,int Amount)
	{
		// Only the pass where Num equals Count does any work; the inner loop's condition skips
		// every other pass.
		for(int Num = 1;Num < Count+1;Num++)
		{
			for(int I=1;I < 11 && Count == Num;I++)
			{
				if(Amount-Place*I < Place)
				{
					SetArray(I);
					Rest = Mathf.Abs(Amount-Place*I);
					LvNumber(Rest);
					if(Num-1 == DigitCount && Num != 1)
					{
						Create(Rest);
					}
					if(Num-1 != DigitCount && Num != 1)
					{
						int Zeros = ((Num-1)-DigitCount);
						for(int i = 0;i < Zeros;i++)
						{
							SetArray(0);
						}
						Create(Rest);
					}
					break;
					
				}
			}
		}
	}

	/// <summary>
	/// Writes into the first unused slot; Used marks the filled slots and is cleared for each new number.
	/// </summary>
	void SetArray(int i)
	{
		for(int I = 0;I < Digits.Length;I++)
		{
			if(Used[I] == 0)
			{
				Digits[I] = i;
				Used[I] = 1;
				break;
			}
		}
	}
	void LvNumber(int Value)
	{
		if(Value >= 10000 && Value <= 99999)
		{
			DigitCount = 5;
			Place = 10000;
		}
		if(Value >= 1000 && Value <= 9999)
		{
			DigitCount = 4;
			Place = 1000;
		}
		if(Value >= 100 && Value <= 999)
		{
			DigitCount = 3;
			Place = 100;
		}
		if(Value >= 10 && Value <= 99)
		{
			DigitCount = 2;
			Place = 10;
		}
		if(Value >= 0 && Value <= 9)
		{
			DigitCount = Value >= 0 ? 1:0;
			Place = 1;
		}
		if(Value == 0)
		{
			DigitCount = 0;
			Place = 0;
		}
	}
}
