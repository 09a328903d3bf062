/*
A script for controlling a single card object, which interprets gestures to control animation and flick the card around.
*/


using System;
using UnityEngine;
using TouchScript;
using TouchScript.Gestures.Simple;
using HalliGalli.GameScript;

using Assets.Scenes.Game.Script;

/// <summary>
/// Turns one claimed touch into card motion. OnTouchBegan claims a touch ID. OnTouchMoved maps the
/// touch's position over the child "Area_Touch" collider to a target animation time, which Update
/// eases toward. Reaching the child "Area_Flick" collider, or lifting the touch, sets didSwipe, and
/// Update turns that into a flick tween and a CardFlipped event. AI players drive the same handlers
/// through VirtuallyTouch.
/// </summary>
public class CardFlickScript_Colliders_Relative2 : MonoBehaviour
{
	#region GlobalVar

	/// <summary>
	/// The Random.Range int overload excludes its maximum, so the extra yaw added to the flick
	/// rotation is a whole number from -5 to 4 degrees.
	/// </summary>
	private const int MAX_EXTRA_ANGLE = 5;
	private const int MIN_EXTRA_ANGLE = -5;
	/// <summary>
	/// Minimum distance on the plane collider between the first touch point and the current hit
	/// before CanMoveToDiscardPile looks at direction.
	/// </summary>
	private const float TOUCH_DISTANCE_MOVED_LIMIT = 0.5f;
	/// <summary>
	/// Half-width, in radians, of the cone of accepted drag directions, so 60 degrees either side
	/// of the centre direction.
	/// </summary>
	private const float DIRECTION_ANGLE_MARGIN = 60 * Mathf.Deg2Rad;

	public Animation anim = null;
	public Vector3 startRotation;
	public float swipeTouchTime = 0.1f;
	public float dragTime = 0.1f;
	public MetaGesture theTouchGesture = null;
	

	/// <summary>
	/// Gates all three touch handlers and the animation easing in Update. A committed flick clears
	/// it, and only ResetCard or the setter turns it back on.
	/// </summary>
	private bool canControlCard = true;
	
	/// <summary>
	/// True while the claimed touch is held; Update then eases the animation toward
	/// privateAnimValue instead of back to zero.
	/// </summary>
	private bool controllingCard = false;
	/// <summary>
	/// One-shot request that Update consumes on the next frame to run the flick.
	/// </summary>
	private bool didSwipe = false;
	
	private bool swipeTouchHasBegun = false;
	private float swipeTouchBeginPositionX;
	private float swipeTouchCurrentPositionX;
	private float swipeTouchEndPositionX;
	private float swipeTouchCurrentDistance;
	private float swipeTouchFinalDistance;
	
	
	private bool dragHasBegun = false;
	private float dragBeginPositionX;
	private float dragCurrentPositionX;
	private float dragEndPositionX;
	private float dragCurrentDistance;
	private float dragFinalDistance;
	
	/// <summary>
	/// The distance of a flick. Default is 3f.
	/// </summary>
	private float flickEndPositionDistance = 3f;
	/// <summary>
	/// The flick end position.
	/// </summary>
	private Vector3 flickEndPosition;
	/// <summary>
	/// The flick end rotation.
	/// </summary>
	private Vector3 flickEndRotation;

	//Global vars for touch functions
	/// <summary>
	/// Indicates if this card can be touched.
	/// </summary>
	private bool canBeTouched = true;
	/// <summary>
	/// The first touch identifier.
	/// </summary>
	private int firstTouchID;
	/// <summary>
	/// The animation rewinding flag.
	/// </summary>
	private bool needsToRewind = false;
	/// <summary>
	/// The private animation value.
	/// </summary>
	private float privateAnimValue;
	/// <summary>
	/// The flag if this card is discarded.
	/// </summary>
	private bool isDiscarded = false;
	/// <summary>
	/// The game camera.
	/// </summary>
	private Camera gameCamera;
	/// <summary>
	/// The first touch start position.
	/// </summary>
	private Vector3 firstTouchStartPosition;

