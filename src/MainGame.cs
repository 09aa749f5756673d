/*
 * Runs the timed collection scene: a 60-second countdown, six layers browsed with left and right
 * buttons, and two hand slots that items are picked into and put back from. Shared state lives in
 * statics, and share() returns the instance set in Awake, so BtnGood and Enter can reach both.
 * Awake resets the timer, panels and delivered list, then Start empties both hands and shows layer
 * 0. dropEnter moves held items into good_list. With empty hands and 15 or fewer seconds left, it
 * offers an ad and loads the Refuge scene.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using admob;
using UnityEngine.Advertisements;

public class MainGame : MonoBehaviour
{
    public GameObject[] ui_hand;
    public GameObject[] game_layer;

    public GameObject btn_left;
    public GameObject btn_right;

    public GameObject ui_warn;
    public GameObject ui_end;
    public GameObject txt_ts;
    public GameObject ui_exit;

    public GameObject img_warn;

    public Text txt_time;

    /// <summary>
    /// Item index in each hand, -1 when empty. An index of 100 or more is a two-handed item stored
    /// in both slots.
    /// </summary>
    public static int[] hand_has_good = new int[2];
    /// <summary>
    /// Layer each hand's item was taken from. btnHand only puts an item back while that layer is
    /// showing.
    /// </summary>
    public static int[] hand_good_layer = new int[2];

    /// <summary>
    /// Items handed in through dropEnter. Static data outlives a scene load, so Awake clears it.
    /// </summary>
    public static List<int> good_list = new List<int>();

    /// <summary>
    /// Current layer, 0 to 5, used directly as the index into game_layer.
    /// </summary>
    public static int game_index = 0;

    public static int game_time;
    /// <summary>
    /// Fixed-step time gathered toward the next whole second.
    /// </summary>
    private float counter_time;

    private static MainGame instance;

    public AudioSource as_warn;
    public AudioSource as_get;
    public static MainGame share() {
        return instance;
    }

    void Awake()
    {
        Application.targetFrameRate = 60;

        // Ads are set up only on Android and iOS, and showInser checks the same platforms.
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
            Admob.Instance().interstitialEventHandler += onInterstitialEvent;
            Admob.Instance().initSDK(StartGame.admob_id);
            Admob.Instance().loadInterstitial(StartGame.admob_inser);

            Advertisement.Initialize(StartGame.unity_ads);
        }

        instance = this;

        game_time = 60;
        counter_time = 0;
        ui_end.SetActive(false);
        txt_ts.SetActive(false);
        ui_exit.SetActive(false);
        txt_ts.GetComponent<Text>().text = "Enter the shelter!";
        good_list.Clear();
    }
    // Start is called before the first frame update
    void Start()
    {
        hand_has_good[0] = -1;
        hand_has_good[1] = -1;

        game_index = 0;
        dealChangeLayer();
        
        
    }

    /// <summary>
    /// Hides all six layers and shows the one at game_index. Left is hidden on layer 1 and right on
    /// layer 5, the two ends of the walk order 1, 0, 2, 3, 4, 5 that btnChangeLayer follows.
    /// </summary>
    public void dealChangeLayer(){
        game_layer[0].SetActive(false);
        game_layer[1].SetActive(false);
        game_layer[2].SetActive(false);
        game_layer[3].SetActive(false);
        game_layer[4].SetActive(false);
        game_layer[5].SetActive(false);

        btn_left.SetActive(false);
        btn_right.SetActive(false);
        if(game_index==0 || game_index==2 || game_index==3 || game_index==4){
            btn_left.SetActive(true);
            btn_right.SetActive(true);
        }
        if(game_index==1){
            btn_left.SetActive(false);
            btn_right.SetActive(true);
        }
        if(game_index==5){
            btn_left.SetActive(true);
            btn_right.SetActive(false);
        }

        game_layer[game_index].SetActive(true);
    }
    
    public void dropEnter(){
        if(hand_has_good[0]>=0 || hand_has_good[1]>=0){
            // A two-handed item fills both slots but is added only once. For example, hands
            // holding 103 and 103 add a single 103.
            if(hand_has_good[0]>=100){
                good_list.Add(hand_has_good[0]);
                hand_has_good[0] = -1;
                hand_has_good[1] = -1;
            }else{
                if(hand_has_good[0]>=0){
                    good_list.Add(hand_has_good[0]);
                }
                if(hand_has_good[1]>=0){
                    good_list.Add(hand_has_good[1]);
                }

                hand_has_good[0] = -1;
                hand_has_good[1] = -1;
            }
        }else{
            // With empty hands, at 20 seconds left only a warning appears. At 15 or fewer, the
            // scene ends.
            if(game_time>15){
                addWarning();
            }else{
                showInser();
                // Time.timeScale is global and survives a scene load, so it is reset in case the
                // time-out paused it.
                Time.timeScale = 1;
                SceneManager.LoadScene("Refuge");
            }
        }
        refrushHand();
    }

    /// <summary>
    /// Shows the empty-hand sprite for -1, otherwise ui/ui_g_ plus index % 100. So 103 shows ui_g_3
    /// in both slots.
    /// </summary>
    public void refrushHand()
    {
        if(hand_has_good[0]==-1){
            ui_hand[0].GetComponent<Image>().sprite = Resources.Load("btn_hand", typeof(Sprite)) as Sprite;
        }else{
            ui_hand[0].GetComponent<Image>().sprite = Resources.Load("ui/ui_g_"+(hand_has_good[0]%100), typeof(Sprite)) as Sprite;
        }
        if(hand_has_good[1]==-1){
            ui_hand[1].GetComponent<Image>().sprite = Resources.Load("btn_hand", typeof(Sprite)) as Sprite;
        }else{
            ui_hand[1].GetComponent<Image>().sprite = Resources.Load("ui/ui_g_"+(hand_has_good[1]%100), typeof(Sprite)) as Sprite;
        }
    }

    public void addWarning(){
        // Each call spawns another warning text under ui_warn.
        GameObject go_warn = (GameObject)Instantiate(Resources.Load("Pre/txt_warn"), new Vector3(80.0f,125.0f,0.0f), Quaternion.Euler(0, 0, 0));
        go_warn.transform.SetParent(ui_warn.transform,false);
        go_warn.GetComponent<WarnTxt>().initTxt("The resource is not enough,then to collect!");
    }

    void FixedUpdate()
    {
        // Hidden every step and shown again only on layer 3. img_warn0 shows while anything is
        // held, and img_warn1 shows when hands are empty and 15 or fewer seconds remain.
        img_warn.SetActive(false);

        if(game_index==3){
            if(hand_has_good[0]>=0 || hand_has_good[1]>=0){
                img_warn.GetComponent<Image>().sprite = Resources.Load("img_warn0", typeof(Sprite)) as Sprite;
                img_warn.SetActive(true);
            }else{
                if(game_time>15){
                    img_warn.SetActive(false);
                }else{
                    img_warn.GetComponent<Image>().sprite = Resources.Load("img_warn1", typeof(Sprite)) as Sprite;
                    img_warn.SetActive(true);
                }
            }
        }


        // The remainder past one second is dropped when counter_time resets to 0.
        if(game_time>0){
            counter_time += Time.fixedDeltaTime;
            if(counter_time>=1){
                counter_time = 0;
                game_time--;
            }
        }
        // activeSelf makes the warning sound play once, when 15 seconds is first reached.
        if(game_time<=15 && !txt_ts.activeSelf){
            as_warn.Play();
            txt_ts.SetActive(true);
        }

        // Pausing stops further FixedUpdate calls, so the end panel is set up once.
        if(game_time<=0){
            game_time = 0;

            Time.timeScale = 0;
            ui_end.transform.Find("txt_info").GetComponent<Text>().text = "You don't succeed into shelters, unfortunately killed by the bomb.";
            ui_end.SetActive(true);
        }

        txt_time.text = game_time.ToString();
    }
    void Update()
    {
        
    }

    /// <summary>
    /// Puts an item back only while its source layer is showing. The hand is cleared and the
    /// matching good button re-enabled. A two-handed item goes through dealDrop2, which clears both
    /// hands.
    /// </summary>
    public void btnHand(int index){
        if(index==0 && hand_has_good[0]>=0 && hand_good_layer[0]==game_index){
            if(hand_has_good[0]<100){
                RectTransform[] list = game_layer[game_index].GetComponentsInChildren<RectTransform>();
                foreach(var r in list){
                    if(r.tag=="good"){
                        Debug.Log(r.GetComponent<BtnGood>().good_index);
                        // Matches by good_index, so every good button in this layer with that
                        // index becomes clickable again.
                        if(r.GetComponent<BtnGood>().good_index==hand_has_good[0]){
                            r.GetComponent<Button>().interactable = true;
                        }
                    }
                }
                hand_has_good[0] = -1;
            }else{
                dealDrop2(hand_has_good[0]);
            }
        }

        if(index==1 && hand_has_good[1]>=0 && hand_good_layer[1]==game_index){
            if(hand_has_good[1]<100){
                RectTransform[] list = game_layer[game_index].GetComponentsInChildren<RectTransform>();
                foreach(var r in list){
                    if(r.tag=="good"){
                        Debug.Log(r.GetComponent<BtnGood>().good_index);
                        if(r.GetComponent<BtnGood>().good_index==hand_has_good[1]){
                            r.GetComponent<Button>().interactable = true;
                        }
                    }
                }
                hand_has_good[1] = -1;
            }else{
                dealDrop2(hand_has_good[1]);
            }
        }

        refrushHand();
    }

    /// <summary>
    /// Re-enables the current layer's good buttons whose index matches, then empties both hands.
    /// </summary>
    public void dealDrop2(int index){
        RectTransform[] list = game_layer[game_index].GetComponentsInChildren<RectTransform>();
        foreach(var r in list){
            if(r.tag=="good"){
                Debug.Log(r.GetComponent<BtnGood>().good_index);
                if(r.GetComponent<BtnGood>().good_index==index){
                    r.GetComponent<Button>().interactable = true;
                }
            }
        }
        hand_has_good[0] = -1;
        hand_has_good[1] = -1;
    }

    /// <summary>
    /// index 0 is left and 1 is right, each moving one step along 1, 0, 2, 3, 4, 5. Left on layer 1
    /// and right on layer 5 change nothing.
    /// </summary>
    public void btnChangeLayer(int index){
        if(index==0){
            if(game_index==0){
                game_index = 1;
                dealChangeLayer();
            }else if(game_index==2){
                game_index = 0;
                dealChangeLayer();
            }else if(game_index==3){
                game_index = 2;
                dealChangeLayer();
            }else if(game_index==4){
                game_index = 3;
                dealChangeLayer();
            }else if(game_index==5){
                game_index = 4;
                dealChangeLayer();
            }
        }else if(index==1){
            if(game_index==0){
                game_index = 2;
                dealChangeLayer();
            }else if(game_index==1){
                game_index = 0;
                dealChangeLayer();
            }else if(game_index==2){
                game_index = 3;
                dealChangeLayer();
            }else if(game_index==3){
                game_index = 4;
                dealChangeLayer();
            }else if(game_index==4){
                game_index = 5;
                dealChangeLayer();
            }
        }
    }

    /// <summary>
    /// Restores timeScale, which the time-out may have set to 0, before returning to StartGame.
    /// </summary>
    public void btnEnd_main(){
        Time.timeScale = 1;
        SceneManager.LoadScene("StartGame");
    }

    public void btnExit(){
        ui_exit.SetActive(true);
    }

    public void btnExit_yes(){
        Application.Quit();
    }
    public void btnExit_no(){
        ui_exit.SetActive(false);
    }
    //interstitial 广告加载状态回调 
    void onInterstitialEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
        // Loads the next interstitial after one closes, so a later showInser can find one ready.
        if (eventName == AdmobEvent.onAdClosed)
        {
            Admob.Instance().loadInterstitial(StartGame.admob_inser);
        }
    } 

    //显示插页广告
    public void showInser(){
        // Uses a Unity ad only when no AdMob interstitial is ready. If neither is ready, nothing
        // shows and dropEnter still loads Refuge.
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
            if (Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().showInterstitial();
            }else{
                ShowUnity();
            }
        }
    }
    //播放unity 广告
    public void ShowUnity(){
        if(Advertisement.IsReady()){
            Advertisement.Show();
        }
    }
}
