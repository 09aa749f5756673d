using UnityEngine;

public class UI_Good : MonoBehaviour
{
	public int good_index;

    // Start is called before the first frame update
    void Start()
    {
        
    }

	public void initGood(int index)
	{
		good_index = index;
		// The sprite is loaded from Resources at "ui/ui_g_<index>". If it is missing, the image is
		// left with no sprite.
		GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load("ui/ui_g_" + good_index, typeof(Sprite)) as Sprite;
	}
}
