/*
 * A three-second countdown button: its fill drains as time passes, and when time runs out it shows
 * dieWatch and hides itself, while a click instead uses item 1 and retries the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class RejuvButtonScript : MonoBehaviour {
    public Image fill;
    public float countdown;
    public GameObject dieWatch;

    private void Start() {

    }

    private void Update() {
        if (countdown > 0)
            countdown -= Time.deltaTime;
        // The fill is the remaining fraction of three seconds, so 1.5 s left gives 0.5.
        fill.fillAmount = countdown / 3;
        if (countdown < 0) {
            countdown = 0;
            dieWatch.SetActive ( true );
            gameObject.SetActive ( false );
        }
    }

    void OnEnable() {
        countdown = 3;
        GetComponent<Image> ( ).color = Color.white;
    }

    public void OnRetryClick() {
        GameControl.instance.retryCount++;
        GameControl.instance.inventroy.UseItem ( 1 );
        GameControl.instance.RetryLevel ( );
    }
}
