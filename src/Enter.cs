using UnityEngine;

public class Enter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Passes the click to MainGame.dropEnter, which deposits held items.
    /// </summary>
    public void btnEnter(){
        MainGame.share().dropEnter();
    }
}
