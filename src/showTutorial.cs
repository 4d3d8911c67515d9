/*
 * The first launch turns the toggle on and saves "tutorial" as 0. Afterwards changeTutData stores
 * 0 when on, 1 when off.
 */
using UnityEngine;
using UnityEngine.UI;

public class showTutorial : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		if(!PlayerPrefs.HasKey("firstRun"))
		{
			PlayerPrefs.SetInt("firstRun", 1);
			GetComponent<Toggle>().isOn = true;
			PlayerPrefs.SetInt("tutorial",0);
		}
	}

	public void changeTutData()
	{
		if(GetComponent<Toggle>().isOn)
		{
			print("wlacz");
			PlayerPrefs.SetInt("tutorial",0);
		}
		else
		{
			print("wylacz");
			PlayerPrefs.SetInt("tutorial",1);
		}
	}
}
