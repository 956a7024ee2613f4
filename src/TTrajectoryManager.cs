using UnityEngine;													// line 1
using System.Collections;											// line 2
																	// line 3
public class TTrajectoryManager : MonoBehaviour 					// line 4
{																	// line 5
	
	public TCameraMovementManager 	_tCameraMovementManager;		// line 7
	public TPuttingManager 			_tPuttingManager;				// line 8
	public Camera 		 			_mainCamera;					// line 9
	public PointInfo[]	 			_pointGroup1;					// line 10
	public PointInfo[]	 			_pointGroup2; 					// line 11
	public Rigidbody2D				_ballRigidbody;					// line 12
																	// line 13
	public Animator					_cancelDownAnimator;			// line 14
	public Animator					_cancelLeftAnimator;			// line 15
	public GameObject 				_cancelDownObj;					// line 16
	public GameObject 				_cancelLeftObj;					// line 17
	public GameObject 				_cancelEffectObj;				// line 18
	public Transform				_playerTr;						// line 19

	private int						_pointIndex = 1;				// line 21
	private float 		 			_power = 1.7f;					// line 22
	private Vector3 		 		_trajectoryStartPos = Vector3.zero;// line 23
	private Vector3 				_startScreenPos = Vector3.zero;	// line 24
	private Vector3 		 		_beforePos = Vector3.zero;		// line 25
	private Vector3 		 		_afterPos = Vector3.zero;		// line 26
	private Color		 			_invisibleColor = new Color(1f,1f,1f,0.5f);// line 27
	private float					_defaultSmooth = 0.5f;			// line 28
																	// line 29
	private PointInfo[]				_points;						// line 30
																	// line 31
	[HideInInspector]												// line 32
	public bool						_isCanPutting;					// line 33
	[HideInInspector]												// line 34
	public bool						_isBallFlying;					// line 35
	[HideInInspector]												// line 36
	public bool						_isIgnoreDie = false;			// line 37
																	// line 38
	private bool					_isStopTimer = false;			// line 39
	private bool 					_isPressed;						// line 40
	private bool					_isNearHole;					// line 41
	private float 					_earlyCheck;					// line 42
	private bool					_isCancel;						// line 43
	private Vector3					_tempPos;						// line 44
	private bool					_isCancelDown;					// line 45
	private bool					_isCancelLeft;					// line 46
	private float					_averageY;						// line 47
	private int						_cancelConditionCount = 0;		// line 48
	private float					_checkY;						// line 49
	private E.DEVICE_STATE	  		_deviceState;					// line 50
	private float					_checkTime;						// line 51
																	// line 52
	private Vector3					_rememberPos = Vector3.zero;	// line 53

																	// line 55
	public void SetPointGroup()										// line 56
	{																// line 57
		switch(_pointIndex)											// line 58
		{															// line 59
		case 0:														// line 60
			_points = _pointGroup2;									// line 61
			_pointIndex = 1;										// line 62
			break;													// line 63
																	// line 64
		case 1:														// line 65
			_points = _pointGroup1;									// line 66
			_pointIndex = 0;										// line 67
			break;													// line 68
		}															// line 69
	}																// line 70
																	// line 71


