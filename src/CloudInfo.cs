/*
 * Moves the cloud particle to the anchor transform, shows it with a success sound, then hides it
 * again after 1.5 seconds through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CloudInfo : MonoBehaviour {
	public Transform _cloudTr;
	public ParticleSystem _cloudParticle;

	public void PopCloud()
	{
		_cloudParticle.transform.position = _cloudTr.position;
		_cloudParticle.gameObject.SetActive (true);
		SoundManager._instance.PlaySFX(E.SFXTYPE.SUCCESS_GENERAL);
		StartCoroutine (AutoSetActiveFalse ());
	}

	IEnumerator AutoSetActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		_cloudParticle.gameObject.SetActive (false);
	}
}
