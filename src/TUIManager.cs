using UnityEngine;													// line 1
using UnityEngine.UI;												// line 3
using System.Collections;											// line 4
																	// line 5
public class TUIManager : MonoBehaviour 							// line 6
{																	// line 7
	public PlayerManager	_playerManager;							// line 8
	public TBallManager		_tBallManager;							// line 9
																	// line 10
	public Image			_titleImage;							// line 11
	public Image			_titleBgImage;							// line 12
	public Image			_cancelPopupPlayButtonBgImage;			// line 13
	public Image			_cancelPopupPlayButtonIconImage;		// line 14
	public Image			_openBoxBgImage;						// line 15
	public Image			_openBoxIconImage;						// line 16
	public Image			_startInFreeGiftBgImage;				// line 17
	public Image			_startInFreeGiftIconImage;				// line 18
	public Image			_exitBgImage;							// line 19
	public Image			_exitIconImage;							// line 20
	public Image			_cancelBgImage;							// line 21
	public Image			_cancelIconImage;						// line 22
																	// line 23
	public Animator			_playAnimator;							// line 24
	public Animator			_boxAnimator;							// line 25
	public Animator			_boxCoinAnimator;						// line 26
	public Animator			_boxTotalCoinAnimator;					// line 27
	public Animator			_titleAnimator;							// line 28
	public Animator			_startButtonAnimator;					// line 29
																	// line 30
	public Text 			_scoreText;								// line 31
	public Text 			_freeGiftCoinText;						// line 32
	public Animation 		_scoreAnimation;						// line 33
																	// line 34
	public GameObject 		_cancelPopupObj;						// line 35
	public GameObject 		_cancelPopupPlayButtonObj;				// line 36
	public GameObject 		_tutorialCompletePopupObj;				// line 37
	public GameObject 		_whiteBgObj;							// line 38
	public GameObject 		_dwarfObj;								// line 39
	public GameObject 		_freeGiftPopupObj;						// line 40
	public GameObject 		_exitPopupObj;							// line 41
	public GameObject		_openBoxInFreeGiftObj;					// line 42
	public GameObject		_startButtonInFreeGiftObj;				// line 43
	public GameObject 		_tutorialStartButtonObj;				// line 44
	public GameObject 		_loadingScreenObj;						// line 45
																	// line 46
	public Slider 			_loadingSlider;							// line 47
																	// line 48
	[HideInInspector]												// line 49
	public bool 			_isStopFreeCoinGetEffect;				// line 50
	[HideInInspector]												// line 51
	public bool 			_isBloackBackKey = false;				// line 52
   																	// line 53
	private bool 			_isCanTouchPlayButton;					// line 54
	private Color			_tempColor = new Color(1f,1f,1f,0f);	// line 55
	private Color32			_greenColor = new Color32(26,188,156,255);// line 56
	private E.POPUP_TYPE 	_curPopupType;							// line 57
	private bool 			_isShowPopup;							// line 58
	private bool 			_isShowPause;							// line 59
																	// line 60
																	// line 61
	public IEnumerator CoTitleAndButtonOn() 						// line 62
	{																// line 63
		_playAnimator.SetTrigger("Up");								// line 64
		yield return new WaitForSeconds(1f);						// line 65
																	// line 66
		_isCanTouchPlayButton = true;								// line 67
	}																// line 68
																	// line 69
	private IEnumerator CoTitleAndButtonOff() 						// line 70
	{																// line 71
		_playerManager.PlayAnim(E.PLAYER_ANIMATION_TYPE.START);		// line 72
		StartCoroutine(CoTitleUp());								// line 73
		_playAnimator.SetTrigger("Down");							// line 74
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON_FALLDOWN);	// line 75
																	// line 76
		yield return new WaitForSeconds(0.4f);						// line 77
		_scoreText.gameObject.SetActive(true);						// line 78
																	// line 79
		yield return new WaitForSeconds(1.1f);						// line 80
																	// line 81
		_tutorialStartButtonObj.SetActive(false);					// line 82
		TutorialManager._instance.NextStep();						// line 83
	}																// line 84
																	// line 85
	private IEnumerator CoTitleAlphaOn()							// line 86
	{																// line 87
		while(_tempColor.a < 1f)									// line 88
		{															// line 89
			_tempColor.a += 0.05f;									// line 90
																	// line 91
			_titleImage.color = _tempColor;							// line 92
																	// line 93
			yield return new WaitForSeconds(0.025f);				// line 94
		}															// line 95
																	// line 96
		_tempColor.a = 1f;											// line 97
		_titleImage.color = _tempColor;								// line 98
	}																// line 99
																	// line 100
	private IEnumerator CoTitleUp()									// line 101
	{																// line 102
		_titleAnimator.SetTrigger("TitleUp");						// line 103
		yield return new WaitForSeconds(1f);						// line 104
		_titleAnimator.gameObject.SetActive(false);					// line 105
	}																// line 106
																	// line 107
	public IEnumerator CoTitleBgAlphaOff()							// line 108
	{																// line 109
		Color bgColor = _titleBgImage.color;						// line 110
		while(bgColor.a > 0f)										// line 111
		{															// line 112
			bgColor.a -= 0.05f;										// line 113
			_titleBgImage.color = bgColor;							// line 114
																	// line 115
			yield return new WaitForSeconds(0.025f);				// line 116
		}															// line 117
																	// line 118
		bgColor.a = 0f;												// line 119
		_titleBgImage.color = bgColor;								// line 120
	}																// line 121
																	// line 122
	public void PointerDown(string _uiType)							// line 123
	{																// line 124
		switch(_uiType)												// line 125
		{															// line 126
		case "PLAY":												// line 127
			_startButtonAnimator.SetTrigger("Focus");				// line 128
			break;													// line 129
																	// line 130
		case "HOWTOCANCEL":											// line 131
			_cancelPopupPlayButtonBgImage.color = Color.white;		// line 132
			_cancelPopupPlayButtonIconImage.color = _greenColor;	// line 133
			break;													// line 134
																	// line 135
		case "OPENBOX":												// line 136
			_openBoxBgImage.color = Color.white;					// line 137
			_openBoxIconImage.color = _greenColor;					// line 138
			break;													// line 139
																	// line 140
		case "STARTINFREEGIFT":										// line 141
			_startInFreeGiftBgImage.color = Color.white;			// line 142
			_startInFreeGiftIconImage.color = _greenColor;			// line 143
			break;													// line 144
																	// line 145
		case "EXIT":												// line 146
			_exitBgImage.color = Color.white;						// line 147
			_exitIconImage.color = _greenColor;						// line 148
			break;													// line 149
																	// line 150
		case "CANCEL":												// line 151
			_cancelBgImage.color = Color.white;						// line 152
			_cancelIconImage.color = _greenColor;					// line 153
			break;													// line 154
		}															// line 155
	}																// line 156
																	// line 157
	public void PointerUp(string _uiType)							// line 158
	{																// line 159
		switch(_uiType)												// line 160
		{															// line 161
		case "PLAY":												// line 162
			_startButtonAnimator.SetTrigger("Idle");  				// line 163
			if(_isCanTouchPlayButton == false)  					// line 164
				return; 											// line 165
																	// line 166
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON); 		// line 167
			_isCanTouchPlayButton = false;							// line 168
			StartCoroutine(CoTitleAndButtonOff());					// line 169
			break;													// line 170
																	// line 171
		case "HOWTOCANCEL":											// line 172
			_cancelPopupPlayButtonBgImage.color = _greenColor;		// line 173
			_cancelPopupPlayButtonIconImage.color = Color.white;	// line 174
																	// line 175
			ClosePopup();											// line 176
			break;													// line 177
																	// line 178
		case "OPENBOX":												// line 179
			_openBoxBgImage.color = _greenColor;					// line 180
			_openBoxIconImage.color = Color.white;					// line 181
																	// line 182
			_openBoxInFreeGiftObj.SetActive(false);					// line 183
			OpenFreeGift();											// line 184
																	// line 185
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);		// line 186
			SoundManager._instance.PlaySFX(E.SFXTYPE.FREECOIN_PLAY);// line 187
			break;													// line 188
																	// line 189
		case "STARTINFREEGIFT":										// line 190
			_startInFreeGiftBgImage.color = _greenColor;			// line 191
			_startInFreeGiftIconImage.color = Color.white;			// line 192
																	// line 193
			StartCoroutine(CoSetLoadingScreen());					// line 194
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);		// line 195
			break;													// line 196
																	// line 197
		case "EXIT":												// line 198
			SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);		// line 199
			_exitBgImage.color = _greenColor;						// line 200
			_exitIconImage.color = Color.white;						// line 201
			Application.Quit();										// line 202
			break;													// line 203
																	// line 204
		case "CANCEL":												// line 205
			_cancelBgImage.color = _greenColor;						// line 206
			_cancelIconImage.color = Color.white;					// line 207
																	// line 208
			ClosePopup();											// line 209
			break;													// line 210
		}															// line 211
	}																// line 212
																	// line 213
	private IEnumerator CoSetLoadingScreen()						// line 214
	{																// line 215
		_loadingScreenObj.SetActive(true);							// line 216
		yield return new WaitForSeconds(1f);						// line 217
		AsyncOperation op = Application.LoadLevelAsync("Game");		// line 218
		op.allowSceneActivation = false;							// line 219
																	// line 220
		while(op.progress < 0.9f)									// line 221
		{															// line 222
			_loadingSlider.value = op.progress;						// line 223
			yield return null;										// line 224
		}															// line 225
																	// line 226
		op.allowSceneActivation = true;								// line 227
	}																// line 228
																	// line 229
	public void OpenFreeGift()										// line 230
	{																// line 231
		_boxAnimator.SetTrigger("Open");							// line 232
	}																// line 233
																	// line 234
	public void SetPopCoinAnim()									// line 235
	{																// line 236
		_boxCoinAnimator.SetTrigger("BoxCoinScaleUp");				// line 237
	}																// line 238
																	// line 239
	public void SetStartButtonInFreeGift()							// line 240
	{																// line 241
		StartCoroutine(CoFreeCoinGetEffect(0.8f));					// line 242
	}																// line 243
																	// line 244
	private IEnumerator CoFreeCoinGetEffect(float _delay)			// line 245
	{																// line 246
		if(_delay > 0f)												// line 247
		{															// line 248
			yield return new WaitForSeconds(_delay);				// line 249
			_boxTotalCoinAnimator.SetTrigger("Shake");				// line 250
		}															// line 251
		else														// line 252
		{															// line 253
			yield return null;										// line 254
		}															// line 255
																	// line 256
		if(_isStopFreeCoinGetEffect == true)						// line 257
		{															// line 258
			_isStopFreeCoinGetEffect = false;						// line 259
																	// line 260
			_freeGiftCoinText.text = "300";							// line 261
																	// line 262
			_boxTotalCoinAnimator.SetTrigger("Idle");				// line 263
			_startButtonInFreeGiftObj.SetActive(true);				// line 264
			yield break;											// line 265
		}															// line 266
																	// line 267
		int _ran = Random.Range(100, 301);							// line 268
		_freeGiftCoinText.text = _ran.ToString();					// line 269
																	// line 270
		StartCoroutine(CoFreeCoinGetEffect(0f));					// line 271
	}																// line 272
																	// line 273
	public void GetScore()											// line 274
	{																// line 275
		++TutorialManager._instance._score;							// line 276
																	// line 277
		_scoreAnimation.Play();										// line 278
	}																// line 279
																	// line 280
	public void SetScoreText()										// line 281
	{																// line 282
		_scoreText.text = TutorialManager._instance._score.ToString();// line 283
	}																// line 284
																	// line 285
	void Update () 													// line 286
	{																// line 287
		bool b = true;												// line 288
																	// line 289
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.B)) // line 290
		{															// line 291
			if (_isBloackBackKey)  									// line 292
				return;												// line 293
																	// line 294
			bool c = _isShowPopup;									// line 295
																	// line 296
			if (!c) {												// line 297
				OpenPopup(E.POPUP_TYPE.EXIT);						// line 298
			} 														// line 299
			else if (c == b) {										// line 300
				ClosePopup();										// line 301
			}														// line 302
		}															// line 303
	}																// line 304
																	// line 305
	public void OpenPopup (E.POPUP_TYPE _type)						// line 306
	{																// line 307
		_isShowPopup = true;										// line 308
																	// line 309
		switch (_type) {											// line 310
		case E.POPUP_TYPE.EXIT:										// line 311
			SoundManager._instance.PlaySFX (E.SFXTYPE.BUTTON);		// line 312
																	// line 313
			_curPopupType = E.POPUP_TYPE.EXIT;						// line 314
																	// line 315
			_exitPopupObj.SetActive (true);							// line 316
			Time.timeScale = 0f;									// line 317
			break;													// line 318
																	// line 319
		case E.POPUP_TYPE.HOW_TO_CANCEL:								// line 320
			_curPopupType = E.POPUP_TYPE.HOW_TO_CANCEL;				// line 321
			_cancelPopupObj.SetActive(true);						// line 322
			break;													// line 323
		}															// line 324
	}																// line 325
																	// line 326
	private void ClosePopup()										// line 327
	{																// line 328
		_isShowPopup = false;										// line 329
		SoundManager._instance.PlaySFX(E.SFXTYPE.BUTTON);			// line 330
																	// line 331
		switch(_curPopupType)										// line 332
		{															// line 333
		case E.POPUP_TYPE.EXIT:										// line 334
			_exitPopupObj.SetActive(false);							// line 335
			Time.timeScale = 1f;									// line 336
			break;													// line 337
																	// line 338
		case E.POPUP_TYPE.HOW_TO_CANCEL:								// line 339
			_cancelPopupObj.SetActive(false);						// line 340
																	// line 341
			TutorialManager._instance.NextStep();					// line 342
			break;													// line 343
		}															// line 344
	}																// line 345
																	// line 346
	void OnApplicationPause(bool _pauseStatus) 						// line 347
	{																// line 348
		bool b = true; 												// line 349
		if (_pauseStatus == true)  									// line 350
		{															// line 351
			bool c = _isShowPopup;									// line 352
																	// line 353
			if (!c) {												// line 354
																	// line 355
			} 														// line 356
			else if (c == b) {										// line 357
																	// line 358
			}														// line 359
		}															// line 360
		else														// line 361
		{															// line 362
    	}																// line 363
	}																// line 364
																	// line 365
	void ExitGame()													// line 366
	{																// line 367
		Application.Quit(); 										// line 368
	}																// line 369
}																	// line 370
