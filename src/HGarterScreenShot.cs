/*
 * Keeps account data and per-game data in Unity PlayerPrefs, each value paired with a hash string
 * under a sibling key; a game's keys are "g_" plus its id plus a suffix. The screenshot behaviour
 * has no members.
 */
using UnityEngine;

[HideInInspector]
public class HGarterPlayerPrefs
{
	public HGarterPlayerPrefs ()
	{

	}

	public string[] GetAccountData()
	{
		// A missing key comes back as an empty string.
		return new string[2] {
			PlayerPrefs.GetString ("u_account"),
			PlayerPrefs.GetString ("u_account_h")
		};
	}

	public void SetAccountData(string data,string hash)
	{
		PlayerPrefs.SetString ("u_account", data);
		PlayerPrefs.SetString ("u_account_h", hash);
	}
	public string[] GetGameData(string gameId)
	{
		return new string[2] {
			PlayerPrefs.GetString ("g_"+gameId+"_d"),
			PlayerPrefs.GetString ("g_"+gameId+"_h")
		};
	}
	public void SetGameData(string gameId, string data,string hash ,string[] events)
	{
		PlayerPrefs.SetString ("g_"+gameId+"_d", data);
		PlayerPrefs.SetString ("g_"+gameId+"_h", hash);
		// An event containing a comma comes back as several events when read.
		string eve = string.Join(",", events);
		PlayerPrefs.SetString ("g_"+gameId+"_e", eve);
	}

	public string[] GetSaveEvents(string gameId)
	{
		string events = PlayerPrefs.GetString ("g_"+gameId+"_e");
		// Returns null, not an empty array, when no events are stored.
		return !string.IsNullOrEmpty (events) ? events.Split (',') : null;
	}

	public void Clear(string gameId)
	{
		PlayerPrefs.DeleteKey ("g_"+gameId+"_d");
		PlayerPrefs.DeleteKey ("g_"+gameId+"_h");
		PlayerPrefs.DeleteKey ("g_"+gameId+"_e");
		// Only Clear writes PlayerPrefs to disk; the setters do not call Save.
		PlayerPrefs.Save ();
	}
}

public class HGarterScreenShot : MonoBehaviour {
}
