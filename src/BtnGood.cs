using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Holds one pickable item in a room; the click hands it to the player.
/// </summary>
public class BtnGood : MonoBehaviour
{
    /// <summary>
    /// Below 100 is a one-hand item; 100 and above takes both hands.
    /// </summary>
    public int good_index;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void btnGet(){
        // Hand 0 fills first. A large item needs both hands free and writes the same index into both slots.
        if(MainGame.hand_has_good[0]==-1 && (good_index<100 || MainGame.hand_has_good[1]==-1)){
            if(good_index<100){
                MainGame.hand_has_good[0] = good_index;
                // Records the room, because the item can be put back only there.
                MainGame.hand_good_layer[0] = MainGame.game_index;
                GetComponent<Button>().interactable = false;
            }else{
                MainGame.hand_has_good[0] = good_index;
                MainGame.hand_has_good[1] = good_index;
                MainGame.hand_good_layer[0] = MainGame.game_index;
                MainGame.hand_good_layer[1] = MainGame.game_index;
                GetComponent<Button>().interactable = false;
            }

            MainGame.share().as_get.Play();
        }else if(MainGame.hand_has_good[1]==-1 && good_index<100){
            MainGame.hand_has_good[1] = good_index;
            MainGame.hand_good_layer[1] = MainGame.game_index;
            GetComponent<Button>().interactable = false;

            MainGame.share().as_get.Play();
        }
        MainGame.share().refrushHand();
    }
}
