using System;
using UnityEngine;

using TouchScript;
using TouchScript.Gestures.Simple; //for MetaGesture
using Assets.Scenes.Game.Script; //for positions
using HalliGalli.CoreScript;

namespace HalliGalli.GameScript
{
	/// <summary>
	/// Manages the main game bell.
	/// </summary>
	public class SimpleBellScript : MonoBehaviour
	{
		//i no like global variables but i have no idea where i want that int
		private const int INSTRUCTIONS_MAX = 2;
		private const string KEY_RIGHT_RING = "Game.Bell.RightRing";
		private const string KEY_WRONG_RING = "Game.Bell.WrongRing";
	
		#region variables
		
		public GameObject dragSymbol;
		public GameObject BellPulseParticles;
		public GameObject fpv;
		public GameObject deadZone;
		
		public GameObject bellPulseRightPrefab;
		
		public GameObject bellInstructionsRight;
		public UILabel bellInstructionsTopTextRight;
		public UILabel bellInstructionsBotTextRight;
		public GameObject bellInstructionsWrong;
		public UILabel bellInstructionsTopTextWrong;
		public UILabel bellInstructionsBotTextWrong;
		
		// Drag Symbol - Player interactions with the ring cause a drag symbol to appear around them.
		private GameObject dragSymbolInstance;
		
		// The pulse that radiates out from the bell when it is hit.
		private GameObject bellPulse;
		private GameObject bellPulseRightInstance;
	
		// Flash Score - A sleek glow that flashes over the screen upon correct ring
		private GameObject penalty_glowRed;
	
		// Collider - Used to detect player touches.
		private Collider theCollider;
	
		// Input Control - The bell cant receive input at the start of the game so it waits until the game is ready/started.
		private bool canReceiveTouch;
		
		/// <summary>
		/// Public, but Start overwrites it with a gesture added at runtime, so any inspector value
		/// is replaced.
		/// </summary>
		public TouchScript.Gestures.Simple.MetaGesture theTouchGesture;
		public bool dragSymbolIsOnStage;
		
		/// <summary>
		/// One counter shared by the right and wrong hints. Each kind is still shown once even
		/// after the counter reaches INSTRUCTIONS_MAX.
		/// </summary>
		private int instructionsCounter = 0;
		private bool rightInstructionsShown = false;
		private bool wrongInstructionsShown = false;
		
		/// <summary>
		/// Only true for the duration of VirtuallyTouch.
		/// </summary>
		private bool virtualTouch;
		
		/// <summary>
		/// Keeps track of the IDs of the players currently active
		/// </summary>
		private bool[] playersActive = new bool[4];
		
		/// <summary>
		/// The id of the AI (not human) player currently in control. Only has a value if there is one, otherwise -1
		/// </summary>
		private int aiPlayerInControlID = -1;
		
		/// <summary>
		/// One-shot flag: set by a VirtuallyTouch that the bell accepted and cleared by the next
		/// VirtuallyTouchDragSymbol call, whether or not a drag happened.
		/// </summary>
		private bool bellTouchWasVirtual = false;

		#endregion variables	
		
		#region event

	    public delegate void TouchDownHandler(object sender, EventArgs data);
	    public event TouchDownHandler TouchDown;
		
		public delegate void DragSymbolReleasedHandler(object sender, PlayerEventArgs data);
	    public event DragSymbolReleasedHandler DragSymbolReleased;
		
		#endregion event
	
		#region properties	
		
		/// <summary>
		/// Tells whether the bell can be touched or not
		/// </summary>
		public bool CanReceiveTouch
		{
			// Keeps the flag and the collider in step, so touches are neither detected nor
			// accepted. theCollider is set in Start, so setting this before Start throws a
			// NullReferenceException.
			set
			{
				canReceiveTouch = value;
				theCollider.enabled = canReceiveTouch;
			}
		}
		
		/// <summary>
		/// What players who are playing the current game are active (might not be all)
		/// </summary>
		public bool[] PlayersActive
		{
			set
			{
				// Stores the array reference and hands it to every new DragSymbol, so later
				// changes by the caller are seen there too.
				playersActive  = value;
			}
		}

		/// <summary>
		/// Delivers the ID of the AI (not human) player currently in control. Only delivers a value if there is one, otherwise returns -1
		/// </summary>
		public int AIPlayerInControlID{ get { return aiPlayerInControlID; } } 
		
		#endregion properties	
	
		#region unity methods
		
		/// <summary>
		/// Initialization
		/// </summary>
		void Start ()
		{
			penalty_glowRed = GameObject.Find("Penalty_glowRed");
			
			// Input.
			theCollider = gameObject.GetComponent<BoxCollider>();
			// Added here rather than in the scene; OnDestroy removes the handler and relies on
			// Start having run.
			theTouchGesture = gameObject.AddComponent<MetaGesture>();
			theTouchGesture.TouchPointBegan += OnTouchBegan;
	
			//set language
			UpdateLabels();
		}
		