	/// <summary>
	/// Player ID of the AI driving the current virtual touch; it is used to find that player's view
	/// and to pick a touch ID.
	/// </summary>
	private int aiPlayerInControlID = -1;

	
	public delegate void CardFlippedHandler (object sender, StringEventArgs data);
	
	/// <summary>
	/// Raised from Update when the card is flicked, carrying the parent object's name.
	/// </summary>
	public event CardFlippedHandler CardFlipped;

	#endregion GlobalVar
	#region Property

	//------------------------------------------
	public bool CanControlCard 
	{
		set 
		{
			canControlCard = value;
		}
	}

	/// <summary>
	/// Start and ResetCard both overwrite this value with a position computed from the transform.
	/// </summary>
	public Vector3 FlickEndPosition 
	{
		set 
		{
			flickEndPosition = value;
		}
	}

	/// <summary>
	/// True only while CardFlipped handlers run inside Update, so a handler can tell the card is
	/// being discarded.
	/// </summary>
	public bool IsDiscarded 
	{
		get 
		{
			return this.isDiscarded;
		}
	}

	/// <summary>
	/// While false, every touch handler ignores input unless a virtual AI touch is in progress.
	/// </summary>
	private bool humanOwned = false;
	public bool HumanOwned
	{
		set
		{
			humanOwned = value;
		}
	}

	private bool virtualTouch = false;
	#endregion Property

	private void Start () 
	{
		gameCamera = GameObject.Find("PlayCamera").camera;
		anim = GetComponent<Animation>();

		// Speed zero freezes playback so the script can scrub each state's time by hand.
		foreach (AnimationState animState in animation) 
		{
			animState.speed=0;
		}

		// Places the flick target 3 units along the card's left. For example, a card at the origin
		// facing world axes gets (-3, 0, 0).
		this.flickEndPosition = transform.position - (transform.right * this.flickEndPositionDistance);

		float extraAngle = UnityEngine.Random.Range(MIN_EXTRA_ANGLE, MAX_EXTRA_ANGLE);
		this.flickEndRotation = transform.localRotation.eulerAngles + new Vector3(0, extraAngle, 0);

		startRotation = transform.localRotation.eulerAngles;
		// EnableTouch subscribes to this component, so it has to exist before the call below.
		theTouchGesture = this.gameObject.AddComponent<MetaGesture>();

		EnableTouch();
	}

	//##########################################################################
	//##### Update Loop
	//##########################################################################
	
	private void Update () 
	{
		// A rewind uses up a whole frame: it zeroes the times and returns before easing or flick
		// handling.
		if(needsToRewind)
		{
			foreach (AnimationState animState in animation) 
			{
				animState.time=0;
			}
			
			needsToRewind = false;
			return;
		}
		
		if(canControlCard)
		{
			if(needsToRewind == false)
			{
				if(controllingCard)
				{
					foreach (AnimationState animState in animation) 
					{
						// The faster rate of 6 makes the card follow the finger more closely than
						// the rate of 2 used when the card falls back after release.
						animState.time = iTween.FloatUpdate(animState.time, this.privateAnimValue, 6f);
					}
				}
				else
				{
					foreach (AnimationState animState in animation) 
					{
						// Below 0.01 the time snaps to 0, so the ease-back actually ends at rest.
						if(animState.time > 0.01f)
						{
							animState.time = iTween.FloatUpdate(animState.time, 0, 2);
						}
						else
						{
							animState.time = 0;
						}
					}
				}
			}
		}
		
		if(didSwipe)
		{
			foreach (AnimationState animState in animation) 
			{
				if(animState.time < animState.length)
				{
					// Plays each unfinished state on to its end over half a second; iTween calls
					// AnimTimeTween with each interpolated time.
					iTween.ValueTo(this.gameObject, iTween.Hash("from", animState.time, "to", animState.length, "time", .5f, "easetype", "linear", "onupdate", "AnimTimeTween"));
				}
			}

			// The flag is raised only around the event call, so IsDiscarded reads true only inside
			// handlers. This also needs the card to have a parent.
			isDiscarded = true;
			this.OnCardFlipped(this, new StringEventArgs(transform.parent.gameObject.name));
			isDiscarded = false;

			// Converts the flick target into the card's local space and scales it by 0.3. With
			// unit scale, the default target becomes (-0.9, 0, 0), and its x and z are used as the
			// local move target.
			Vector3 localEndPosition = this.transform.InverseTransformPoint(flickEndPosition)*0.3f;
			iTween.MoveTo(this.gameObject, iTween.Hash("x", localEndPosition.x, "z", localEndPosition.z, "time", 1f, "easetype", "easeOutQuad", "islocal" , true));

			// Turns to the start rotation plus the random yaw over the same one second as the
			// move.
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", flickEndRotation, "time", 1f, "islocal" , true, "easetype", "easeOutQuad"));
			
			this.didSwipe = false;
		}
	}

