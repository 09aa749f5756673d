using UnityEngine;
using UnityEngine.UI;

public class WarnTxt : MonoBehaviour
{
    public Text txt;

	// Start is called before the first frame update
	void Start()
    {
		// Self-destructs after 1.5 s, while FixedUpdate lifts it 1.5 units per second.
		Destroy(gameObject, 1.5f);
	}

    // Update is called once per frame
    void FixedUpdate()
    {
		transform.Translate(new Vector3(0, 1.5f * Time.fixedDeltaTime, 0));
	}

	public void initTxt(string t_str)
	{
		txt.text = t_str;
	}
}
