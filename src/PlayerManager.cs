/*
 * Controls how the player looks. PlayAnim fires one Animator trigger per animation type, and the
 * visibility methods set the alpha of one shared material, either fading it in over time or hiding
 * it at once.
 */
using System.Collections;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public Animator _playerAnimator;
    public Material _playerMaterial;

    private Color _invisibleColor = new Color(1f, 1f, 1f, 0f);
    private Color _visibleColor = new Color(1f, 1f, 1f, 1f);
    private Color _tempColor = Color.clear;

    /// <summary>
    /// Each enum member maps to one trigger name, with START using "Ready"; a member with no case
    /// sets nothing.
    /// </summary>
    public void PlayAnim(E.PLAYER_ANIMATION_TYPE _animType)
    {
        switch (_animType)
        {
            case E.PLAYER_ANIMATION_TYPE.IDLE:
                _playerAnimator.SetTrigger("Idle");
                break;
            case E.PLAYER_ANIMATION_TYPE.START:
                _playerAnimator.SetTrigger("Ready");
                break;
            case E.PLAYER_ANIMATION_TYPE.MOVE:
                _playerAnimator.SetTrigger("Move");
                break;
            case E.PLAYER_ANIMATION_TYPE.SWING0:
                _playerAnimator.SetTrigger("Swing0");
                break;
            case E.PLAYER_ANIMATION_TYPE.SWING1:
                _playerAnimator.SetTrigger("Swing1");
                break;
            case E.PLAYER_ANIMATION_TYPE.SWING2:
                _playerAnimator.SetTrigger("Swing2");
                break;
            case E.PLAYER_ANIMATION_TYPE.WIN:
                _playerAnimator.SetTrigger("Win");
                break;
            case E.PLAYER_ANIMATION_TYPE.LOSE:
                _playerAnimator.SetTrigger("Lose");
                break;
        }
    }

    /// <summary>
    /// Has to be run with StartCoroutine. Alpha starts at 0 and rises by 0.1 every 0.1 seconds,
    /// taking about ten steps, roughly one second; the last line sets exactly full opacity whatever
    /// float rounding left. A SetInvisiblePlayer call during the fade is overwritten by the next
    /// step.
    /// </summary>
    public IEnumerator CoSetVisiblePlayer()
    {
        _tempColor = _invisibleColor;

        while(_tempColor.a < 1)
        {
            _tempColor.a += 0.1f;
            _playerMaterial.color = _tempColor;
            yield return new WaitForSeconds(.1f);
        }

        _playerMaterial.color = _visibleColor;
    }

    public void SetInvisiblePlayer()
    {
        _playerMaterial.color = _invisibleColor;
    }
}