	void OnDestroy()
	{
		// Detaches the handlers so a destroyed card stops receiving gesture events.
		DisableTouch();
	}

	public void Pause()
	{
		DisableTouch();
	}

	public void Unpause()
	{
		EnableTouch();
	}

	public void DisableTouch()
	{
		// Cancels every Invoke scheduled on the gesture component before unsubscribing.
		theTouchGesture.CancelInvoke();
		
		theTouchGesture.TouchPointBegan -= new System.EventHandler<MetaGestureEventArgs>(OnTouchBegan);
		theTouchGesture.TouchPointMoved -= new System.EventHandler<MetaGestureEventArgs>(OnTouchMoved);
		theTouchGesture.TouchPointEnded -= new System.EventHandler<MetaGestureEventArgs>(OnTouchEnded);
	}
	
	public void EnableTouch()
	{
		// Removing first keeps the handlers from being subscribed twice when EnableTouch runs
		// again after Start, for example from Unpause or ResetCard. Removing a handler that is not
		// attached does nothing.
		theTouchGesture.TouchPointBegan -= new System.EventHandler<MetaGestureEventArgs>(OnTouchBegan);
		theTouchGesture.TouchPointMoved -= new System.EventHandler<MetaGestureEventArgs>(OnTouchMoved);
		theTouchGesture.TouchPointEnded -= new System.EventHandler<MetaGestureEventArgs>(OnTouchEnded);
		
		theTouchGesture.TouchPointBegan += new System.EventHandler<MetaGestureEventArgs>(OnTouchBegan);
		theTouchGesture.TouchPointMoved += new System.EventHandler<MetaGestureEventArgs>(OnTouchMoved);
		theTouchGesture.TouchPointEnded += new System.EventHandler<MetaGestureEventArgs>(OnTouchEnded);
	}

	/// <summary>
	/// Clears touch and flick state and zeroes the animation on the next Update. It leaves
	/// canControlCard and dragHasBegun as they are, so a card that was already flicked stays locked
	/// until ResetCard.
	/// </summary>
	public void RewindAnimation()
	{
		needsToRewind = true;
		privateAnimValue = 0;
		
		controllingCard = false;
		didSwipe = false;
		
		swipeTouchHasBegun = false;
		canBeTouched = true;
		
		theTouchGesture.CancelInvoke();
	}
	
	public void ResetCard()
	{	
		canControlCard = true;
		
		controllingCard = false;
		didSwipe = false;
		
		swipeTouchHasBegun = false;
		dragHasBegun = false;
		
		canBeTouched = true;
		
		// Re-fetches the animation and zeroes speed and time at once, unlike RewindAnimation,
		// which waits for Update.
		anim = GetComponent<Animation>();
		
		foreach (AnimationState animState in animation) 
		{
			animState.speed=0;
			animState.time = 0;
		}
		
		swipeTouchBeginPositionX = 0;
		swipeTouchCurrentPositionX = 0;
		swipeTouchEndPositionX = 0;
		swipeTouchCurrentDistance = 0;
		swipeTouchFinalDistance = 0;
		
		
		dragBeginPositionX = 0;
		dragCurrentPositionX = 0;
		dragEndPositionX = 0;
		dragCurrentDistance = 0;
		dragFinalDistance = 0;
		
		// Recomputed from where the card now sits, with a fresh random yaw, so the next flick
		// starts from the new pose.
		this.flickEndPosition = transform.position - (transform.right * flickEndPositionDistance);

		float extraAngle = UnityEngine.Random.Range(MIN_EXTRA_ANGLE, MAX_EXTRA_ANGLE);
		this.flickEndRotation = transform.localRotation.eulerAngles + new Vector3(0, extraAngle, 0);
		EnableTouch();
	}

