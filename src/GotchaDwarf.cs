/*
 * Receives animation events: one starts the gacha camera zoom, the other plays the gacha sound.
 */
using UnityEngine;

public class GotchaDwarf : MonoBehaviour {
  public GotchaManager _gotchaManager;

  public void onStartCameraZoomIn() {
    _gotchaManager.onZoomInCamera();
  }

  public void onPlayGotchaSFX() {
      SoundManager._instance.PlaySFX(E.SFXTYPE.GACHA);
  }
}