	// Update is called once per frame								// line 75
	void Update ()													// line 76
	{																// line 77
		if(_isCanPutting == false || TutorialManager._instance._isPause == true)// line 78
			return;													// line 79
																	// line 80
		if(Input.GetMouseButtonDown(0) == true)						// line 81
		{															// line 82
			TutorialManager._instance._fingerObj1.SetActive(false);	// line 83
			TutorialManager._instance._fingerObj2.SetActive(false);	// line 84
			TutorialManager._instance._fingerObj3.SetActive(false);	// line 85
																	// line 86
			_isIgnoreDie = false;									// line 87
																	// line 88
			_trajectoryStartPos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);// line 89
			_trajectoryStartPos.x -= 4f;							// line 90
			_trajectoryStartPos.y -= 6f;							// line 91
			_startScreenPos = _mainCamera.WorldToScreenPoint(_trajectoryStartPos);// line 92
																	// line 93
			_beforePos = _trajectoryStartPos;						// line 94
			_isPressed = true;										// line 95
			_isCancelDown = false;									// line 96
			_isCancelLeft = false;									// line 97
																	// line 98
			_cancelDownObj.SetActive(true);							// line 99
			_cancelLeftObj.SetActive(true);							// line 100
																	// line 101
			CancelCheck();											// line 102
																	// line 103
			StartCoroutine(CoFingerHelpMachine());					// line 104
																	// line 105
			_earlyCheck = 0f;										// line 106
			_isStopTimer = false;									// line 107
			StartCoroutine(CoEarlyIgnore());						// line 108
		}															// line 109
		else if(Input.GetMouseButtonUp(0) == true)					// line 110
		{															// line 111
			if(_earlyCheck <= 0.3f)									// line 112
			{														// line 113
				for(int i = 0; i < _points.Length; ++i)				// line 114
				{													// line 115
					_points[i].gameObject.SetActive(false);			// line 116
				}													// line 117
				_isStopTimer = true;								// line 118
																	// line 119
				_isCancel = false;									// line 120
				_isPressed = false;									// line 121
				_isCancelDown = false;								// line 122
				_isCancelLeft = false;								// line 123
																	// line 124
				switch(TutorialManager._instance._tutorialStep)		// line 125
				{													// line 126
				case 1:												// line 127
					TutorialManager._instance._fingerObj1.SetActive(true);// line 128
					break;											// line 129
																	// line 130
				case 2:												// line 131
					TutorialManager._instance._fingerObj2.SetActive(true);// line 132
					break;											// line 133
																	// line 134
				case 3:												// line 135
					TutorialManager._instance._fingerObj3.SetActive(true);// line 136
					break;											// line 137
				}													// line 138
				return;												// line 139
			}														// line 140
																	// line 141
			if(_isPressed == false)									// line 142
				return;												// line 143
																	// line 144
			_isPressed = false;										// line 145
																	// line 146
			if(_isCancel == true)									// line 147
			{														// line 148
				switch(TutorialManager._instance._tutorialStep)		// line 149
				{													// line 150
				case 1:												// line 151
					TutorialManager._instance._fingerObj1.SetActive(true);// line 152
					break;											// line 153
																	// line 154
				case 2:												// line 155
					TutorialManager._instance._fingerObj2.SetActive(true);// line 156
					break;											// line 157
																	// line 158
				case 3:												// line 159
					TutorialManager._instance._fingerObj3.SetActive(true);// line 160
					break;											// line 161
				}													// line 162
																	// line 163
				_isCancel = false;									// line 164
				return;												// line 165
			}														// line 166
																	// line 167
			if(_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start") == true)	// line 168
			{														// line 169
				_isCancelDown = false;								// line 170
																	// line 171
				for(int i = 0; i < _points.Length; ++i)				// line 172
				{													// line 173
					_points[i].gameObject.SetActive(false);			// line 174
				}													// line 175
																	// line 176
				_tempPos = _playerTr.position;						// line 177
				_tempPos.y += 1.7f;									// line 178
				_cancelEffectObj.transform.position = _tempPos;		// line 179
				_cancelEffectObj.SetActive(false);					// line 180
				_cancelEffectObj.SetActive(true);					// line 181
																	// line 182
				_cancelDownAnimator.Play("Cancel_Down_End", -1, 0f);// line 183
																	// line 184
				if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == true)// line 185
				{													// line 186
					_cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);// line 187
					_isCancelLeft = false;							// line 188
				}													// line 189
																	// line 190
				_tCameraMovementManager._isCameraMove = false;		// line 191
																	// line 192
				switch(TutorialManager._instance._tutorialStep)		// line 193
				{													// line 194
				case 1:												// line 195
					TutorialManager._instance._fingerObj1.SetActive(true);// line 196
					break;											// line 197
																	// line 198
				case 2:												// line 199
					TutorialManager._instance._fingerObj2.SetActive(true);// line 200
					break;											// line 201
																	// line 202
				case 3:												// line 203
					TutorialManager._instance._fingerObj3.SetActive(true);// line 204
					break;											// line 205
				}													// line 206
				return;												// line 207
			}														// line 208
			else if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == true)// line 209
			{														// line 210
				_isCancelLeft = false;								// line 211
																	// line 212
				for(int i = 0; i < _points.Length; ++i)				// line 213
				{													// line 214
					_points[i].gameObject.SetActive(false);			// line 215
				}													// line 216
																	// line 217
				_tempPos = _playerTr.position;						// line 218
				_tempPos.y += 1.7f;									// line 219
				_cancelEffectObj.transform.position = _tempPos;		// line 220
				_cancelEffectObj.SetActive(false);					// line 221
				_cancelEffectObj.SetActive(true);					// line 222
																	// line 223
				_cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);// line 224
																	// line 225
				_tCameraMovementManager._isCameraMove = false;		// line 226
																	// line 227
				switch(TutorialManager._instance._tutorialStep)		// line 228
				{													// line 229
				case 1:												// line 230
					TutorialManager._instance._fingerObj1.SetActive(true);// line 231
					break;											// line 232
																	// line 233
				case 2:												// line 234
					TutorialManager._instance._fingerObj2.SetActive(true);// line 235
					break;											// line 236
																	// line 237
				case 3:												// line 238
					TutorialManager._instance._fingerObj3.SetActive(true);// line 239
					break;											// line 240
				}													// line 241
				return;												// line 242
			}														// line 243
																	// line 244
																	// line 245
			_isCanPutting = false;									// line 246
																	// line 247
			for(int i = 0; i < _points.Length; ++i)					// line 248
			{														// line 249
				_points[i]._pointSprite.color = _invisibleColor;	// line 250
			}														// line 251
																	// line 252
			switch(_pointIndex)										// line 253
			{														// line 254
			case 0: 												// line 255
				for(int i = 0; i < _pointGroup2.Length; ++i)		// line 256
				{													// line 257
					_pointGroup2[i].gameObject.SetActive(false);	// line 258
					_pointGroup2[i]._pointSprite.color = Color.white;// line 259
				}													// line 260
				break;												// line 261
																	// line 262
			case 1:													// line 263
				for(int i = 0; i < _pointGroup1.Length; ++i)		// line 264
				{													// line 265
					_pointGroup1[i].gameObject.SetActive(false);	// line 266
					_pointGroup1[i]._pointSprite.color = Color.white;// line 267
				}													// line 268
				break;												// line 269
			}														// line 270
																	// line 271
			_tCameraMovementManager._isCameraMove = false;			// line 272
																	// line 273
			_tPuttingManager.Putting(GetForceShoot(_mainCamera.ScreenToWorldPoint(_startScreenPos), _beforePos));// line 274
																	// line 275
			_cancelDownObj.SetActive(false);						// line 276
			_cancelLeftObj.SetActive(false);						// line 277
		}															// line 278
																	// line 279
		if(_isPressed == true)										// line 280
		{															// line 281
			_afterPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);// line 282
																	// line 283
			float distance = Vector3.Distance(_beforePos, _afterPos);// line 284
			if(distance < 0.01f)									// line 285
				return;												// line 286
																	// line 287
			_beforePos = _afterPos;									// line 288
																	// line 289
			Vector3 force = GetForceFrom(_mainCamera.ScreenToWorldPoint(_startScreenPos), Camera.main.ScreenToWorldPoint(Input.mousePosition));// line 290
																	// line 291
			float angle = Mathf.Atan2( force.y, force.x ) * Mathf.Rad2Deg;// line 292
																	// line 293
			this.transform.eulerAngles = new Vector3(0, 0, angle);	// line 294
																	// line 295
			_isNearHole = false;									// line 296
																	// line 297
			if(_isCancel == false)									// line 298
				SetTrajectoryPoints(_ballRigidbody.transform.position, force / _ballRigidbody.mass);// line 299
		}															// line 300
	}																// line 301
																	// line 302
	public void CancelDownEnter()									// line 303
	{																// line 304
		if(_isPressed == false)										// line 305
			return;													// line 306
																	// line 307
		if(_earlyCheck > 0.3f)										// line 308
		{															// line 309
			if(_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start") == false)// line 310
			{														// line 311
				_cancelDownAnimator.Play("Cancel_Down_Start", -1, 0f);// line 312
				_isCancelDown = true;								// line 313
			}														// line 314
		}															// line 315
	}																// line 316
																	// line 317
	public void CancelDownExit()									// line 318
	{																// line 319
		if(_isPressed == false)										// line 320
			return;													// line 321
																	// line 322
		if(_cancelDownAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Down_Start") == true)	// line 323
		{															// line 324
			_cancelDownAnimator.Play("Cancel_Down_End", -1, 0f);	// line 325
			_isCancelDown = false;									// line 326
		}															// line 327
	}																// line 328
																	// line 329
	public void CancelLeftEnter()									// line 330
	{																// line 331
		if(_isPressed == false)										// line 332
			return;													// line 333
																	// line 334
		if(_earlyCheck > 0.3f)										// line 335
		{															// line 336
			if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == false)// line 337
			{														// line 338
				_cancelLeftAnimator.Play("Cancel_Left_Start", -1, 0f);// line 339
				_isCancelLeft = true;								// line 340
			}														// line 341
		}															// line 342
	}																// line 343
																	// line 344
	public void CancelLeftExit()									// line 345
	{																// line 346
		if(_isPressed == false)										// line 347
			return;													// line 348
																	// line 349
		if(_cancelLeftAnimator.GetCurrentAnimatorStateInfo(0).IsName("Cancel_Left_Start") == true)	// line 350
		{															// line 351
			_cancelLeftAnimator.Play("Cancel_Left_End", -1, 0f);	// line 352
			_isCancelLeft = false;									// line 353
		}															// line 354
	}																// line 355
																	// line 356
	private void SetTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity)	// line 357
	{																// line 358
		float velocity = Mathf.Sqrt((pVelocity.x * pVelocity.x) + (pVelocity.y * pVelocity.y));// line 359
		float angle = Mathf.Rad2Deg * (Mathf.Atan2 (pVelocity.y, pVelocity.x));// line 360
		float time = 0;												// line 361
		float timeDelta = velocity * 0.005f;						// line 362
		int visibleCount = (int)velocity + 12;						// line 363
		float firstMountainY = -10f;								// line 364
		bool isFieldChangeO = false;								// line 365
		time += 0.01f;												// line 366
																	// line 367
		for(int i = 0; i < _points.Length; ++i)						// line 368
		{															// line 369
			if(_isNearHole == true)									// line 370
				return;												// line 371
																	// line 372
			if(i > visibleCount)									// line 373
			{														// line 374
				_points[i].gameObject.SetActive(false);				// line 375
				continue;											// line 376
			}														// line 377
																	// line 378
			_points[i]._pointSprite.color = Color.white;			// line 379
																	// line 380
			if(isFieldChangeO == true)								// line 381
			{														// line 382
				_points[i]._pointSprite.color = _invisibleColor;	// line 383
			}														// line 384
			else if(_points[i]._isFieldOn == true)					// line 385
			{														// line 386
				isFieldChangeO = true;								// line 387
				_points[i]._pointSprite.color = _invisibleColor;	// line 388
			}														// line 389
																	// line 390
			if(_points[i].transform.position.y > 3.6f)				// line 391
			{														// line 392
				if(_points[i].transform.position.y > firstMountainY)// line 393
				{													// line 394
					firstMountainY = _points[i].transform.position.y;// line 395
																	// line 396
					_tCameraMovementManager._isTrajectoryMove = true;// line 397
																	 // line 398
					_tCameraMovementManager.SetCameraMovement(_points[i].transform, _tCameraMovementManager._defaultZoomSize);// line 399
				}													// line 400
			}														// line 401
																	// line 402
			if(i == visibleCount || i == _points.Length - 1)		// line 403
			{														// line 404
				if(firstMountainY == -10f)							// line 405
				{													// line 406
					_tCameraMovementManager._isCameraMove = false;	// line 407
				}													// line 408
			}														// line 409
																	// line 410
			Vector3 point = Vector3.zero;							// line 411
			float x = velocity * time * -Mathf.Cos (angle * Mathf.Deg2Rad);	// line 412
			float y = 0;											// line 413
			y = velocity * time * -Mathf.Sin (angle * Mathf.Deg2Rad) + ((Physics2D.gravity.magnitude * time * time) / 2);// line 414
																	// line 415
			point = new Vector3 (pStartPosition.x - x, pStartPosition.y - y, -1);// line 416
																	// line 417
			_points[i].transform.position = point;					// line 418
			_points[i].gameObject.SetActive(true);					// line 419
																	// line 420
			time += timeDelta;										// line 421
		}															// line 422
	}																// line 423
																	// line 424
	private IEnumerator CoEarlyIgnore()								// line 425
	{																// line 426
		yield return null;											// line 427
																	// line 428
		if(_isStopTimer == true)									// line 429
		{															// line 430
			_isStopTimer = false;									// line 431
			yield break;											// line 432
		}															// line 433
																	// line 434
		_earlyCheck += Time.deltaTime;								// line 435
		if(_earlyCheck > 0.3f)										// line 436
		{															// line 437
			_isStopTimer = false;									// line 438
			yield break;											// line 439
		}															// line 440
																	// line 441
		StartCoroutine(CoEarlyIgnore());							// line 442
	}																// line 443
																	// line 444
	private void CancelCheck()										// line 445
	{																// line 446
		_averageY = Input.acceleration.y;							// line 447
																	// line 448
		StartCoroutine(CoCancelCheck());							// line 449
	}																// line 450
																	// line 451
	private IEnumerator CoCancelCheck()								// line 452
	{																// line 453
		if(_isPressed == false)										// line 454
			yield break;											// line 455
																	// line 456
		yield return null;											// line 457
																	// line 458
		float _curY = Input.acceleration.y;							// line 459
		_averageY = Mathf.Lerp(_averageY, _curY, _defaultSmooth * Time.deltaTime);// line 460
																	// line 461
		if(Mathf.Abs(_averageY - Input.acceleration.y) > 0.1f)		// line 462
		{															// line 463
			if(Input.acceleration.y < _averageY)					// line 464
			{														// line 465
				_deviceState = E.DEVICE_STATE.UP;					// line 466
			}														// line 467
			else													// line 468
			{														// line 469
				_deviceState = E.DEVICE_STATE.DOWN;					// line 470
			}														// line 471
																	// line 472
			_cancelConditionCount = 0;								// line 473
			_checkTime = 0f;										// line 474
			_checkY = Input.acceleration.y;							// line 475
																	// line 476
			StartCoroutine(CoShakeCheck());							// line 477
																	// line 478
			yield break;											// line 479
		}															// line 480
																	// line 481
		StartCoroutine(CoCancelCheck());							// line 482
	}																// line 483
																	// line 484
	private IEnumerator CoShakeCheck()								// line 485
	{																// line 486
		if(_isPressed == false)										// line 487
			yield break;											// line 488
																	// line 489
		yield return null;											// line 490
																	// line 491
		_checkTime += Time.deltaTime;								// line 492
																	// line 493
		switch(_deviceState)										// line 494
		{															// line 495
		case E.DEVICE_STATE.UP:										// line 496
			if(_checkY + 0.15f <= Input.acceleration.y)				// line 497
			{														// line 498
				_checkY = Input.acceleration.y;						// line 499
				_deviceState = E.DEVICE_STATE.DOWN;					// line 500
				_checkTime = 0f;									// line 501
				++_cancelConditionCount;							// line 502
			}														// line 503
																	// line 504
			if(_cancelConditionCount >= 3)							// line 505
			{														// line 506
				_isCancel = true;									// line 507
																	// line 508
				for(int i = 0; i < _points.Length; ++i)				// line 509
				{													// line 510
					_points[i].gameObject.SetActive(false);			// line 511
				}													// line 512
																	// line 513
				_tCameraMovementManager._isCameraMove = false;		// line 514
																	// line 515
				_tempPos = _playerTr.position;						// line 516
				_tempPos.y += 1.7f;									// line 517
				_cancelEffectObj.transform.position = _tempPos;		// line 518
				_cancelEffectObj.SetActive(false);					// line 519
				_cancelEffectObj.SetActive(true);					// line 520
				yield break;										// line 521
			}														// line 522
			break;													// line 523
																	// line 524
		case E.DEVICE_STATE.DOWN:									// line 525
			if(_checkY - 0.15f >= Input.acceleration.y)				// line 526
			{														// line 527
				_checkY = Input.acceleration.y;						// line 528
				_deviceState = E.DEVICE_STATE.UP;					// line 529
				_checkTime = 0f;									// line 530
			}														// line 531
																	// line 532
			if(_cancelConditionCount >= 3)							// line 533
			{														// line 534
				_isCancel = true;									// line 535
																	// line 536
				for(int i = 0; i < _points.Length; ++i)				// line 537
				{													// line 538
					_points[i].gameObject.SetActive(false);			// line 539
				}													// line 540
																	// line 541
				_tCameraMovementManager._isCameraMove = false;		// line 542
																	// line 543
				_tempPos = _playerTr.position;						// line 544
				_tempPos.y += 1.7f;									// line 545
				_cancelEffectObj.transform.position = _tempPos;		// line 546
				_cancelEffectObj.SetActive(false);					// line 547
				_cancelEffectObj.SetActive(true);					// line 548
				yield break;										// line 549
			}														// line 550
			break;													// line 551
		}															// line 552
																	// line 553
																	// line 554
		if(_checkTime >= 0.5f)										// line 555
		{															// line 556
			_averageY = Input.acceleration.y;						// line 557
			StartCoroutine(CoCancelCheck());						// line 558
			yield break;											// line 559
		}															// line 560
																	// line 561
		StartCoroutine(CoShakeCheck());								// line 562
	}																// line 563
																	// line 564
	private Vector2 GetForceFrom(Vector3 fromPos, Vector3 toPos)	// line 565
	{																// line 566
		return (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * _power;// line 567
	}																// line 568
																	// line 569
	private Vector2 GetForceShoot(Vector3 fromPos, Vector3 toPos)	// line 570
	{																// line 571
		return (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * _power;// line 572
	}																// line 573
																	// line 574
	public void ResetPoint()										// line 575
	{																// line 576
		for(int i = 0; i < _pointGroup1.Length; ++i)				// line 577
		{															// line 578
			_pointGroup1[i]._pointSprite.color = Color.white;		// line 579
			_pointGroup1[i].gameObject.SetActive(false);			// line 580
																	// line 581
			_pointGroup2[i]._pointSprite.color = Color.white;		// line 582
			_pointGroup2[i].gameObject.SetActive(false);			// line 583
		}															// line 584
	}																// line 585
																	// line 586
	private IEnumerator CoFingerHelpMachine()						// line 587
	{																// line 588
		yield return new WaitForSeconds(0.1f);						// line 589
																	// line 590
		if(_isCancel == true || _isBallFlying == true) 				// line 591
			yield break;											// line 592
																	// line 593
		_rememberPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);// line 594
		StartCoroutine(CoFingerHelpMachine());						// line 595
	}																// line 596
}																	// line 597