	/// <summary>
	/// Simulates an AI drag. Setting virtualTouch first lets the handlers pass the ownership check.
	/// The touch begins at the start point, iTween interpolates the screen position over 0.25
	/// seconds calling UpdateVirtualTouch, and it ends in OnVirtualMovingComplete.
	/// </summary>
	public void VirtuallyTouch(int pPlayerID, TouchPoint pStartTouchPoint, TouchPoint pEndTouchPoint)
	{
		virtualTouch = true;

		aiPlayerInControlID = pPlayerID;

		OnTouchBegan(this, new MetaGestureEventArgs(pStartTouchPoint));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", pStartTouchPoint.Position, "to", pEndTouchPoint.Position
		                                            , "time", 0.25f, "easetype", "easeOutSine"
		                                            , "onupdatetarget", this.gameObject, "onupdate", "UpdateVirtualTouch"
		                                            , "oncompletetarget", this.gameObject, "oncomplete", "OnVirtualMovingComplete", "oncompleteparams", pEndTouchPoint));
	}

	/// <summary>
	/// Each step moves the AI player's hand view to where the ray hits the play plane, or to the
	/// origin if it misses, then feeds a move event. It expects an AI view whose PlayerID matches
	/// aiPlayerInControlID.
	/// </summary>
	private void UpdateVirtualTouch(Vector2 pPosition)
	{
		int aiPlayerIndex = -1;
		for (int i=0; i<AIsView.Instance.aiViews.Count; i++) {
			if(AIsView.Instance.aiViews[i].PlayerID == aiPlayerInControlID)
			{
				aiPlayerIndex = i;
				break;
			}
		}
		
		Ray ray = HalliGalli.CoreScript.Core.gameController.playCamera.ScreenPointToRay(pPosition);
		RaycastHit hit;
		Vector3 hitPoint = Vector3.zero;
		if(CardsView.Instance.planeColliderObject.collider.Raycast(ray, out hit, 100.0f))
		{
			hitPoint = hit.point;
		}

		AIsView.Instance.aiViews[aiPlayerIndex].SetPosition(hitPoint, PositionCorrection.DiscardACard);

		// Players 0 to 3 get IDs -5 to -8, and any other ID gets 0. OnTouchMoved only accepts the
		// move if this equals firstTouchID, so the start touch point must carry the same ID.
		int fakeTouchPointID = 0;
		switch(aiPlayerInControlID)
		{
		case 0: fakeTouchPointID=-5; break;
		case 1: fakeTouchPointID=-6; break;
		case 2: fakeTouchPointID=-7; break;
		case 3: fakeTouchPointID=-8; break;
		}
		OnTouchMoved(this, new MetaGestureEventArgs(new TouchPoint(fakeTouchPointID, pPosition)));
	}

	private void OnVirtualMovingComplete(TouchPoint pEndTouchPoint)
	{
		// The end touch point's ID must also match firstTouchID for the flick to be committed.
		OnTouchEnded(this, new MetaGestureEventArgs(pEndTouchPoint));

		int aiPlayerIndex = -1;
		for (int i=0; i<AIsView.Instance.aiViews.Count; i++) {
			if(AIsView.Instance.aiViews[i].PlayerID == aiPlayerInControlID)
			{
				aiPlayerIndex = i;
				break;
			}
		}
		AIsView.Instance.aiViews[aiPlayerIndex].SetToStartPosition();

		// Cleared last so that OnTouchEnded above still passes the ownership check.
		virtualTouch = false;
	}

	/// <summary>
	/// iTween update callback; states already at their length are left alone.
	/// </summary>
	private void AnimTimeTween(float animTime)
	{
		foreach (AnimationState animState in animation) 
		{
			if(animState.time < animState.length)
			{
				animState.time = animTime;
			}
		}
	}
	
	private void OnTouchBegan(object sender, MetaGestureEventArgs data)
	{
		if(!humanOwned && !virtualTouch)
			return;

		// Only the first touch is claimed; canBeTouched stays false until it ends, so other
		// touches are ignored.
		if(canControlCard && !didSwipe && canBeTouched)
		{
			firstTouchID = data.TouchPoint.Id;
			canBeTouched = false;
			
			controllingCard = true;
			
			swipeTouchBeginPositionX = 0;
			swipeTouchCurrentPositionX = 0;
			swipeTouchEndPositionX = 0;
			
			dragBeginPositionX = 0;
			dragCurrentPositionX = 0;
			dragEndPositionX = 0;

			if(CardsView.Instance != null)
			{
				Ray ray = HalliGalli.CoreScript.Core.gameController.playCamera.ScreenPointToRay(data.TouchPoint.Position);
				RaycastHit hit;
				if(CardsView.Instance.planeColliderObject.collider.Raycast(ray, out hit, 100.0f))
				{
					// Stores the plane hit for CanMoveToDiscardPile; if the ray misses, the
					// previous start position is kept.
					firstTouchStartPosition = hit.point;
				}
			}
		}
	}
	
	private void OnTouchMoved(object sender, MetaGestureEventArgs data)
	{
		if(!humanOwned && !virtualTouch)
			return;

		// Only the claimed touch ID is accepted, and only after a flick has not yet been
		// requested.
		if(canControlCard && !didSwipe && !canBeTouched && (firstTouchID==data.TouchPoint.Id))
		{
			RaycastHit touchMovedHit;
			touchMovedHit = new RaycastHit();
			Ray ray = gameCamera.ScreenPointToRay(data.TouchPoint.Position);
			
			if (Physics.Raycast(ray, out touchMovedHit, 100.0f)) 
			{
				if(touchMovedHit.collider.transform.gameObject.name == "Area_Touch" && touchMovedHit.collider.transform.parent == transform)
				{
					// get green collider local position (local to root, which is the cards gameobject)
					// since the cards root doesnt translate, we only have to worry about rotation
					Vector3 touchHitLocalPoint = transform.InverseTransformPoint(touchMovedHit.point);
					
					// our local touch collider goes from x -6 to 0.  so if we take absolute value of
					// values,  our input should range between 0 and 6
					
					// use x value for animation pos.  other points dont matter
					
					
					float percentAlongTouchZoneWidth = 1 - ((touchHitLocalPoint.x - -6) / 6);
					
					// only need the one animans
					swipeTouchCurrentPositionX = percentAlongTouchZoneWidth;

					if(swipeTouchHasBegun == false)
					{
						swipeTouchBeginPositionX = percentAlongTouchZoneWidth;
						swipeTouchHasBegun = true;
					}
					
					
					dragCurrentPositionX = percentAlongTouchZoneWidth;
					
					if(dragHasBegun == false)
					{
						dragBeginPositionX = percentAlongTouchZoneWidth;
						dragHasBegun = true;
					}
					
					swipeTouchCurrentDistance = percentAlongTouchZoneWidth - swipeTouchBeginPositionX;
					dragCurrentDistance = percentAlongTouchZoneWidth - dragBeginPositionX;

					// Only drags shorter than the full zone width update the target.
					if(dragCurrentDistance > -1 && dragCurrentDistance < 1)
					{
						// The distance moved, as a share of the room left before the edge. For
						// example, starting at 0.2 and reaching 0.6 gives 0.4 / 0.8 = 0.5.
						float currentPositionRatio = dragCurrentDistance/(1 - dragBeginPositionX);
						
						// A ratio of 1 scrubs to half of DefaultAnim; the flick tween plays the
						// remaining half. Moving back past the start gives a negative target.
						privateAnimValue = currentPositionRatio * (animation["DefaultAnim"].length/2);
					}
				}	
				else if(touchMovedHit.collider.transform.gameObject.name == "Area_Flick" && touchMovedHit.collider.transform.parent == transform && dragHasBegun == true)
				{
						canControlCard = false;
						
						controllingCard = false;

						didSwipe = true;
				}
			}
		}
	}
	
	private void OnTouchEnded(object sender, MetaGestureEventArgs data)
	{
		if(!humanOwned && !virtualTouch)
			return;

		// Lifting the claimed touch always commits a flick, whatever the distance. canBeTouched
		// goes back to true, but canControlCard is now false, so new touches are blocked until
		// ResetCard.
		if(canControlCard && !didSwipe && !canBeTouched && (firstTouchID == data.TouchPoint.Id) )
		{
			canBeTouched = true;
			
			controllingCard = false;
			
			dragHasBegun = false;
			
			swipeTouchEndPositionX = swipeTouchCurrentPositionX;
			swipeTouchFinalDistance = swipeTouchEndPositionX - swipeTouchBeginPositionX;
			
			dragEndPositionX = dragCurrentPositionX;
			dragFinalDistance = dragEndPositionX - dragBeginPositionX;
			
			canControlCard = false;

			controllingCard = false;
			didSwipe = true;
		}
	}

	/// <summary>
	/// True when the drag since OnTouchBegan is at least 0.5 units long and its direction on the xz
	/// plane lies within 60 degrees of the direction from the card toward the world Y axis.
	/// </summary>
	private bool CanMoveToDiscardPile(Vector2 pTouchPointPosition)
	{
		bool canMoveToDiscardPileFlag = false;
		if(CardsView.Instance != null)
		{
			Ray ray = HalliGalli.CoreScript.Core.gameController.playCamera.ScreenPointToRay(pTouchPointPosition);
			RaycastHit hit;
			if(CardsView.Instance.planeColliderObject.collider.Raycast(ray, out hit, 100.0f) == true
			   && Vector3.Distance(this.firstTouchStartPosition, hit.point) >= TOUCH_DISTANCE_MOVED_LIMIT)
			{
				Vector3 userTouchDirection = (hit.point - this.firstTouchStartPosition).normalized;
				// Using the card's own height keeps this vector horizontal, pointing toward the
				// world Y axis.
				Vector3 centerDirection = (new Vector3(0f, this.transform.position.y, 0f) - this.transform.position).normalized;

				// Atan2 gives angles in radians from -π to π, so a window near ±π has to be
				// shifted by 2π to compare correctly.
				double userTouchDirectionAngle = Math.Atan2(userTouchDirection.z, userTouchDirection.x);
				double centerDirectionAngle = Math.Atan2(centerDirection.z, centerDirection.x);
				double minMarginAngle = centerDirectionAngle - (DIRECTION_ANGLE_MARGIN);
				double maxMarginAngle = centerDirectionAngle + (DIRECTION_ANGLE_MARGIN);
				if(userTouchDirectionAngle >= 0 && userTouchDirectionAngle < 180)
				{
					if(minMarginAngle < -Math.PI)
					{
						minMarginAngle += 2 * Math.PI;
						maxMarginAngle += 2 * Math.PI;
					}
				}
				else
				{
					// Example: a centre at 170 degrees gives a window of 110 to 230. For a touch
					// at -170 degrees, the window shifts to -250 to -130, which contains it.
					if(maxMarginAngle > Math.PI)
					{
						maxMarginAngle -= 2 * Math.PI;
						minMarginAngle -= 2 * Math.PI;
					}
				}

				if(userTouchDirectionAngle > minMarginAngle && userTouchDirectionAngle < maxMarginAngle)
				{
					canMoveToDiscardPileFlag = true;
				}
			}
		}

		return canMoveToDiscardPileFlag;
	}
	
	///<summary>
	/// Raises the Card flipped event.
	/// </summary>
	/// <param name='sender'>
	/// Sender of the event.
	/// </param>
	/// <param name='data'>
	/// The cardname.
	/// </param>
	public void OnCardFlipped(object sender, StringEventArgs data)
	{
		if ( CardFlipped != null )
		{
			// The card passes itself as sender, not the sender argument.
			CardFlipped( this, data );
		}
	}
	
	private void OnCardFinishedDiscardMoving()
	{
	}
}