		/// <summary>
		/// Removes event listeners (otherwise the game will
		/// complain about them after this object is destroyed).
		/// </summary>
		void OnDestroy()
		{
			theTouchGesture.TouchPointBegan -= OnTouchBegan;
			
			if (dragSymbolInstance)
			{
				if (dragSymbolInstance.GetComponent<DragSymbol>())
				{
					dragSymbolInstance.GetComponent<DragSymbol>().Released -= OnDragSymbolReleased_Handler;
				}
			}
			
			//destroys the prefab instances just in case they were not destroyed before.
			if(bellPulseRightInstance){
				Destroy(bellPulseRightInstance);
			}
		}
		
		#endregion unity methods
		
		#region methods

		public void UpdateLabels(){
			
			//change labels
			if(bellInstructionsTopTextRight.font !=  FontManager.Instance.CurrentFont){
				
				// Only the top right label's font is compared, and all four labels are updated
				// together on the assumption that they stay in sync.
				bellInstructionsTopTextRight.font = bellInstructionsBotTextRight.font = FontManager.Instance.CurrentFont;
				Color c = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.BellInstructionColor;
				bellInstructionsTopTextRight.color = bellInstructionsBotTextRight.color = c;
				
				bellInstructionsTopTextWrong.font = bellInstructionsBotTextWrong.font = FontManager.Instance.CurrentFont;
				c = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.BellInstructionColor;
				bellInstructionsTopTextWrong.color = bellInstructionsBotTextWrong.color = c;
			}
		}
		
		/// <summary>
		/// Plays animation upon correct ring.
		/// </summary>
		public void CorrectRingAnimation()
		{
	           
			// Punch Scale
			iTween.PunchScale(gameObject, new Vector3(0.5f, 0, 0.5f), 1f);
	
			// Flash Score Glow
			penalty_glowRed.renderer.material.color = new Color(0,1,0,0.5f); 
			// Fades the glow from the green flash at half alpha to fully transparent over one
			// second.
			iTween.ColorTo(penalty_glowRed, iTween.Hash("color", new Color(0,0,0,0f) , "time" , 1f));
			
			// Keeps at most one right-ring pulse alive, so quick repeated correct rings do not
			// stack particle systems.
			if(bellPulseRightInstance){
				Destroy(bellPulseRightInstance);
			}
			bellPulseRightInstance = (GameObject) Instantiate(bellPulseRightPrefab, Vector3.zero, Quaternion.identity);
			
			// With INSTRUCTIONS_MAX 2, two correct rings bring the counter to 2. A first wrong
			// ring still shows its hint because it was never shown, and the counter goes to 3.
			if(instructionsCounter < INSTRUCTIONS_MAX || !rightInstructionsShown){
				bellInstructionsRight.SetActive(true);
				if(!rightInstructionsShown){
					rightInstructionsShown = true;
				}
				instructionsCounter++;
			}
		}
		
		/// <summary>
		/// Pauses this bell.
		/// </summary>
		public void Pause(){
			//pases pulse parts if it has any
			if(bellPulseRightInstance){
				bellPulseRightInstance.GetComponent<ParticleSystem>().Pause();
			}
			
			//disables touches if there is a drag symbol
			if (dragSymbolIsOnStage){
				// Only reached while a drag symbol exists; dragSymbolIsOnStage must be cleared
				// whenever dragSymbolInstance is destroyed.
				dragSymbolInstance.GetComponent<DragSymbol>().DisableTouch();
			}
		}
	
	
		/// <summary>
		/// Resets this bell but note that as it gets destroyed this is only useful for consistency when we free memory otherwise
		/// </summary>
		public void Reset(){
            
			//we remove a possible dragsymbol
			if (dragSymbolIsOnStage){
				// Unsubscribing before the deferred Destroy means a release during this frame no
				// longer reaches this bell.
				dragSymbolInstance.GetComponent<DragSymbol>().Released -= OnDragSymbolReleased_Handler; //is important for event-handler-removal
				Destroy(dragSymbolInstance);
				dragSymbolIsOnStage = false;
			}
			
			//destroys the prefab instances just in case they were not destroyed before.
			if(bellPulseRightInstance){
				Destroy(bellPulseRightInstance);
			}
		
			// Running iTween components are removed next so an unfinished punch or colour tween
			// cannot overwrite these reset colours.
			gameObject.renderer.material.color = Color.white;
			penalty_glowRed.renderer.material.color = new Color(0,0,0,0f);
           
			if(gameObject.GetComponent<iTween>() != null) {
				Destroy(gameObject.GetComponent<iTween>());
			}
			if(penalty_glowRed.GetComponent<iTween>() != null){
				Destroy(penalty_glowRed.GetComponent<iTween>());
			}
			
			if(gameObject != null) { //strangely this was necessary
				// Only the most recent touch pulse is referenced here; earlier non-looping pulses
				// destroy themselves after their duration.
				Destroy(bellPulse);
			}
			
			//touch deactivation
			CanReceiveTouch = false;
			
			bellInstructionsRight.SetActive(false);
			bellInstructionsWrong.SetActive(false);
			
			virtualTouch = false;
			
			// -1 means no AI player is in control.
			aiPlayerInControlID = -1;
			
			bellTouchWasVirtual = false;
			
		}
		
