/*
 * When the system language is Korean, swaps serialized UI texts for the table's "kor" column and
 * applies the paired sprites and animator controllers. Any other language leaves everything as
 * authored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LocalTextManager : MonoBehaviour
{
	[SerializeField]
	public LocalText[] _texts;
	[SerializeField]
	public LocalImage[] _images;
	[SerializeField]
	public LocalAnimator[] _animators;

	public static LocalTextManager _instance;

	private SystemLanguage			_language;
	private string					_languageKey = "eng";

	private void Awake()
	{
		_instance = this;
	}

	private IEnumerator Start()
	{
		_language = Application.systemLanguage;


		//if system language is korean
		if (_language == SystemLanguage.Korean)
			_languageKey = "kor";
		else		//English
		{
			_languageKey = "eng";
			// Stops before touching texts, images or animators, so those arrays are applied only
			// for Korean.
			yield break;
		}


		//set text
		for (int i = 0; i < _texts.Length; i++)
		{
			_texts[i]._text.text = GetLocalizeText(_texts[i]._key);
			// Turns literal backslash-n sequences in the table text into real line breaks.
			_texts[i]._text.text = _texts[i]._text.text.Replace("\\n", "\n");
		}

		if (_images != null)
		{
			//set image
			for (int i = 0; i < _images.Length; i++)
				_images[i]._image.sprite = _images[i]._sprite;
		}

		if (_animators != null)
		{
			for (int i = 0; i < _animators.Length; i++)
				_animators[i]._animator.runtimeAnimatorController = _animators[i]._controller;
		}

		yield return null;
	}

	private string GetLocalizeText(E.LOCALTEXT_KEY _key)
	{
		// The enum value is the table row and the language key is the column.
		return GLManager.localTextDataTableList[(int)_key][_languageKey].ToString();
	}

	private void OnDestroy()
	{
		_instance = null;
	}

	[System.Serializable]
	public struct LocalText
	{
		public Text						_text;
		public E.LOCALTEXT_KEY			_key;
	}

	[System.Serializable]
	public struct LocalImage
	{
		public Image					_image;
		public Sprite					_sprite;
	}

	[System.Serializable]
	public struct LocalAnimator
	{
		public Animator					_animator;
		public RuntimeAnimatorController _controller;
	}
}
