using UnityEngine;

/// <summary>
/// The tutorial panel. Its children are the pages, and the saved "intro" step is the page shown.
/// Page 0 teaches the tap in level 1, pages 1 to 7 come in level 2 and page 8 in level 3.
/// </summary>
public class IntroScript : MonoBehaviour {
    public GameObject finger;

    void OnEnable() {
        ShowPage ( PlayerPrefs.GetInt ( "intro" ) );
    }

    void ShowPage(int step) {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild ( i ).gameObject.SetActive ( i == step );
    }

    public void OnIntroClick() {
        int step = PlayerPrefs.GetInt ( "intro" ) + 1;
        PlayerPrefs.SetInt ( "intro" , step );
        if (step == 1 || step == 8 || step == 9) {
            gameObject.SetActive ( false );
            finger.SetActive ( false );
            Time.timeScale = 1;
            // The first page's click is also the tap it teaches.
            if (step == 1)
                GameControl.instance.OnGamingTouch ( );
        }
        else
            ShowPage ( step );
    }
}
