/*
 * Runs the title screen: picks the ad ids for the platform, shows the start panel, reveals the
 * teaching panel after two seconds and loads the MainGame scene on start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class StartGame : MonoBehaviour
{
	public GameObject ui_start;
	public GameObject ui_teach;

	// admob
	public static string admob_id = "YOUR_ADMOB_APP_ID_ANDROID";
	/// <summary>
	/// Refuge.Awake reads these statics in the next scene; they keep the Android values unless
	/// Awake here switches them for iOS.
	/// </summary>
	public static string admob_banner = "YOUR_ADMOB_BANNER_ID_ANDROID";
	public static string admob_inser = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";
	public static string admob_video = "YOUR_ADMOB_VIDEO_ID_ANDROID";
	public static string unity_ads = "YOUR_UNITY_ADS_GAME_ID_ANDROID";

	private float counter_start = 0;
	/// <summary>
	/// 0 while the timer is still counting; set to 1 once the teaching panel shows, which stops the
	/// timer.
	/// </summary>
	private int start_index = 0;

	private void Awake()
	{
		Application.targetFrameRate = 60;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			admob_id = "YOUR_ADMOB_APP_ID_IOS";
			admob_banner = "YOUR_ADMOB_BANNER_ID_IOS";
			admob_inser = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";
			admob_video = "YOUR_ADMOB_VIDEO_ID_IOS";
			unity_ads = "YOUR_UNITY_ADS_GAME_ID_IOS";
		}

		counter_start = 0;
		start_index = 0;
		ui_start.SetActive(true);
		ui_teach.SetActive(false);
	}

	private void FixedUpdate()
	{
		if (start_index == 0)
		{
			counter_start += Time.fixedDeltaTime;
			if (counter_start > 2)
			{
				ui_teach.SetActive(true);
				start_index = 1;
			}
		}
	}

	public void btnStart()
	{
		SceneManager.LoadScene("MainGame");
	}
}