		/// <summary>
		/// Unpauses the bell.
		/// </summary>
		public void Unpause(){
			//plays pulse particles if there are any
			if(bellPulseRightInstance){
				bellPulseRightInstance.GetComponent<ParticleSystem>().Play();
			}
			
			//enables touches if there is a drag symbol
			if (dragSymbolIsOnStage){
				dragSymbolInstance.GetComponent<DragSymbol>().EnableTouch();
			}
		}
		
		/// <summary>
		/// Plays animation upon wrong ring.
		/// </summary>
		public void WrongRingAnimation()
		{
			// Punch Position
			iTween.PunchPosition(gameObject, new Vector3(0.25f, 0f, 0f), 0.5f);
			
			// Color Flash
			gameObject.renderer.material.color = Color.red;
			iTween.ColorTo(gameObject, new Color(1f, 1f, 1f, 1f), 1f);
			
			// Flash Score Glow
			penalty_glowRed.renderer.material.color = new Color(1,0,0,0.5f); 
			iTween.ColorTo(penalty_glowRed, iTween.Hash("color", new Color(0,0,0,0f) , "time" , 1f));
			
			if(instructionsCounter < INSTRUCTIONS_MAX || !wrongInstructionsShown){
				bellInstructionsWrong.SetActive(true);
				if(!wrongInstructionsShown){
					wrongInstructionsShown = true;
				}
				instructionsCounter++;
			}
		}
		
		/// <summary>
		/// Virtually touches this instance (used by AIs)
		/// </summary>
		public void VirtuallyTouch(int pPlayerID, TouchPoint pStartTouchPoint){
			
			// Set before the touch is raised so TouchDown listeners can already read
			// AIPlayerInControlID.
			aiPlayerInControlID = pPlayerID;
			virtualTouch = true;
			// Only a touch the bell accepts lets this AI drag the symbol it creates.
			bellTouchWasVirtual = canReceiveTouch;
		
			// Goes through the same canReceiveTouch gate as a real touch, so a virtual touch on a
			// disabled bell creates no drag symbol.
			OnTouchBegan(this, new MetaGestureEventArgs(pStartTouchPoint));
			
			int correctPlayerIndex = -1;
			// Linear search for the AI view whose PlayerID matches the player in control.
			for(int i = 0; i < AIsView.Instance.aiViews.Count; i++){
				if(AIsView.Instance.aiViews[i].PlayerID == aiPlayerInControlID){
					correctPlayerIndex = i;
					break;
				}
			}
			//uses the playerview of the player in control to position the aiview over
			AIsView.Instance.aiViews[correctPlayerIndex].SetPosition(Core.gameController.playCamera.ScreenToWorldPoint(pStartTouchPoint.Position), PositionCorrection.HittingTheBell);
		
			//touchdisabling
			if (dragSymbolIsOnStage && bellTouchWasVirtual){
				// The drag symbol now belongs to the AI, so humans are kept from grabbing it.
				dragSymbolInstance.GetComponent<DragSymbol>().HumansMayInteract = false;
			}
			
			virtualTouch = false;
		}
		
		/// <summary>
		/// Virtually drags the drag symbol, if it exists and this bell was touched virtually.
		/// </summary>
		public void VirtuallyTouchDragSymbol(TouchPoint pStartPoint, TouchPoint pEndPoint){
			// Only drags when the last bell touch was virtual, so an AI cannot move a drag symbol
			// a human created.
			if(bellTouchWasVirtual && dragSymbolIsOnStage){
				dragSymbolInstance.GetComponent<DragSymbol>().VirtuallyTouch(aiPlayerInControlID, pStartPoint, pEndPoint);
			}
			bellTouchWasVirtual = false;
		}
		
		#endregion methods	

		#region touch methods
		
