/*
 * Runs one timed level: Awake reads the level number saved under the "levelConditions" key, which
 * sets the countdown, places "Superhero" and "Completion_Point", and turns on the matching LPlay
 * object. Start resets the shared GameManager flags, time scale and audio, then Update counts
 * Count down into the timer text. Pausing, winning, failing and running out of time each call
 * ColorChangeToZero, which hides the HUD and stops the countdown, show a popup chosen by index,
 * and start TimeZero to freeze time. The GameManager win, gameover and timeover flags are checked
 * so that only the first ending to happen shows its popup.
 */
using UnityEngine;
using System.Collections;

public class GamePlayScript : MonoBehaviour 
{
	public GameObject[] LPlay;
	public GameObject[] popups;
	public GameObject convas;
	public tk2dTextMesh timer;
	[HideInInspector]
	public bool onetime;

	/// <summary>
	/// Remaining seconds. Stays at 10 when the saved level is not one of the twelve that initialize
	/// handles.
	/// </summary>
	[HideInInspector]
	public float Count=10;
	[HideInInspector]
	public bool twotime;

	/// <summary>
	/// Assigned in Start, not Awake, so it is null until this component's Start has run.
	/// </summary>
	public static GamePlayScript Static;

	void Awake()
	{
		initialize();
	}

	// Use this for initialization
	void Start () 
	{
		Static=this;

		Time.timeScale = 1;
		AudioListener.pause=false;
		GameManager.Instance.first_time = true;
		GameManager.Instance.gameover = false;
		GameManager.Instance.win = false;
		GameManager.Instance.timeover = false;
		twotime=false;
		timer =GameObject.Find ("Timer").GetComponent<tk2dTextMesh>();
		ColorChangeToOne ();
		GameObject.Find("Power_Boost").GetComponent<tk2dTextMesh>().text=PlayerPrefs.GetFloat("Boost").ToString();

		TsAdsManager.InitializeAdmobInterstitial();

		TsAdsManager.HideAdmob();
	}


	// Update is called once per frame
	void Update ()
	{
		// Forced every frame, along with the boost text below.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		GameObject.Find("Power_Boost").GetComponent<tk2dTextMesh>().text=PlayerPrefs.GetFloat("Boost").ToString();
		// Reached once Count falls below 1. Setting twotime makes this branch run a single time
		// rather than on every later frame.
		if(Count<1  && twotime==false)
		{
			if(!GameManager.Instance.win)
			{
				// timeover is set even after a fail, but the popup below appears only if no other
				// ending has shown one.
				GameManager.Instance.timeover=true;
				if(!GameManager.Instance.gameover && !GameManager.Instance.win)
				{
					ColorChangeToZero();
					popups[4].SetActive(true);
				}
				StartCoroutine(TimeZero());
				showUnityAd();

			}
			onetime=true;
			twotime=true;
		}
		// onetime is true while any panel is up, so the countdown holds during pause and after an
		// ending.
		if(!onetime)
		{
		   Count -= Time.deltaTime;
		   // Example: Count 70.4 gives minutes 1 and seconds 10, shown as "01:10". Any value below
		   // 1 shows "00:00".
		   float minutes = Mathf.FloorToInt(Count / 60);  
		   float seconds = Mathf.FloorToInt(Count % 60);
			timer.text=string.Format("{0:00}:{1:00}", minutes, seconds);
		}
	}

	void btnNextLevel()
	{
		// Reloading the same scene makes initialize read the new level number in Awake.
		int count=PlayerPrefs.GetInt("levelConditions")+1;
		PlayerPrefs.SetInt("levelConditions",count);
		Application.LoadLevel(Application.loadedLevel);
	}

	void btnPause()
	{
		AudioListener.pause=true;
		if(!GameManager.Instance.gameover && !GameManager.Instance.timeover && !GameManager.Instance.win)
		{
			ColorChangeToZero ();
			popups[0].SetActive(true);
		}
		// Runs even when no pause popup appears. If btnResume runs within half a second, onetime
		// is cleared and the freeze is skipped.
		StartCoroutine(TimeZero());
	}

	/// <summary>
	/// Waits 0.5 s of scaled time, the length of the panel tweens, before freezing the game with
	/// timeScale 0, unless a resume has cleared onetime in the meantime.
	/// </summary>
	IEnumerator TimeZero()
	{
		yield return new WaitForSeconds(0.5f);
		if(onetime)
			Time.timeScale = 0;
	}

	void btnMenu()
	{
		TsAdsManager.VisibleAdmob ();
		TsAdsManager.ShowAdmobInterstitial();
		Application.LoadLevel ("0_MainMenu");

	}

