/*
 * Decides whether to show a web view ad and shows or hides it. Awake hides the frame, reads a rate
 * and a package name from PlayerPrefs, and adds an install checker. EnableDisplay must return
 * true, which also inits the web view, before Display shows it; Close hides it.
 */
using UnityEngine;
using System.Collections.Generic;using System.Linq;

public class ActPackage : MonoBehaviour {
	public GameObject frame;//指定されたウェブビューの親
	public ActWebView actwebview;

	bool view_stat = false;//表示フラグ
	public bool ViewStat{ get{ return view_stat; } }

	float delay_time;
	bool autoshow;
	int rate;//指定された確率で表示する
	string installed;

	InstallCheckPlugin ic;

	void Awake()
	{
		if(frame.activeSelf) frame.SetActive(false);
		rate = PlayerPrefs.GetInt("actadRate", 0);
		installed = PlayerPrefs.GetString("actadPackage", string.Empty);

		ic = gameObject.AddComponent<InstallCheckPlugin>();
	}

	void Start () {
	
	}

	public bool EnableDisplay()
	{
		if( !AdManager.IsAd )
		{
			return false;
		}
		if(ic.isInstalled(installed))
		{
			Debug.LogWarning("ActAd: already installed : package=" + installed);
			return false;
		}
		// The int Range returns 1 to 9, so rate 5 shows on 4 of 9 draws, rate 1 or less never
		// shows, and rate 10 or more always shows.
		if(UnityEngine.Random.Range(1,10) < rate)
		{
			actwebview.Init();
			Debug.Log("ActAd: Display OK");
			return true;
		}else {
			Debug.Log("ActAd: dont Displayed");
			return false;
		}
	}
	public void Display()
	{
		Debug.Log("ActAd:  Display start!!!!!!!");
		if(actwebview != null) actwebview.visible = true;
		frame.SetActive(true);
	}
	
	public void Close()
	{
		Debug.Log("ActAd:  Close start!!!!!!!");
		if(actwebview != null) actwebview.visible = false;
		frame.SetActive(false);
	}
}
