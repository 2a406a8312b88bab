/*
 * A retry button with a three-second window: it works only while no retry has been used and time
 * remains, calling GameControl.instance.OnRetryClick through the OnClickVideo delegate. Otherwise
 * it is greyed out and clicks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class watchVideoScript : MonoBehaviour {
    public Image fill;
    public float countdown;

    public delegate void DelegateOnClickVideo();
    public DelegateOnClickVideo OnClickVideo;

    void Start() {
        
    }

    void Update() {
        if (countdown > 0)
            countdown -= Time.deltaTime;
        // The fill shows the remaining fraction of 3 s; on expiry the button turns grey and the
        // retry handler is removed.
        fill.fillAmount = countdown / 3;
        if (countdown < 0) {
            countdown = 0;
            GetComponent<Image> ( ).color = new Color ( 0.26666668f , 0.26666668f , 0.26666668f );
            OnClickVideo -= GameControl.instance.OnRetryClick;
        }
    }

    void OnEnable() {
        if (GameControl.instance.retryCount == 0) {
            countdown = 3;
            GetComponent<Image> ( ).color = Color.white;
            // Clearing the delegate before subscribing keeps repeated enables from adding the
            // handler twice.
            OnClickVideo = null;
            OnClickVideo += GameControl.instance.OnRetryClick;
        }
        else {
            countdown = 0;
            GetComponent<Image> ( ).color = new Color ( 0.26666668f , 0.26666668f , 0.26666668f );
            OnClickVideo = null;
        }
    }

    public void OnRetryClick() {
        if (OnClickVideo != null) {
            OnClickVideo ( );
        }
    }

    public void OnDoingNothing() {
        GameControl.instance.bIaPlayedonNothing = true;
    }
}