	void btnReplay()
	{
		Opsive.ThirdPersonController.Input.UnityInput.controls = true;
		Application.LoadLevel(Application.loadedLevel);
	}

	void btnResume()
	{
		// Needed because TimeZero may already have set timeScale to 0.
		Time.timeScale=1;
		AudioListener.pause=false;
		ColorChangeToOne ();
		popups[0].SetActive(false);
	}

	
	/// <summary>
	/// Reverses ColorChangeToZero. It shows the canvas, restarts the countdown by clearing onetime,
	/// and tweens TimerBg and Pause back down to y 1.8 over 0.5 s. Pause moves in local space and
	/// TimerBg in world space.
	/// </summary>
	public void ColorChangeToOne()
	{

		onetime=false;
		AudioListener.pause=false;
		convas.SetActive (true);
		iTween.MoveTo(GameObject.Find ("TimerBg"),iTween.Hash("y",1.8f,"time",0.5f,"easetype",iTween.EaseType.easeOutElastic));
		iTween.MoveTo(GameObject.Find ("Pause"),iTween.Hash("y",1.8f,"time",0.5f,"islocal",true,"easetype",iTween.EaseType.easeOutElastic));
	}
	/// <summary>
	/// Hides the canvas and stops the countdown. It moves TimerBg and Pause up to y 4 over 0.5 s,
	/// the same delay TimeZero waits before freezing.
	/// </summary>
	public void ColorChangeToZero()
	{

		onetime=true;
		convas.SetActive (false);
		iTween.MoveTo(GameObject.Find ("TimerBg"),iTween.Hash("y",4f,"time",0.5f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(GameObject.Find ("Pause"),iTween.Hash("y",4f,"time",0.5f,"islocal",true,"easetype",iTween.EaseType.linear));
	}

	/// <summary>
	/// Sets the local position but the world rotation. GameObject.Find returns null when no active
	/// object has the name, so a missing object throws here.
	/// </summary>
	void placeObject(string name,Vector3 pos,Vector3 rot)
	{
		GameObject.Find(name).transform.localPosition=pos;
		GameObject.Find(name).transform.eulerAngles=rot;
	}

	void showUnityAd()
	{
		// Audio stays paused until ColorChangeToOne or the next scene's Start unpauses it.
		AudioListener.pause=true;
		TsAdsManager.ShowUnityAd();

	}

	public void LevelFail()
	{
		// gameover is set before the check, so a later LevelWin or time-over shows no popup of its
		// own.
		GameManager.Instance.gameover=true;
		Handheld.Vibrate ();
		if(!GameManager.Instance.win && !GameManager.Instance.timeover)
		{
			ColorChangeToZero ();
			popups[1].SetActive(true);
		}
		StartCoroutine(TimeZero());
		showUnityAd();
	}

	public void LevelWin()
	{
		GameManager.Instance.win=true;
		// Unlike LevelFail, the freeze, unlock and ad here all run only inside the guard.
		if(!GameManager.Instance.gameover && !GameManager.Instance.timeover)
		{
			ColorChangeToZero();
			// Level 12 gets popups[3] instead of popups[2].
			if(PlayerPrefs.GetInt("levelConditions")==12)
			{
				popups[3].SetActive(true);
			}
			else
			{
				popups[2].SetActive(true);
			}
			StartCoroutine(TimeZero());
			open_lock();
			showChart();
		}
	}

	void open_lock()
	{
		// Unlocks the next level only when the player has beaten the highest unlocked level, and
		// never past 12. Example: with Level 3, winning level 3 stores 4, while winning level 2
		// leaves it at 3.
		if(PlayerPrefs.GetInt("Level")<12 && PlayerPrefs.GetInt("levelConditions")==PlayerPrefs.GetInt("Level"))
		{
			PlayerPrefs.SetInt("Level",PlayerPrefs.GetInt("Level")+1);
		}
	}

	void showChart()
	{
		AudioListener.pause=true;
		TsAdsManager.ShowChartboost();
	}

	void initialize()
	{
	  // Each branch sets the time limit in seconds, the start and goal transforms, and LPlay[level
	  // - 1]. A level outside 1 to 12, such as 13 after btnNextLevel on level 12, matches no
	  // branch. In that case Count stays 10 and no LPlay object is activated.
	  if(PlayerPrefs.GetInt("levelConditions")==1)
	  {
		  Count=70;
		  placeObject("Superhero",new Vector3(255,-28.6f,142.3f),new Vector3(0,90,0));
		  placeObject("Completion_Point",new Vector3(311.94f,-28.56f,113.71f),new Vector3(0,60,0));
		LPlay[0].SetActive(true);

	  }
		else
	  if(PlayerPrefs.GetInt("levelConditions")==2)
	  {
		  Count=90;
		  placeObject("Superhero",new Vector3(255,-28.6f,142.3f),new Vector3(0,90,0));
		  placeObject("Completion_Point",new Vector3(322.93f,-24.37f,94.08f),new Vector3(0,59.6f,0));
		LPlay[1].SetActive(true);
	  }
		else
	    if(PlayerPrefs.GetInt("levelConditions")==3)
	  {
		  Count=120;
		placeObject("Superhero",new Vector3(252.73f,-28.6f,141.85f),new Vector3(0,90,0));
		placeObject("Completion_Point",new Vector3(395.73f,-21.87f,89.62f),new Vector3(0,7.7f,0));
		LPlay[2].SetActive(true);
	  }
		else
	  if(PlayerPrefs.GetInt("levelConditions")==4)
	  {
		  Count=120;
		  placeObject("Superhero",new Vector3(252.73f,-28.6f,141.85f),new Vector3(0,90,0));
		  placeObject("Completion_Point",new Vector3(428.1f,-23.4f,89.07f),new Vector3(0,0,0));
		LPlay[3].SetActive(true);
	  }
		else
	  if(PlayerPrefs.GetInt("levelConditions")==5)
	  {
		  Count=95;
		  placeObject("Superhero",new Vector3(258.42f,-27.45f,137.09f),new Vector3(0,0,0));
		  placeObject("Completion_Point",new Vector3(331f,-20.72f,185),new Vector3(0,0,0));
		LPlay[4].SetActive(true);
	  }
		else
	  if(PlayerPrefs.GetInt("levelConditions")==6)
	  {
		  Count=170;
		  placeObject("Superhero",new Vector3(315.9f,4.892f,246.1f),new Vector3(0,0,0));
		  placeObject("Completion_Point",new Vector3(290,-0.83f,292.3f),new Vector3(0,90,0));
		LPlay[5].SetActive(true);
	  }
		else
	  if(PlayerPrefs.GetInt("levelConditions")==7)
	  {
		  Count=200;
		  placeObject("Superhero",new Vector3(315.9f,4.892f,246.1f),new Vector3(0,0,0));
		  placeObject("Completion_Point",new Vector3(270.73f,-0.83f,313.77f),new Vector3(0,90,0));
		LPlay[6].SetActive(true);
	  }
		else
      if(PlayerPrefs.GetInt("levelConditions")==8)
	  {
		  Count=140;
		  placeObject("Superhero",new Vector3(418.2f,0.778f,462.98f),new Vector3(0,270,0));
		  placeObject("Completion_Point",new Vector3(287.3f,1.23f,464.81f),new Vector3(0,-1.1f,0));
		LPlay[7].SetActive(true);
	  }
		else
      if(PlayerPrefs.GetInt("levelConditions")==9)
	  {
		  Count=190;
		  placeObject("Superhero",new Vector3(342.52f,-1.3f,256.65f),new Vector3(0,300,0));
		  placeObject("Completion_Point",new Vector3(296.8f,0.9f,267.82f),new Vector3(0,0,0));
		LPlay[8].SetActive(true);
	  }
		else
      if(PlayerPrefs.GetInt("levelConditions")==10)
	  {
		  Count=205;
		  placeObject("Superhero",new Vector3(418.2f,0.778f,462.98f),new Vector3(0,270,0));
		  placeObject("Completion_Point",new Vector3(182,1.23f,456.41f),new Vector3(0,0,0));
		LPlay[9].SetActive(true);
	  }
		else
      if(PlayerPrefs.GetInt("levelConditions")==11)
	  {
		  Count=105;
		  placeObject("Superhero",new Vector3(407.82f,-7.15f,259.63f),new Vector3(0,90,0));
		  placeObject("Completion_Point",new Vector3(450.42f,-20.43f,316.01f),new Vector3(0,75,0));
		LPlay[10].SetActive(true);
	  }
		else
      if(PlayerPrefs.GetInt("levelConditions")==12)
	  {
		  Count=160;
		placeObject("Superhero",new Vector3(432.7f,3.38f,463.56f),new Vector3(0,270,0));
		placeObject("Completion_Point",new Vector3(192.55f,5.82f,463.87f),new Vector3(0,0,0));
		LPlay[11].SetActive(true);
	  }
	}


}
