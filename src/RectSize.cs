/*
 * Copies the canvas RectTransform's sizeDelta onto this one, once at Start.
 */
using UnityEngine;

public class RectSize : MonoBehaviour {
    public RectTransform _canvasRect;

    void Start() {
        GetComponent<RectTransform>().sizeDelta = _canvasRect.sizeDelta;
    }
}
