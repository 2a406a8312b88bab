using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward picture that flies from where it stands to a place, then hides and calls back.
/// </summary>
public class GetItem : MonoBehaviour {
    public delegate void DelegateOnArrive();

    public Image img;
    public float flyTime = 1.0f;

    Transform place;
    DelegateOnArrive onArrive;
    Vector3 startPos;
    float flown;

    void Awake() {
        startPos = transform.position;
    }

    public void Init(Sprite sp , Transform pos , DelegateOnArrive callback) {
        img.sprite = sp;
        place = pos;
        onArrive = callback;
    }

    void OnEnable() {
        flown = 0;
        transform.position = startPos;
    }

    void Update() {
        flown += Time.deltaTime;
        transform.position = Vector3.Lerp ( startPos , place.position , flown / flyTime );
        if (flown >= flyTime) {
            gameObject.SetActive ( false );
            onArrive ( );
        }
    }
}
