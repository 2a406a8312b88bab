using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text's string per language, in Language enum order.
/// </summary>
public class IntroText : MonoBehaviour {
    public string[] texts;

    void OnEnable() {
        LocalizeText ( );
    }

    public void LocalizeText() {
        GetComponent<Text> ( ).text = texts[( int )LocalizationManager.lan];
    }
}
