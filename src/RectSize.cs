using UnityEngine;

public class RectSize : MonoBehaviour {
    public RectTransform _canvasRect;

    void Start() {
        RectTransform _myRect = GetComponent<RectTransform>();
        _myRect.sizeDelta = _canvasRect.sizeDelta;
    }
}
