/*
 * Lets a player drag the symbol by touch and, on release, reports which player's quadrant it
 * landed in. Awake attaches a MetaGesture whose began, moved and ended events drive one drag at a
 * time. Began records the owning touch id and grab offset. Moved follows that touch across the
 * symbol's enlarged collider and lights the glow of the quadrant underneath. Ended clears the
 * glows, raises Released with the player index when the drop is outside the dead zone, and snaps
 * the symbol back. AI players replay the same handlers through VirtuallyTouch, which tweens a
 * synthetic touch from a start point to an end point.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using TouchScript.Gestures.Simple;
using TouchScript;
using Assets.Scenes.Game.Script;
using HalliGalli.CoreScript;

namespace HalliGalli.GameScript
{
	public class DragSymbol : MonoBehaviour
	{
		// The Variables
		private bool canMove = false;
		/// <summary>
		/// Captured in Awake; the symbol keeps this height while dragged and returns here after
		/// every owning release.
		/// </summary>
		private Vector3 startPosition = new Vector3();
		private Vector3 mouseToWorldPosition = new Vector3();
		private BoxCollider theCollider;
		private float angleEuler;
		private float playerAreaGlow_Alpha = 0f;
		/// <summary>
		/// Small footprint for picking the symbol up, large one while a drag is active, so the
		/// per-move raycast against this collider keeps hitting when the finger runs ahead of the
		/// symbol.
		/// </summary>
		private Vector3 COLLIDER_SIZE_DEFAULT = new Vector3(1f, 0f, 1f);
		private Vector3 COLLIDER_SIZE_DRAG = new Vector3(10f, 0f, 10f);
		/// <summary>
		/// Horizontal offset from the symbol's centre to the grab point, so the grabbed spot stays
		/// under the finger; e.g. centre (1, y, 2) grabbed at (1.5, _, 2.5) gives (0.5, 0, 0.5),
		/// and a later hit at (3, _, 3) puts the centre at (2.5, y, 2.5).
		/// </summary>
		private Vector3 touchOffset = new Vector3();
		/// <summary>
		/// Indexed by player 0 to 3; all false until PlayersActive is set, so no glow lights and
		/// Released is not raised before then.
		/// </summary>
		private bool[] playersActive = new bool[4];
		
		// The Glow of the Player Sections
		private GameObject playerAreaGlow_TL, playerAreaGlow_TR, playerAreaGlow_BR, playerAreaGlow_BL;
		/// <summary>
		/// Cached copies of each glow material's colour; Color is a struct, so alpha is edited here
		/// and the whole value is written back to the material.
		/// </summary>
		private Color playerAreaGlow_TL_Color, playerAreaGlow_TR_Color, playerAreaGlow_BL_Color, playerAreaGlow_BR_Color;
		
		// We Need Our Touch Gesture
		public MetaGesture theTouchGesture;
		/// <summary>
		/// True while no drag is running; together with firstTouchID it lets one touch own the drag
		/// and turns moves and ends from other touch ids into no-ops.
		/// </summary>
		private bool canBeTouched = true;
		private int firstTouchID;
		
		private GameObject fpv;
		private GameObject fpvInstance;
		
		private DeadZone deadZone;
		
		/// <summary>
		/// When false, all three touch handlers return at once unless a virtual touch is running;
		/// OnVirtualMovingComplete sets it back to true.
		/// </summary>
		private bool humansMayInteract = true;
		private bool virtualTouch = false;
		/// <summary>
		/// Player index driving the current virtual touch; picks which AI view is moved and which
		/// synthetic touch id is used.
		/// </summary>
		private int aiPlayerInControlID = -1;
		
		// Setters & Getters
		public bool CanMove
		{
			// Also resizes the collider, so the drag area grows on pick-up and shrinks on release.
			set
			{
				this.canMove = value;
				theCollider.size = this.canMove ? COLLIDER_SIZE_DRAG : COLLIDER_SIZE_DEFAULT;
			}
		}
		
		/// <summary>
		/// Each glow alpha property reads the cached colour and, on set, pushes the updated colour
		/// to that glow's material.
		/// </summary>
		public float PlayerAreaGlow_TL_Alpha
		{
			get
			{
				return playerAreaGlow_TL_Color.a;
			}
			set
			{
				this.playerAreaGlow_TL_Color.a = value;
				this.playerAreaGlow_TL.renderer.material.color = playerAreaGlow_TL_Color;
			}
		}
		
		public float PlayerAreaGlow_TR_Alpha
		{
			get
			{
				return playerAreaGlow_TR_Color.a;
			}
			set
			{
				this.playerAreaGlow_TR_Color.a = value;
				this.playerAreaGlow_TR.renderer.material.color = playerAreaGlow_TR_Color;
			}
		}
		
		public float PlayerAreaGlow_BR_Alpha
		{
			get
			{
				return playerAreaGlow_BR_Color.a;
			}
			set
			{
				this.playerAreaGlow_BR_Color.a = value;
				this.playerAreaGlow_BR.renderer.material.color = playerAreaGlow_BR_Color;
			}
		}
		
		public float PlayerAreaGlow_BL_Alpha
		{
			get
			{
				return playerAreaGlow_BL_Color.a;
			}
			set
			{
				this.playerAreaGlow_BL_Color.a = value;
				this.playerAreaGlow_BL.renderer.material.color = playerAreaGlow_BL_Color;
			}
		}
		
		/* We Settle The Determine Player Area Code Here */
		private bool isOverP1Area
		{
			// angleEuler is the direction of the hit from the origin, in degrees from +x towards
			// +z, between 0 and 360; P1 (90, 180] maps to TL, P2 (0, 90] to TR, P4 (180, 270] to
			// BL, and P3 (270, 360] plus exactly 0 to BR, so a point on the +x axis falls in P3.
			get
			{
				return angleEuler > 90f && angleEuler <= 180f;
			}
		}
		private bool isOverP2Area
		{
			get
			{
				return angleEuler > 0f && angleEuler <= 90f;
			}
		}
		private bool isOverP3Area
		{
			get
			{
				return angleEuler > 270f && angleEuler <= 360f || angleEuler == 0;
			}
		}
		private bool isOverP4Area
		{
			get
			{
				return angleEuler > 180f && angleEuler <= 270f;
			}
		}
		
		/// <summary>
		/// Keeps a reference to the caller's array, so later changes to it are seen here; indices 0
		/// to 3 are read.
		/// </summary>
		public bool[] PlayersActive
		{
			set
			{
				this.playersActive = value;
			}
		}
		
		/// <summary>
		/// Must be set before a drag moves or ends, since both read its Radius.
		/// </summary>
		public DeadZone DeadZone
		{
			set
			{
				this.deadZone = value;
			}
		}
		
		public bool HumansMayInteract
		{
			get
			{
				return humansMayInteract;
			}
			set
			{
				humansMayInteract = value;
			}
		}

		// The Initialization Of The Class
		private void Awake ()
		{									
			// The Start Position Of Our Symbol
			startPosition = this.gameObject.transform.position;
				
			// Rather Than Using GetComponenet Which Costs Too Much Lets Pay Once And Collect Our BoxCollider
			theCollider = (BoxCollider) this.gameObject.collider;
			
			// Getting The Player Area Glow GameObjects(The One Which Will Indicate The Current Player)
			playerAreaGlow_TL = GameObject.Find("Glow_TL");
			// These glows, like Glow_TL, must be active scene objects when Awake runs, or Find
			// returns null and the colour reads below fail.
			playerAreaGlow_TR = GameObject.Find("Glow_TR");
			playerAreaGlow_BR = GameObject.Find("Glow_BR");
			playerAreaGlow_BL = GameObject.Find("Glow_BL");
			
			// Initialize Colors For The Glow Mesh Renderer		
			playerAreaGlow_TL_Color = playerAreaGlow_TL.renderer.material.color;
			playerAreaGlow_TR_Color = playerAreaGlow_TR.renderer.material.color;
			playerAreaGlow_BR_Color = playerAreaGlow_BR.renderer.material.color;
			playerAreaGlow_BL_Color = playerAreaGlow_BL.renderer.material.color;
			
			// Now Just Add The Touch Gesture To The GameObject
			this.theTouchGesture = this.gameObject.AddComponent<MetaGesture>();
				
			// Create Event Handlers For When Touch Down, Touch Move Or Touch End.
			this.theTouchGesture.TouchPointBegan += OnTouchBegan;
			this.theTouchGesture.TouchPointMoved += OnTouchMoved;
			this.theTouchGesture.TouchPointEnded += OnTouchEnded;
		}
		
		/// <summary>
		/// The glows are shared scene objects, so their alpha is cleared here instead of staying
		/// lit after this symbol is gone.
		/// </summary>
		void OnDestroy()
		{
			// Remove All Event Listeners From The Touch Gesture
			this.theTouchGesture.TouchPointBegan -= OnTouchBegan;
			this.theTouchGesture.TouchPointMoved -= OnTouchMoved;
			this.theTouchGesture.TouchPointEnded -= OnTouchEnded;
			
			if (PlayerAreaGlow_TL_Alpha != 0)
			{
				PlayerAreaGlow_TL_Alpha = 0f;
			}
			if (PlayerAreaGlow_TR_Alpha != 0)
			{
				PlayerAreaGlow_TR_Alpha = 0f;
			}
			if (PlayerAreaGlow_BR_Alpha != 0)
			{
				PlayerAreaGlow_BR_Alpha = 0f;
			}
			if (PlayerAreaGlow_BL_Alpha != 0)
			{
				PlayerAreaGlow_BL_Alpha = 0f;
			}
			if (fpvInstance != null)
			{
				Destroy(fpvInstance);
			}
		}
		
		/// <summary>
		/// Detaches the handlers and disables the collider, so gesture events stop reaching the
		/// drag code until EnableTouch.
		/// </summary>
		public void DisableTouch()
		{
			this.theTouchGesture.TouchPointBegan -= OnTouchBegan;
			this.theTouchGesture.TouchPointMoved -= OnTouchMoved;
			this.theTouchGesture.TouchPointEnded -= OnTouchEnded;
			this.theCollider.enabled = false;
		}
		
		/// <summary>
		/// Removing before adding keeps each handler subscribed once: removing an absent handler is
		/// a no-op, while a second += would make every event run twice.
		/// </summary>
		public void EnableTouch()
		{
			this.theCollider.enabled = true;
			// Create Event Handlers For When Touch Down, Touch Move Or Touch End.
			this.theTouchGesture.TouchPointBegan -= OnTouchBegan;
			this.theTouchGesture.TouchPointMoved -= OnTouchMoved;
			this.theTouchGesture.TouchPointEnded -= OnTouchEnded;
			this.theTouchGesture.TouchPointBegan += OnTouchBegan;
			this.theTouchGesture.TouchPointMoved += OnTouchMoved;
			this.theTouchGesture.TouchPointEnded += OnTouchEnded;
		}
		
		/// <summary>
		/// Stores the prefab and instantiates it at once at the touch point.
		/// </summary>
		public void SetFpv(GameObject pFpv, TouchPoint pTouchPoint)
		{
			this.fpv = pFpv;
			CreateFpv(pTouchPoint);
		}
		
		/// <summary>
		/// Spawns the fpv prefab as a child 0.2 above the symbol, rotated -90 degrees about x and
		/// scaled to 0.4, and matches its sphere collider radius to that scale, so the prefab needs
		/// a SphereCollider; if the touch ray hits the symbol's collider within 15 units it moves
		/// to the hit's x and z, otherwise it stays at world x = 0, z = 0.
		/// </summary>
		private void CreateFpv(TouchPoint pTouchPoint)
		{
			this.fpvInstance = (GameObject) Instantiate(fpv, new Vector3(0, this.transform.position.y + 0.2f, 0), Quaternion.Euler(-90, 0, 0));
			this.fpvInstance.transform.localScale = new Vector3(0.4f, 0.4f, 1);
			this.fpvInstance.GetComponent<SphereCollider>().radius = this.fpvInstance.transform.localScale.x;
			this.fpvInstance.transform.parent = this.transform;
			Ray fpvRay = Core.gameController.playCamera.ScreenPointToRay (pTouchPoint.Position);
			RaycastHit fpvHit;		
			if (this.theCollider.Raycast (fpvRay, out fpvHit, 15.0f))
			{
				this.fpvInstance.transform.position = new Vector3(fpvHit.point.x, this.fpvInstance.transform.position.y, fpvHit.point.z);
			}
		}
		
		/// <summary>
		/// Plays a drag for AI player pPlayerID: starts it through OnTouchBegan, then iTween
		/// interpolates the screen position linearly over 0.33 s, calling UpdateVirtualTouch on
		/// each update and OnVirtualMovingComplete with pEndTouchPoint at the end; moves only apply
		/// if pStartTouchPoint's Id equals the synthetic id UpdateVirtualTouch uses for this
		/// player.
		/// </summary>
		public void VirtuallyTouch(int pPlayerID, TouchPoint pStartTouchPoint, TouchPoint pEndTouchPoint)
		{
			// Set before OnTouchBegan so the handlers pass their guard even when humansMayInteract
			// is false, and so the quadrant checks accept the drop whatever the player type.
			virtualTouch = true;
			aiPlayerInControlID = pPlayerID;
		
			OnTouchBegan(this, new MetaGestureEventArgs(pStartTouchPoint));
		
			iTween.ValueTo(this.gameObject, iTween.Hash("from", pStartTouchPoint.Position, "to", pEndTouchPoint.Position, "time", 0.33f, "easetype", "linear", "onupdatetarget", this.gameObject, "onupdate", "UpdateVirtualTouch", "oncompletetarget", this.gameObject, "oncomplete", "OnVirtualMovingComplete", "oncompleteparams", pEndTouchPoint));
		}
		
		/// <summary>
		/// Finds the controlling player's AI view by matching PlayerID in aiViews, projects the
		/// tweened screen point onto the card plane collider, moves that view there, then forwards
		/// the point as a touch move.
		/// </summary>
		private void UpdateVirtualTouch(Vector2 pPosition)
		{
			int aiViewArrayIndex = -1;
			int loopIndex = 0;
			while (0 < AIsView.Instance.aiViews.Count)
			{
				if (AIsView.Instance.aiViews[loopIndex].PlayerID == aiPlayerInControlID)
				{
					aiViewArrayIndex = loopIndex;				
					break;
				}
				loopIndex++;
			}
			
			Ray fpvRay = Core.gameController.playCamera.ScreenPointToRay (pPosition);
			RaycastHit fpvHit;		
			
			// Stays at the world origin if the ray misses the plane within 100 units.
			Vector3 newPosition = Vector3.zero;
		
			if (CardsView.Instance.planeColliderObject.collider.Raycast (fpvRay, out fpvHit, 100.0f))
			{
				newPosition = fpvHit.point;			
			}
			
			AIsView.Instance.aiViews[aiViewArrayIndex].SetPosition(newPosition, PositionCorrection.ClaimingTheBell);
			
			// Player 0 maps to -5 up to player 3 at -8; any other index leaves 0, and OnTouchMoved
			// acts only when this matches the id recorded when the drag began.
			int touchID =  0;
			switch (aiPlayerInControlID)
			{
				case 0:
					touchID = -5;
					break;
				case 1:
					touchID = -6;
					break;
				case 2:
					touchID = -7;
					break;
				case 3:
					touchID = -8;
					break;
			}
		
			OnTouchMoved(this, new MetaGestureEventArgs(new TouchPoint(touchID, pPosition)));
		}
		
		/// <summary>
		/// Ends the drag while virtualTouch is still true, so the release passes the guard and can
		/// raise Released; then it returns the AI view to its start and hands control back to
		/// humans.
		/// </summary>
		private void OnVirtualMovingComplete(TouchPoint pEndTouchPoint)
		{
			OnTouchEnded(this, new MetaGestureEventArgs(pEndTouchPoint));
		
			int aiViewArrayIndex = -1;
			int loopIndex = 0;
			while (0 < AIsView.Instance.aiViews.Count)
			{
				if (AIsView.Instance.aiViews[loopIndex].PlayerID == aiPlayerInControlID)
				{
					aiViewArrayIndex = loopIndex;				
					break;
				}
				loopIndex++;
			}
		
			AIsView.Instance.aiViews[aiViewArrayIndex].SetToStartPosition();
			
			virtualTouch = false;
			humansMayInteract = true;
		}
	
		// MetaGesture Receiving Events Receivers
		private void OnTouchBegan (object sender, MetaGestureEventArgs data)
		{			
			if (!humansMayInteract && !virtualTouch)
			{
				return;
			}
			
			// Only a touch arriving while no drag is active can start one; canBeTouched stays
			// false until that touch ends.
			if (canBeTouched)
			{
				if (fpvInstance == null)
				{
					CreateFpv(data.TouchPoint);
				}
			
				Ray theRay = Core.gameController.playCamera.ScreenPointToRay (data.TouchPoint.Position);
				theRay = Core.gameController.playCamera.ScreenPointToRay (data.TouchPoint.Position);
							
				RaycastHit theHit;
				// A touch that misses the symbol's collider within 15 units changes nothing and is
				// not recorded as the drag owner.
				if (this.gameObject.collider.Raycast (theRay, out theHit, 15.0f))
				{
					this.touchOffset = new Vector3(theHit.point.x - this.gameObject.transform.position.x, 0, theHit.point.z - this.gameObject.transform.position.z);
				
					CanMove = true;
					firstTouchID = data.TouchPoint.Id;
					canBeTouched = false;
				}
			}
			
		}
		
		private void OnTouchMoved (object sender, MetaGestureEventArgs data)
		{
			if (!humansMayInteract && !virtualTouch)
			{
				return;
			}
			
			// Touches other than the one that started the drag are ignored.
			if (firstTouchID == data.TouchPoint.Id && !canBeTouched)
			{
				Ray theRay = Core.gameController.playCamera.ScreenPointToRay (data.TouchPoint.Position);
				
				RaycastHit theHit;
				if (this.gameObject.collider.Raycast (theRay, out theHit, 15.0f))
				{
					// Height is pinned to startPosition.y so the symbol slides flat.
					this.gameObject.transform.position = new Vector3(theHit.point.x - this.touchOffset.x, this.startPosition.y, theHit.point.z - this.touchOffset.z);
				}
				
				// Glows light only when the hit is farther than the dead zone radius from world x
				// = 0, z = 0; inside it every glow is cleared.
				if (Vector2.Distance(new Vector2(theHit.point.x, theHit.point.z), Vector2.zero) > deadZone.Radius)
				{	
					// The Next Statments Will Decide Where To Glow
					float guiTextureSize = 300f;
					
					// Alpha is the finger's pixel distance from the screen centre divided by 300;
					// e.g. 150 px gives 0.5, 300 px gives 1.
					this.playerAreaGlow_Alpha = Vector2.Distance(new Vector2(Core.gameController.playCamera.pixelWidth/2f, Core.gameController.playCamera.pixelHeight/2f), data.TouchPoint.Position) / guiTextureSize;
					
					// Example: a hit at x = -1, z = 1 gives 135 degrees, inside P1, so TL lights;
					// a negative result such as -45 becomes 315, inside P3.
					this.angleEuler = Mathf.Rad2Deg * Mathf.Atan2(theHit.point.z, theHit.point.x); 
                  	if (this.angleEuler < 0) { this.angleEuler += 360; }
										
					// Lets Activate Our Glow Only If The Player Is Active AND That The Player IS HUMAN
					if (this.isOverP1Area)
					{
						// A quadrant reacts only if its player is human or the drag is virtual;
						// its own glow lights only if that player is active, and the other three
						// glows are cleared either way.
						if (PlayersModel.Instance.players[0].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{
							if (this.playersActive[0])
							{
								this.PlayerAreaGlow_TL_Alpha = this.playerAreaGlow_Alpha;							
							}
							if (PlayerAreaGlow_TR_Alpha != 0)
							{
								PlayerAreaGlow_TR_Alpha = 0f;
							}
							if (PlayerAreaGlow_BR_Alpha != 0)
							{
								PlayerAreaGlow_BR_Alpha = 0f;
							}
							if (PlayerAreaGlow_BL_Alpha != 0)
							{
								PlayerAreaGlow_BL_Alpha = 0f;
							}
						}
					}
					else if (this.isOverP2Area)
					{
						if (PlayersModel.Instance.players[1].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{				
							if (PlayerAreaGlow_TL_Alpha != 0)
							{
								PlayerAreaGlow_TL_Alpha = 0f;
							}
							if (this.playersActive[1])
							{
								this.PlayerAreaGlow_TR_Alpha = playerAreaGlow_Alpha;
							}
							if (PlayerAreaGlow_BR_Alpha != 0)
							{
								PlayerAreaGlow_BR_Alpha = 0f;
							}
							if (PlayerAreaGlow_BL_Alpha != 0)
							{
								PlayerAreaGlow_BL_Alpha = 0f;
							}
						}
					}
					else if (this.isOverP3Area)
					{
						if (PlayersModel.Instance.players[2].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{
							if (PlayerAreaGlow_TL_Alpha != 0)
							{
								PlayerAreaGlow_TL_Alpha = 0f;
							}
							if (PlayerAreaGlow_TR_Alpha != 0)
							{
								PlayerAreaGlow_TR_Alpha = 0f;
							}
							if (this.playersActive[2])
							{
								this.PlayerAreaGlow_BR_Alpha = playerAreaGlow_Alpha;
							}
							if (PlayerAreaGlow_BL_Alpha != 0)
							{
								PlayerAreaGlow_BL_Alpha = 0f;
							}
						}
					}
					else if (this.isOverP4Area)
					{
						if (PlayersModel.Instance.players[3].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{
							if (PlayerAreaGlow_TL_Alpha != 0)
							{
								PlayerAreaGlow_TL_Alpha = 0f;
							}
							if (PlayerAreaGlow_TR_Alpha != 0)
							{
								PlayerAreaGlow_TR_Alpha = 0f;
							}
							if (PlayerAreaGlow_BR_Alpha != 0)
							{
								PlayerAreaGlow_BR_Alpha = 0f;
							}
							if (this.playersActive[3])
							{
								this.PlayerAreaGlow_BL_Alpha = playerAreaGlow_Alpha;
							}
						}
					}	
				}
				else
				{
					if (PlayerAreaGlow_TL_Alpha != 0)
					{
						PlayerAreaGlow_TL_Alpha = 0f;
					}
					if (PlayerAreaGlow_TR_Alpha != 0)
					{
						PlayerAreaGlow_TR_Alpha = 0f;
					}
					if (PlayerAreaGlow_BR_Alpha != 0)
					{
						PlayerAreaGlow_BR_Alpha = 0f;
					}
					if (PlayerAreaGlow_BL_Alpha != 0)
					{
						PlayerAreaGlow_BL_Alpha = 0f;
					}
				}
			}
		}
		
		/// <summary>
		/// For the owning touch it clears every glow, raises Released for the quadrant under the
		/// release point when that player is human or the drag is virtual and the player is active,
		/// then returns the symbol and reopens it for the next drag.
		/// </summary>
		public void OnTouchEnded (object sender, MetaGestureEventArgs data)
		{		
			if (!humansMayInteract && !virtualTouch)
			{
				return;
			}
			
			if (firstTouchID == data.TouchPoint.Id && !canBeTouched)
			{
				if (PlayerAreaGlow_TL_Alpha != 0)
				{
					PlayerAreaGlow_TL_Alpha = 0f;
				}
				if (PlayerAreaGlow_TR_Alpha != 0)
				{
					PlayerAreaGlow_TR_Alpha = 0f;
				}
				if (PlayerAreaGlow_BR_Alpha != 0)
				{
					PlayerAreaGlow_BR_Alpha = 0f;
				}
				if (PlayerAreaGlow_BL_Alpha != 0)
				{
					PlayerAreaGlow_BL_Alpha = 0f;
				}
				
				Ray theRay = Core.gameController.playCamera.ScreenPointToRay (data.TouchPoint.Position);
					
				RaycastHit theHit;
				this.gameObject.collider.Raycast (theRay, out theHit, 15.0f);
				
				// A drop inside the dead zone raises nothing; the symbol still snaps back below.
				if (Vector2.Distance(new Vector2(theHit.point.x, theHit.point.z), Vector2.zero) > deadZone.Radius)
				{					
					// Same mapping as during moves; e.g. a release at x = 2, z = -2 gives -45,
					// then 315, which is P3 and reports player 2.
					this.angleEuler = Mathf.Rad2Deg * Mathf.Atan2(theHit.point.z, theHit.point.x); 
	                if (this.angleEuler < 0) { this.angleEuler += 360; }
					
					if (this.isOverP1Area)
					{
						if (PlayersModel.Instance.players[0].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{
							if (this.playersActive[0])
							{
								OnReleasedHandler(this, new PlayerEventArgs(0));
							}
						}
					}
					else if (this.isOverP2Area)
					{
						if (PlayersModel.Instance.players[1].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{
							if (this.playersActive[1])
							{
								OnReleasedHandler(this, new PlayerEventArgs(1));						
							}
						}
					}
					else if (this.isOverP3Area)
					{
						if (PlayersModel.Instance.players[2].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{
							if (this.playersActive[2])
							{
								OnReleasedHandler(this, new PlayerEventArgs(2));						
							}
						}
					}
					else if (this.isOverP4Area)
					{
						if (PlayersModel.Instance.players[3].playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.Human || virtualTouch) // HUMAN
						{
							if (this.playersActive[3])
							{
								OnReleasedHandler(this, new PlayerEventArgs(3));					
							}
						}
					}					
				}
				
				// Runs for every owning release, whether or not Released was raised.
				this.gameObject.transform.position = this.startPosition;
				
				// Shrinks the collider back and frees the symbol for the next touch.
				CanMove = false;
				canBeTouched = true;
			}
		}
		
		// Custom Released Event Handler Delegate
		
		#region "EventStuffs"
		public delegate void ReleasedHandler (object sender, PlayerEventArgs data);
		public event ReleasedHandler Released;
		/// <summary>
		/// Raises Released only when a listener is attached; the arguments carry the quadrant's
		/// player index, 0 to 3.
		/// </summary>
		public void OnReleasedHandler (object sender, PlayerEventArgs data)
		{
			if (Released != null)
				Released (sender, data);
		}
		#endregion
	}
}