		/// <summary>
		/// There are three Touch-related actions to respond to: Touching the bell, touching the drag symbol,
		/// and releasing the drag symbol. This method contains common actions to all of these except for
		/// releasing the drag symbol - it is only called by touching the bell (and displaying the drag symbol), 
		/// or by the game controller automatically (i.e. AI rings the bell on their turn).
		/// </summary>
		/// <param name='pTouchPoint'>
		/// The point on which the bell was touched. By default, this either uses the received TouchPoint of the bell tap or that of its respective playerview
		/// </param>
		private void GeneralTouchActions(TouchPoint pTouchPoint){
			
			//only initiate touch sequence if theres no drag symbol there already
			if(!dragSymbolIsOnStage){
				// Instantiate Drag Symbol
				dragSymbolInstance = (GameObject) Instantiate(dragSymbol, dragSymbol.transform.position, dragSymbol.transform.rotation);
				// Add Drag Symbol Script
				dragSymbolInstance.AddComponent<DragSymbol>();
				// Removed by type name from the fresh instance; both Destroy calls are deferred to
				// the end of the frame.
				Destroy(dragSymbolInstance.GetComponent("DragRigidbody_HalliGalli"));
				Destroy(dragSymbolInstance.GetComponent("Rigidbody"));
				// Set straight away so a second touch cannot create another drag symbol while this
				// one exists.
				dragSymbolIsOnStage = true;
				// Set Drag Symbol Event Listeners
				dragSymbolInstance.GetComponent<DragSymbol>().Released += OnDragSymbolReleased_Handler;
				dragSymbolInstance.GetComponent<DragSymbol>().PlayersActive = playersActive;
				
				// Pass in Necessary objects and start point - here the f.p.v
				dragSymbolInstance.GetComponent<DragSymbol>().SetFpv(fpv, pTouchPoint);
				
				// Pass in the dead zone required for the bell ring.
				dragSymbolInstance.GetComponent<DragSymbol>().DeadZone = deadZone.GetComponent<DeadZone>();
                
				//deactivate touch input
				CanReceiveTouch = false;
			}
			
			// Create Pulse
			bellPulse = Instantiate(BellPulseParticles, transform.position, transform.rotation) as GameObject;
			// Non-looping systems remove themselves after one run; a looping one stays until Reset
			// destroys bellPulse.
			if (bellPulse.GetComponent<ParticleSystem>().loop == false)
			{
			Destroy(bellPulse, bellPulse.GetComponent<ParticleSystem>().duration);
			}
		}

		#endregion touch methods
			
		#region event listeners
		
		/// <summary>
		/// Responds to an assigned touch.
		/// </summary>
		/// <param name='data'>
		/// Includes touchpoint (either of the bell or its respective playerview)
		/// </param>
		private void OnTouchBegan(object sender, MetaGestureEventArgs data){
			// if no touching possible because ai controls bell or scene changes or whatever, touch ignored
			if(!canReceiveTouch){
				// No TouchDown event and no drag symbol while touch is off.
				return;
			}
			
			// Trigger Event
			OnTouchDown_Handler(this, new EventArgs());
			
			// Perform Universal Actions
			GeneralTouchActions(data.TouchPoint);
		}
		
  
		/// <summary>
		/// Sends the TouchDown event
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='data'>
		/// Data.
		/// </param>
		private void OnTouchDown_Handler(object sender, EventArgs data) {
			// TouchDown is null when nothing is subscribed.
			if (TouchDown != null) {
				TouchDown(this, data);
			}
		}
		
		/// <summary>
		/// Sends the DragSymbolReleased event and destroys the dragsymbol
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='data'>
		/// Data.
		/// </param>
		void OnDragSymbolReleased_Handler(object sender, PlayerEventArgs data){
			// Trigger Event
			OnDragSymbolReleased(sender, data);
			
			//Clean-up
			dragSymbolInstance.GetComponent<DragSymbol>().Released -= OnDragSymbolReleased_Handler;
			// Unsubscribed above before the deferred Destroy, so the same release is handled only
			// once.
			Destroy(dragSymbolInstance);
			dragSymbolIsOnStage = false;
			
			// If the bell touch instructions have been shown, make sure they are destroyed.
			if(bellInstructionsRight.activeSelf){
				bellInstructionsRight.SetActive(false);
			}
			
			if(bellInstructionsWrong.activeSelf){
				bellInstructionsWrong.SetActive(false);
			}
		}
		
		/// <summary>
		/// Another method for sending the DragSymbolReleased event
		/// </summary>
		/// <param name='sender'>
		/// Sender.
		/// </param>
		/// <param name='data'>
		/// Data.
		/// </param>
        public void OnDragSymbolReleased(object sender, PlayerEventArgs data)
        {
            //Clean-up
            if (DragSymbolReleased != null)
            {
				//bell pulse is destroyed when the drag symbol is released
				if(bellPulseRightInstance){
					Destroy(bellPulseRightInstance);
				}
                // Listeners receive the bell as sender, not the drag symbol that raised Released.
                DragSymbolReleased(this, data);
            }
        }
		#endregion event listeners
	}
}
