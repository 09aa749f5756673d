/*
 * Runs the week-by-week survival screen. Each week it shows a journal note, removes the supplies
 * listed in that week's row of need_data, then runs a chain of per-supply checks. Each check
 * either warns, ends the run in death or moves on to the next week. Supplies are ids in
 * MainGame.good_list, and good_data maps them to classes: 0 water, 1 food, 2 entertainment, 3
 * drugs, 4 axe. dealGood turns the list into the five private counters that the checks read.
 * Buttons drive the flow in the order btnNote, btnNote_ok, then btnTS_ok once per message, and
 * ts_index records where the chain stopped so btnTS_ok knows where to resume.
 */
using System;
using System.IO;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Refuge : MonoBehaviour
{
	/// <summary>
	/// Parent of the inventory icons; refrushUI destroys its children tagged "ui_good" and rebuilds
	/// them from the good list.
	/// </summary>
	public GameObject ui_layer;
	/// <summary>
	/// Holds scene objects named "g_&lt;id&gt;" for supplies that are not drawn as icons; refrushUI
	/// hides those tagged "ggg" and re-enables the ones still in the good list.
	/// </summary>
	public GameObject other_layer;

	public GameObject ui_note;
	public GameObject ui_ts;
	public GameObject ui_end;
	public GameObject ui_start;
	public Image img_hand;
	//week_index 0 ~ 11
	public int week_index = 0;
	// Supplies on hand this week, by class
	private int water_num;
	private int food_num;
	private int happy_num;
	private int drug_num;
	private int axe_num;
	// Whether this week's chain ends in death
	private bool is_dead = false;
	/// <summary>
	/// Which step of the chain produced the message on ui_ts: 1 water, 2 food, 3 entertainment, 4
	/// drugs, 5 axe, 10 the week's all-clear message, 100 week advanced; btnTS_ok resumes from it.
	/// </summary>
	private int ts_index;

	/// <summary>
	/// Seconds the week banner has been shown; FixedUpdate hides the banner once this passes 1.
	/// </summary>
	private float counter_start;

	public string[] str_info = {"时间过得真快，一周时间就这么过去了，我们逐渐适应了这里的环境。",
								"这一周还是老样子，不过早上我们好像听到了鸟叫声，希望外面的世界还没有毁灭。",
								"在这里呆着太无聊了，我们必须找一些乐子，不然一定会疯掉。",
								"由于长期见不到阳光孩子似乎精神有点不好。",
								"外面的房子一定是塌了，我们听到了挖掘机的声音。",
								"挖掘的声音停了，大家突然很失落，应该想个办法让大家高兴起来。",
								"我感觉自己发高烧了，希望有药品可以帮助我。",
								"我们居然发现了老鼠，但是他从通风口跑了，看来外面的世界不太糟。",
								"已经第九周了，核辐射期已经过去了，我们应该上去看看了。",
								"一周又过去了，没有发生什么事情，连鸟叫声都听不到了。",
								"感觉这里的通风口一定坏了，空气越来越糟糕。",
								"也许就要这么结束了。。。"};

	public string[] str_ok = {"还好我们有充足的准备。",
							"我们坚信自己一定可以坚持下去。",
							"还好我们带了些好东西下来，日子好过多了。",
							"这些药品真是帮了大忙，感谢上帝。",
							"还有幸存者再营救我们，太棒了！",
							"有游戏玩，时间过的快很多。",
							"还好找到了抗生素，我得救了。",
							"虽然我们还有食物，但迟早是个问题。",
							"还好我们带了斧子。",
							"虽然我们还有食物，但迟早是个问题。",
							"这是一个致命的问题。",
							"虽然我们还有食物和水，但还是死在了这里。"};

	public string[] str_info_en = {"Time flies so fast, it has passed in a week, and we have gradually adapted to the environment here.",
							"This week is still the same, but in the morning we seem to have heard the sound of birds, hoping that the outside world has not been destroyed.",
							"It’s boring to stay here, we have to find some fun, or we will be crazy.",
							"Because the sun is not seen for a long time, the child seems to be a little bad.",
							"The house outside must have collapsed. We heard the sound of the excavator.",
							"The sound of the excavation stopped. Everyone suddenly lost. You should find a way to make everyone happy.",
							"I feel that I have a high fever, I hope that medicine can help me.",
							"We actually found the mouse, but he ran from the vent, and it seems that the outside world is not too bad.",
							"It has been ninth week, the nuclear radiation period has passed, we should go up and see.",
							"A week has passed, nothing happened, and even the birds can’t hear it.",
							"I feel that the vents here must be broken and the air is getting worse.",
							"Maybe it's going to end..."};

	public string[] str_ok_en = {"Fortunately, we have sufficient preparations.",
							"We firmly believe that we can persist.",
							"Fortunately, we brought some good things down, and the days are too much.",
							"These drugs really helped a lot, thank God.",
							"There are survivors who rescue us again, great!",
							"There is a game to play, and the time has passed a lot faster.",
							"Fortunately, I found antibiotics, I was saved.",
							"Although we still have food, it is a problem sooner or later.",
							"Fortunately, we brought an axe.",
							"Although we still have food, it is a problem sooner or later.",
							"This is a fatal problem.",
							"Although we still have food and water, we still die here."};

	/// <summary>
	/// One row per week_index, 12 rows in all. Each row holds up to three supply classes to consume
	/// that week, and -1 means no item; row 3, {0,1,3}, takes one water, one food and one drug.
	/// </summary>
	public static int[,] need_data = {{0,-1,-1},
										{1,-1,-1},
										{0,-1,-1},
										{0,1,3},
										{0,-1,-1},
										{1,2,-1},
										{0,3,-1},
										{1,2,-1},
										{0,4,-1},
										{1,-1,-1},
										{0,-1,-1},
										{1,-1,-1}};
	/// <summary>
	/// Maps a good id from 0 to 52 to its supply class; class 5 feeds no counter and is never asked
	/// for by need_data, so those goods are never consumed.
	/// </summary>
	public static int[] good_data = {5,5,2,5,5,5,2,5,2,2,5,5,
										1,0,1,1,0,5,1,5,1,1,0,0,
										5,3,5,5,5,5,5,0,5,5,4,5,
										5,2,2,5,5,5,5,5,5,5,5,5,
										1,0,0,5,5};

	public AudioSource as_note;

	public GameObject ui_exit;

	private void Awake()
	{
		Application.targetFrameRate = 60;
		// Ads are set up only on Android and iOS, using the ids that StartGame picks for the
		// platform.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The handler reloads the interstitial after each close, so showInser can find one
			// ready later.
			admob.Admob.Instance().interstitialEventHandler += onInterstitialEvent;
			admob.Admob.Instance().initSDK(StartGame.admob_id, null);
			admob.Admob.Instance().loadInterstitial(StartGame.admob_inser);
			//内部广告
			Advertisement.Initialize(StartGame.unity_ads);
		}

		//读取csv
		readCSV();

		refrushUI();

		week_index = 0;
		ui_note.SetActive(false);
		ui_ts.SetActive(false);
		ui_end.SetActive(false);
		img_hand.gameObject.SetActive(false);
		ui_exit.SetActive(false);
		// Banner text is 1-based, so week_index 0 reads "Week 1".
		ui_start.transform.Find("txt_info").GetComponent<Text>().text = "Week " + (week_index + 1);
		ui_start.SetActive(true);
		// FixedUpdate hides this banner and shows img_hand after one second.
		counter_start = 0;

		// The counters come from the same good_list that refrushUI has just drawn.
		dealGood();
	}

	/// <summary>
	/// Recounts every supply class from MainGame.good_list, taking each id modulo 100 as the index
	/// into good_data. An id such as 137 therefore counts as good 37, which is class 2,
	/// entertainment. Ids whose remainder is past the end of good_data throw.
	/// </summary>
	public void dealGood()
	{
		water_num = 0;
		food_num = 0;
		happy_num = 0;
		drug_num = 0;
		axe_num = 0;
		for (int i = 0; i < MainGame.good_list.Count; i++)
		{
			int good_id = MainGame.good_list[i] % 100;
			int class_index = good_data[good_id];
			if (class_index == 0) { water_num++; }
			if (class_index == 1) { food_num++; }
			if (class_index == 2) { happy_num++; }
			if (class_index == 3) { drug_num++; }
			if (class_index == 4) { axe_num++; }
		}
	}

	public void refrushUI()
	{
		// GetComponentsInChildren returns only active objects, so this pass hides whichever "ggg"
		// objects are currently shown before the loop re-enables those still owned.
		RectTransform[] g_rect = other_layer.GetComponentsInChildren<RectTransform>();
		foreach (RectTransform child in g_rect)
		{
			if (child.tag == "ggg") { child.gameObject.SetActive(false); }
		}

		RectTransform[] rect = ui_layer.GetComponentsInChildren<RectTransform>();
		foreach (RectTransform child in rect)
		{
			if (child.tag == "ui_good") { Destroy(child.gameObject); }
		}

		int good_ui_index = 0;
		for (int i = 0; i < MainGame.good_list.Count; i++)
		{
			int good_id = MainGame.good_list[i] % 100;
			// These ids are drawn as icons. Every other id needs a matching "g_<id>" child under
			// other_layer, because Find returns null otherwise and the SetActive call throws.
			if (good_id == 12 || good_id == 13 || good_id == 14 || good_id == 15 ||
				good_id == 16 || good_id == 18 || good_id == 20 || good_id == 21 ||
				good_id == 22 || good_id == 25 || good_id == 31 || good_id == 47 ||
				good_id == 48 || good_id == 49 || good_id == 50)
			{
				// Icons fill a grid of 12 per row, 90 units apart across and 80 down; icon index
				// 13 lands at x = -490 + 90 = -400, y = 270 - 80 = 190.
				GameObject good_ui = (GameObject)Instantiate(Resources.Load("Pre/ui_good"),
									new Vector3((-490 + 90 * (good_ui_index % 12)), (270 - 80 * (good_ui_index / 12)), 0), Quaternion.Euler(0, 0, 0));
				good_ui.transform.SetParent(ui_layer.transform, false);
				good_ui.GetComponent<UI_Good>().initGood(good_id);
				good_ui_index++;

			}
			else
			{
				Debug.Log("t_good_id" + good_id);
				other_layer.transform.Find("g_" + good_id).gameObject.SetActive(true);
			}
		}
	}

	private void FixedUpdate()
	{
		if (ui_start.activeSelf == true)
		{
			counter_start += Time.fixedDeltaTime;
			// The counter runs in fixed-step seconds, so it stops advancing while Time.timeScale
			// is 0.
			if (counter_start > 1)
			{
				counter_start = 0;
				ui_start.SetActive(false);
				img_hand.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Opens the week's journal entry and resets the chain state; btnNote_ok is the step that
	/// follows it.
	/// </summary>
	public void btnNote()
	{
		as_note.Play();
		ui_note.transform.Find("txt0").GetComponent<Text>().text = "Week " + (week_index + 1);
		ui_note.transform.Find("txt_info").GetComponent<Text>().text = str_info_en[week_index];
		ui_note.SetActive(true);
		is_dead = false;
		ts_index = 0;

		img_hand.gameObject.SetActive(false);
	}
	public void btnNote_ok()
	{
		ui_note.SetActive(false);
		//删除3种物品 --> 检查三个地方
		for (int i = 0; i < 3; i++)
		{
			// For each of the week's three needs, this removes the first good in list order whose
			// class matches. It then lowers that class's counter even if no good matched, so a
			// shortage shows up as a negative count.
			int index = need_data[week_index, i];
			Debug.Log("need_index = " + index);
			if (index >= 0)
			{
				//in good_list
				for (int j = 0; j < MainGame.good_list.Count; j++)
				{
					int good_id = MainGame.good_list[j] % 100;
					int class_index = good_data[good_id];
					if (index == class_index)
					{
						MainGame.good_list.RemoveAt(j);
						break;
					}
				}

				if (index == 0) { water_num--; }
				if (index == 1) { food_num--; }
				if (index == 2) { happy_num--; }
				if (index == 3) { drug_num--; }
				if (index == 4) { axe_num--; }
			}
		}
		refrushUI();

		// Entertainment is left out of this test. The all-clear path still runs the full chain
		// from btnTS_ok, through ts_index 10, and catches it there. Example: in week 3 with no
		// drugs, drug_num drops to -1, so the chain starts at water at once.
		if (water_num >= 0 && food_num >= 0 && drug_num >= 0 && axe_num >= 0)
		{
			ts_index = 10;
			makeTS(str_ok_en[week_index], 0);
		}
		else
		{
			ts_index = 0;
			dealGood_water();
		}
	}
	/// <summary>
	/// The chain runs water, food, entertainment, drugs, axe. A count of exactly 1 or 0 warns in
	/// blue and waits for btnTS_ok, a negative count sets is_dead and shows red, and a higher count
	/// falls through to the next check.
	/// </summary>
	public void dealGood_water()
	{
		if (water_num == 1)
		{
			ts_index = 1;
			is_dead = false;
			makeTS("But our water is running out.", 1);
		}
		else if (water_num == 0)
		{
			ts_index = 1;
			is_dead = false;
			makeTS("Has water, consciousness has been blurred.", 1);
		}
		else if (water_num < 0)
		{
			ts_index = 1;
			is_dead = true;
			makeTS("Water......", 2);
		}
		else
		{
			dealGood_food();
		}
	}

	public void dealGood_food()
	{
		if (food_num == 1)
		{
			ts_index = 2;
			is_dead = false;
			makeTS("But our food is running out.", 1);
		}
		else if (food_num == 0)
		{
			ts_index = 2;
			is_dead = false;
			makeTS("We have nothing to eat. It's not the way to go on like this.", 1);
		}
		else if (food_num < 0)
		{
			ts_index = 2;
			is_dead = true;
			makeTS("I have no strength to write any more...", 2);
		}
		else
		{
			dealGood_happy();
		}
	}

	/// <summary>
	/// Entertainment and drugs warn only at 0, not at 1.
	/// </summary>
	public void dealGood_happy()
	{
		if (happy_num == 0)
		{
			ts_index = 3;
			is_dead = false;
			makeTS("Without any entertainment, everybody has gone mad.", 1);
		}
		else if (happy_num < 0)
		{
			ts_index = 3;
			is_dead = true;
			makeTS("We broke down and started attacking each other, nightmares...", 2);
		}
		else
		{
			dealGood_drug();
		}
	}

	public void dealGood_drug()
	{
		if (drug_num == 0)
		{
			ts_index = 4;
			is_dead = false;
			makeTS("Without drugs, you're going to die, damn it.", 1);
		}
		else if (drug_num < 0)
		{
			ts_index = 4;
			is_dead = true;
			makeTS("Not escape the fate of the arrangements, goodbye to the world.", 2);
		}
		else
		{
			dealGood_axe();
		}
	}

	/// <summary>
	/// Axe gives no warning; any count that is not negative finishes the chain and starts the next
	/// week.
	/// </summary>
	public void dealGood_axe()
	{
		if (axe_num < 0)
		{
			ts_index = 5;
			is_dead = true;
			makeTS("The hole was blocked, but we had no tools to use, which was a problem.", 2);
		}
		else
		{
			// No branch in btnTS_ok matches 100 and no message is shown, so the next step is the
			// banner and then btnNote.
			ts_index = 100;
			week_index++;
			ui_start.transform.Find("txt_info").GetComponent<Text>().text = "Week " + (week_index + 1);
			ui_start.SetActive(true);
			counter_start = 0;
		}
	}

	/// <summary>
	/// Colour code: 0 black, 1 blue, 2 red; any other index keeps the previous colour.
	/// </summary>
	public void makeTS(string t_str, int index)
	{
		if (index == 0)
		{
			ui_ts.transform.Find("txt_info").GetComponent<Text>().color = new Color32(0, 0, 0, 255);
		}
		if (index == 1)
		{
			ui_ts.transform.Find("txt_info").GetComponent<Text>().color = new Color32(0, 0, 255, 255);
		}
		if (index == 2)
		{
			ui_ts.transform.Find("txt_info").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
		}
		ui_ts.transform.Find("txt_info").GetComponent<Text>().text = t_str;
		ui_ts.SetActive(true);
	}
	/// <summary>
	/// Closing a message resumes the chain at the check after the one that set ts_index; death
	/// overrides that and goes to the end screen.
	/// </summary>
	public void btnTS_ok()
	{
		ui_ts.SetActive(false);
		//check what the next step is
		if (is_dead)
		{
			dealEnd();
		}
		else if (ts_index == 1)
		{
			dealGood_food();
		}
		else if (ts_index == 2)
		{
			dealGood_happy();
		}
		else if (ts_index == 3)
		{
			dealGood_drug();
		}
		else if (ts_index == 4)
		{
			dealGood_axe();
		}
		else if (ts_index == 10)
		{
			// week_index runs from 0 to 10 through dealGood_axe. Returning to the start scene at
			// 11 is the win, and it happens before the final week's checks run.
			if (week_index == 11)
			{
				btnEnd_main();
			}
			else
			{
				ts_index = 0;
				dealGood_water();
			}
		}
	}

	public void dealEnd()
	{
		// A zero timeScale stops FixedUpdate; btnEnd_main sets it back to 1 because the value
		// persists across scene loads.
		Time.timeScale = 0;
		ui_end.transform.Find("txt_info").GetComponent<Text>().text = "You haven't survived.";
		ui_end.SetActive(true);
		showInser();
	}
	public void btnEnd_main()
	{
		// Restoring the time scale before loading matters because dealEnd leaves it at 0.
		Time.timeScale = 1;
		SceneManager.LoadScene("StartGame");
	}

	public void btnExit()
	{
		ui_exit.SetActive(true);
	}
	public void btnExit_yes()
	{
		Application.Quit();
	}
	public void btnExit_no()
	{
		ui_exit.SetActive(false);
	}

	void onInterstitialEvent(string eventName, string msg)
	{
		Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
		if (eventName == admob.AdmobEvent.onAdClosed)
		{
			admob.Admob.Instance().loadInterstitial(StartGame.admob_inser);
		}
	}

	/// <summary>
	/// Prefers the AdMob interstitial and falls back to Unity Ads when none is loaded; on other
	/// platforms nothing is shown.
	/// </summary>
	public void showInser()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (admob.Admob.Instance().isInterstitialReady())
			{
				admob.Admob.Instance().showInterstitial();
			}
			else
			{
				ShowUnity();
			}
		}
	}

	/// <summary>
	/// Shows a Unity ad only when one is ready; otherwise nothing happens.
	/// </summary>
	public void ShowUnity()
	{
		//如果准备好显示播放广告
		if (Advertisement.IsReady())
		{
			Advertisement.Show();

		}
	}

	private void readCSV()
	{
	}

	/// <summary>
	/// Reads a text file into an ArrayList of lines, joining path and name with "//"; if the file
	/// cannot be opened it prints the exception and returns null.
	/// </summary>
	private ArrayList LoadFile(string path, string str)
	{
		StreamReader sr = null;
		try
		{
			sr = File.OpenText(path + "//" + str);
		}
		catch (Exception e)
		{
			print(e.ToString());
			return null;
		}
		string line;

		ArrayList arrayList = new ArrayList();

		while ((line = sr.ReadLine()) != null)
		{
			arrayList.Add(line);
		}
		sr.Close();
		sr.Dispose();
		return arrayList;
	}

	/// <summary>
	/// Works like LoadFile but also logs each line as it is read.
	/// </summary>
	private ArrayList LoadFile_a(string path, string str)
	{
		StreamReader sr = null;
		try
		{
			sr = File.OpenText(path + "//" + str);
		}
		catch (Exception e)
		{
			print(e.ToString());
			return null;
		}
		string line;

		ArrayList arrayList = new ArrayList();

		while ((line = sr.ReadLine()) != null)
		{
			Debug.Log(line);
			arrayList.Add(line);
		}
		sr.Close();
		sr.Dispose();
		return arrayList;
	}
}
