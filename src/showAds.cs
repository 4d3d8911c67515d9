/*
 * Inspector settings: a revmobAds flag and timeToShowAds, default 120.
 */
using UnityEngine;

public class showAds : MonoBehaviour
{
	public bool revmobAds = true;
	public float timeToShowAds = 120;
}
