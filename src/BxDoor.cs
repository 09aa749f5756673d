using UnityEngine;

public class BxDoor : MonoBehaviour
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
    /// Hides the door; nothing in this class shows it again.
    /// </summary>
    public void btnOpen(){
        gameObject.SetActive(false);
    }
}
