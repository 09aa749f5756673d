/*
 * Makes the object pulse by growing its x and y scale from 0.5 up to 0.6 and back by 0.01 each
 * physics step.
 */
using UnityEngine;

public class ImgHand : MonoBehaviour
{
    /// <summary>
    /// 0 while the scale grows, 1 while it shrinks.
    /// </summary>
    public int scale_step;
    private float scale_off;
    // Start is called before the first frame update
    void Start()
    {
        scale_step = 0;
        scale_off = 0.5f;
    }

    void FixedUpdate()
    {
        if(scale_step==0){
            scale_off += 0.01f;
            if(scale_off>=0.6f){
                scale_step = 1;
            }
        }
        if(scale_step==1){
            scale_off -= 0.01f;
            if(scale_off<=0.5f){
                scale_step = 0;
            }
        }
        transform.localScale = new Vector3(scale_off,scale_off,1.0f);
    }
}
