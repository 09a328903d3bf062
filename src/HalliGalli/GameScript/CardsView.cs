/*
 * Lays out four player areas on a table plane and drives one view object per card for a
 * four-player card game. Start casts rays from the play camera through the corners of two screen
 * rectangles onto a plane collider. The hits become world positions for each playing pile and
 * discard pile. Stack graphics, counter balloons, counter labels, turn indicators and stack
 * shadows are placed at those positions, and then Started is raised. BuildCards creates a CardView
 * for every card in a Deck and subscribes to its events; private counters tally those callbacks
 * and raise one aggregate event once enough cards have reported. The remaining public methods pick
 * cards by deck ID and deck index and forward enable, disable, move, rewind or simulated-touch
 * calls to them, using static per-player lists (index 0–3) that Start must have filled first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HalliGalli.CoreScript;

namespace HalliGalli.GameScript
{
	/// <summary>
	/// Scene-wide controller for the card views and the per-player table decorations. Awake
	/// publishes the instance through Instance, and Start must run before any method that indexes
	/// the per-player lists.
	/// </summary>
	public class CardsView : MonoBehaviour
	{
		/// <summary>
		/// Y coordinate for stack graphics and counter balloons. Pile positions are flattened to y
		/// = 0 on the XZ table plane, and this offset sits between the shadows (-0.045) and the
		/// counter text (-0.03).
		/// </summary>
		private const float BG_ELEMENTS_DEPTH = -0.04f;
		
		private const float CARD_COUNTER_TXT_DEPTH		= -0.03f;
		/// <summary>
		/// Distance the counter label is pulled toward the world origin when its balloon does not
		/// overlap the empty-stack graphic.
		/// </summary>
		private const float CARD_COUNTER_ROT_CORRECTION = 0.1f;
		
		/// <summary>
		/// The playing-pile rectangle starts at 1/12 of the screen and spans 10/12, so its corners
		/// sit at 1/12 and 11/12. On a 1200x840 view this gives x=100, y=70, w=1000, h=700, with
		/// corners at (100,70), (1100,70), (100,770) and (1100,770).
		/// </summary>
		private const int PLAYINGPILE_POSITION_DIVIDER 	= 12;
		/// <summary>
		/// The discard rectangle starts at 3/10 and spans 4/10, so its corners sit at 30% and 70%.
		/// On a 1200x840 view they are (360,252), (840,252), (360,588) and (840,588).
		/// </summary>
		private const int DISCARD_POSITION_DIVIDER 		= 10;
		
		/// <summary>
		/// Name of the child inside each shadow instance whose material alpha is faded.
		/// </summary>
		private const string STACK_SHADOW_OBJECT = "Shadow";
		
		/// <summary>
		/// Indexed by (int)StackShadowStrength. Only the alpha (0, 0.2, 1) is used by the fades,
		/// and the white RGB stays the same.
		/// </summary>
		private readonly Color[] StackShadowColors = new Color[3]{new Color(1.0f,1.0f,1.0f, 0.0f), new Color(1.0f,1.0f,1.0f, 0.2f), new Color(1.0f,1.0f,1.0f, 1.0f)};
		/// <summary>
		/// The declaration order must match StackShadowColors, because the enum value is cast to an
		/// array index. None is the default, which lets a fresh array start every pile at zero
		/// cards.
		/// </summary>
		public enum StackShadowStrength
		{
			None,
			OneCard,
			FullStrength
		}
		
		public GameObject       	textPopUpPrefab;
		
		public GameObject       	cardPrefab;
		public GameObject       	textPrefab;
		public GameObject       	cardCounterTextMeshPrefab;
		
		public GameObject       	cardCountersWrapper;
		public GameObject       	planeColliderObject;
		public GameObject			activePlayerIndicatorsWrapper;
		
		public GameObject			cardStackShadowPrefab;
		public GameObject			cardStackShadowsWrapper;
		
		/// <summary>
		/// Filled by BuildCards in deck order, so cardViews[i] represents pGameCards.GetCardAt(i).
		/// SyncCards and MoveCardToPlayersPlayingPile depend on this one-to-one index.
		/// </summary>
		public List<CardView>   	cardViews;
		/// <summary>
		/// The lists below are filled in Start, one entry per player, and indexed by player ID 0–3.
		/// </summary>
		public List<GameObject> 	emptyCardStacks = new List<GameObject>();
		public List<GameObject> 	cardCounterBalloons = new List<GameObject>();
		public List<NGUILabelAs3DObject> cardCounterTextNGUI = new List<NGUILabelAs3DObject>();
		public List<GameObject>     cardStackPPShadows = new List<GameObject>();
		
		/// <summary>
		/// Static and rebuilt in Start, so the latest instance's layout replaces any earlier one.
		/// Other code reads these lists by player index.
		/// </summary>
		public static List<Vector3>     playingPilePositions;
		public static List<Vector3>     discardPilePositions;
		public static List<Quaternion> 	playingPileRotations;
		public static List<Vector3>    	cardCounterPositions;
		
		private Rect playingPileRect;
		private Rect discardPileRect;
		/// <summary>
		/// Maximum distance for the plane raycasts; computed in Start from the camera's z offset.
		/// </summary>
		private float rayLength;
		
		/// <summary>
		/// Arrival counters for the aggregate events. Each is zeroed by Reset and again after its
		/// event fires.
		/// </summary>
		private int cardsDealtCounter;
		private int cardsMovedBackToPlayingPileCounter;
		private int cardsWonCounter;
		/// <summary>
		/// Number of CardArrivedAtWinner callbacks to wait for, set by PlayerWinsDiscardPiles.
		/// </summary>
		private int winnerCardsTotal;
		private int cardsReachedOwnPileCounter;
		
		private ActivePlayerIndicatorHandler apiHandler;
		
		//============================================================
		// GETTERS - SETTERS
		//============================================================

		public static CardsView Instance { get;private set; }
		
		public Rect PlayingPileRect
		{
			get{return playingPileRect;}
		}
		
		//============================================================
		// EVENT HANDLERS
		//============================================================
		
		public delegate void StartedHandler (object sender, EventArgs data);
		public event StartedHandler Started;
		
		public delegate void CardsHaveBeenDealtHandler (object sender, EventArgs data);
		public event CardsHaveBeenDealtHandler CardsHaveBeenDealt;
		
		public delegate void CardFlippedHandler (object sender, CardEventArgs data);
		public event CardFlippedHandler CardFlipped;
		
		public delegate void CardsMovedBackToPlayingPilesHandler (object sender, EventArgs data);
		public event CardsMovedBackToPlayingPilesHandler CardsMovedBackToPlayingPiles;
		
		public delegate void CardsArrivedAtWinnerHandler (object sender, EventArgs data);
		public event CardsArrivedAtWinnerHandler CardsArrivedAtWinner;
		
		public delegate void CardsReachedOwnPileHandler (object sender, EventArgs data);
		public event CardsReachedOwnPileHandler CardsReachedOwnPile;
		
		//============================================================
		// PUBLIC UNITY TRIGGERED METHODS
		//============================================================
		
		private void Awake ()
		{
			// Set in Awake so that other scripts' Start methods can already reach this view.
			Instance = this;
			// Runs for the lifetime of the component. Nothing stops the coroutine, and the
			// while(true) loop never exits.
			StartCoroutine(CleanUpUnusedAssets());
		}
		
		IEnumerator CleanUpUnusedAssets()
		{
			while(true)
			{
				// Frees assets that nothing references any more, once every five seconds.
				Resources.UnloadUnusedAssets();
				yield return new WaitForSeconds(5);
			}
		}
		
		private void Start ()
		{
			// Recreated on each Start. The Add calls below depend on the lists being empty so that
			// entries land at indices 0–3.
			playingPilePositions 	= new List<Vector3>();
			discardPilePositions 	= new List<Vector3>();
			playingPileRotations 	= new List<Quaternion>();
			
			// Filled with four placeholders so the corner blocks below can write rotations by
			// explicit index (3, 2, 1, 0) instead of appending.
			for(int i = 0; i < 4; i++)
			{
				playingPileRotations.Add(Quaternion.identity);
			}
			
			// The camera's distance from the z = 0 plane plus a margin of 50, so a ray from the
			// camera can reach the table plane.
			rayLength = Mathf.Abs(CoreScript.Core.gameController.playCamera.transform.position.z) + 50;// heavily depends on perspective cameras' orientation
		
			// ----------- player 4 - top right corner (3 steps)
			playingPileRect = new Rect(CoreScript.Core.gameController.playCamera.pixelWidth / PLAYINGPILE_POSITION_DIVIDER, CoreScript.Core.gameController.playCamera.pixelHeight / PLAYINGPILE_POSITION_DIVIDER, CoreScript.Core.gameController.playCamera.pixelWidth / PLAYINGPILE_POSITION_DIVIDER * 10, CoreScript.Core.gameController.playCamera.pixelHeight / PLAYINGPILE_POSITION_DIVIDER * 10);
			discardPileRect = new Rect(CoreScript.Core.gameController.playCamera.pixelWidth / DISCARD_POSITION_DIVIDER * 3, CoreScript.Core.gameController.playCamera.pixelHeight / DISCARD_POSITION_DIVIDER * 3, CoreScript.Core.gameController.playCamera.pixelWidth / DISCARD_POSITION_DIVIDER * 4, CoreScript.Core.gameController.playCamera.pixelHeight / DISCARD_POSITION_DIVIDER * 4);
			
			RaycastHit hit;
			// Unity screen y grows upward, so (x, y + height) is the upper-left corner of the
			// rectangle in screen space. Positions are appended in block order, so this first
			// block supplies index 0 of each position list.
			Ray ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(playingPileRect.x, playingPileRect.y + playingPileRect.height, 0));
			// Every ray must hit the plane collider. A miss skips the Add, leaves a list short,
			// and the later fixed indices 0–3 then fail.
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    // Y is flattened to 0 so every pile lies on one table height. Later steps set a
			    // depth for each kind of element.
			    playingPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(discardPileRect.x, discardPileRect.y + discardPileRect.height, 0));
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    discardPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			
			// Uses the most recent hit, normally the discard ray's. Atan2(z, x) is the angle of
			// that point around the world origin on the XZ plane. For example, a hit at (1, 0, 1)
			// gives 45 degrees, which becomes the yaw of this pile.
			float Degrees = Mathf.Atan2(hit.point.z, hit.point.x) * Mathf.Rad2Deg;
			playingPileRotations[3] = Quaternion.Euler(new Vector3(0, Degrees, 0));
			
			
			// ----------- player 3 - top left corner (2 steps)
			ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(playingPileRect.x + playingPileRect.width, playingPileRect.y + playingPileRect.height, 0));
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    playingPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(discardPileRect.x + discardPileRect.width, discardPileRect.y + discardPileRect.height, 0));
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    discardPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			
			Degrees = Mathf.Atan2(hit.point.z, hit.point.x) * Mathf.Rad2Deg;
			playingPileRotations[2] = Quaternion.Euler(new Vector3(0, Degrees, 0));
			
			
			// ----------- player 2 - bottom right corner (1 step)
			ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(playingPileRect.x + playingPileRect.width, playingPileRect.y, 0));
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    playingPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(discardPileRect.x + discardPileRect.width, discardPileRect.y, 0));
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    discardPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			
			Degrees = Mathf.Atan2(hit.point.z, hit.point.x) * Mathf.Rad2Deg;
			playingPileRotations[1] = Quaternion.Euler(new Vector3(0, Degrees, 0));
			
			
			// ----------- player 1 - bottom left corner (0 steps)
			ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(playingPileRect.x, playingPileRect.y, 0));
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    playingPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			ray = CoreScript.Core.gameController.playCamera.ScreenPointToRay(new Vector3(discardPileRect.x, discardPileRect.y, 0));
			if(planeColliderObject.collider.Raycast(ray, out hit, rayLength))
			{
			    discardPilePositions.Add(new Vector3(hit.point.x, 0, hit.point.z));
			}
			
			Degrees = Mathf.Atan2(hit.point.z, hit.point.x) * Mathf.Rad2Deg;
			playingPileRotations[0] = Quaternion.Euler(new Vector3(0, Degrees, 0));
			
			/********************* ADD EMPTY CARD STACK IMAGE AFTER FINDING THE CORNERS */
			emptyCardStacks.Add(GameObject.Find("EmptyCardStack_P1"));
			// The position is copied from the pile, and then its Y is replaced by the background
			// depth.
			emptyCardStacks[0].transform.position 	= playingPilePositions[0];
			emptyCardStacks[0].transform.position 	= new Vector3(emptyCardStacks[0].transform.position.x, BG_ELEMENTS_DEPTH, emptyCardStacks[0].transform.position.z);
			emptyCardStacks[0].transform.rotation 	= playingPileRotations[0];
			
			emptyCardStacks.Add(GameObject.Find("EmptyCardStack_P2"));
			emptyCardStacks[1].transform.position 	= playingPilePositions[1];
			emptyCardStacks[1].transform.position 	= new Vector3(emptyCardStacks[1].transform.position.x, BG_ELEMENTS_DEPTH, emptyCardStacks[1].transform.position.z);
			emptyCardStacks[1].transform.rotation 	= playingPileRotations[1];
			
			emptyCardStacks.Add(GameObject.Find("EmptyCardStack_P3"));
			emptyCardStacks[2].transform.position 	= playingPilePositions[2];
			emptyCardStacks[2].transform.position 	= new Vector3(emptyCardStacks[2].transform.position.x, BG_ELEMENTS_DEPTH, emptyCardStacks[2].transform.position.z);
			emptyCardStacks[2].transform.rotation 	= playingPileRotations[2];
			
			emptyCardStacks.Add(GameObject.Find("EmptyCardStack_P4"));
			emptyCardStacks[3].transform.position 	= playingPilePositions[3];
			emptyCardStacks[3].transform.position 	= new Vector3(emptyCardStacks[3].transform.position.x, BG_ELEMENTS_DEPTH, emptyCardStacks[3].transform.position.z);
			emptyCardStacks[3].transform.rotation 	= playingPileRotations[3];
			
			
			/********************* ADD CARD COUNTER - HALF WAY OF EACH EMPTY CARD STACK */
			cardCounterPositions = new List<Vector3>();
			// Assumes discardPilePositions has as many entries as playingPilePositions. Both get
			// one entry per corner when every ray hits.
			for (int i = 0; i < playingPilePositions.Count; i++)
			{
				// Lerp at 0.75 puts the counter three quarters of the way from the playing pile to
				// the discard pile. For example, a playing pile at (4,0,4) and a discard pile at
				// (2,0,2) give (2.5,0,2.5).
				cardCounterPositions.Add(Vector3.Lerp(playingPilePositions[i], discardPilePositions[i], 0.75f));
				cardCounterPositions[cardCounterPositions.Count - 1] = new Vector3(cardCounterPositions[cardCounterPositions.Count - 1].x, BG_ELEMENTS_DEPTH, cardCounterPositions[cardCounterPositions.Count - 1].z);
			}
			
			cardCounterBalloons.Add(GameObject.Find("cardCounterBalloon_P1"));
			cardCounterBalloons[0].transform.position 	= cardCounterPositions[0];
			
			cardCounterBalloons.Add(GameObject.Find("cardCounterBalloon_P2"));
			cardCounterBalloons[1].transform.position 	= cardCounterPositions[1];
			
			cardCounterBalloons.Add(GameObject.Find("cardCounterBalloon_P3"));
			cardCounterBalloons[2].transform.position 	= cardCounterPositions[2];
			
			cardCounterBalloons.Add(GameObject.Find("cardCounterBalloon_P4"));
			cardCounterBalloons[3].transform.position 	= cardCounterPositions[3];
			
			// The width of the empty stack graphic in world units; renderer bounds already include
			// the child and parent scales. Balloons closer than this to their stack are treated as
			// overlapping.
			float diameter = emptyCardStacks[0].transform.Find("Graphic").renderer.bounds.size.x;
			
			// Wraps the scene label object and its UILabel so that callers can move the object and
			// set the text separately.
			cardCounterTextNGUI.Add(new NGUILabelAs3DObject(GameObject.Find("cardCounterTextNGUI_P1"), GameObject.Find("cardCounterTextNGUI_P1").GetComponent<UILabel>()));
			cardCounterTextNGUI[cardCounterTextNGUI.Count - 1].label.text = 81.ToString();
			
			cardCounterTextNGUI.Add(new NGUILabelAs3DObject(GameObject.Find("cardCounterTextNGUI_P2"), GameObject.Find("cardCounterTextNGUI_P2").GetComponent<UILabel>()));
			cardCounterTextNGUI[cardCounterTextNGUI.Count - 1].label.text = 82.ToString();
			
			cardCounterTextNGUI.Add(new NGUILabelAs3DObject(GameObject.Find("cardCounterTextNGUI_P3"), GameObject.Find("cardCounterTextNGUI_P3").GetComponent<UILabel>()));
			cardCounterTextNGUI[cardCounterTextNGUI.Count - 1].label.text = 83.ToString();
			
			cardCounterTextNGUI.Add(new NGUILabelAs3DObject(GameObject.Find("cardCounterTextNGUI_P4"), GameObject.Find("cardCounterTextNGUI_P4").GetComponent<UILabel>()));
			cardCounterTextNGUI[cardCounterTextNGUI.Count - 1].label.text = 84.ToString();
		
			// For each player, places the label at the counter spot, turns it to the pile's yaw,
			// and then nudges the label (and sometimes the balloon) toward the world origin.
			for(int i = 0; i < 4; i++)
			{
				cardCounterTextNGUI[i].gameObject.transform.position = new Vector3(cardCounterPositions[i].x, CARD_COUNTER_TXT_DEPTH, cardCounterPositions[i].z);
				cardCounterTextNGUI[i].gameObject.transform.rotation = Quaternion.Euler(
						cardCounterTextNGUI[i].gameObject.transform.rotation.eulerAngles.x,
							// the (-90) is needed since NGUI 3D Objects are per default pointet towards the camera, and then rotated upwards (-90) (while being a 2D object 3D dimensions)
							playingPileRotations[i].eulerAngles.y - 90,
								cardCounterTextNGUI[i].gameObject.transform.rotation.eulerAngles.z);
				
				// Compares the gap between the balloon and the empty-stack centres with the width
				// of the stack graphic measured above.
				float distance = Vector3.Distance(cardCounterBalloons[i].transform.position, emptyCardStacks[i].transform.position);
				// On overlap, the balloon moves 0.2 and the label 0.275 toward the origin.
				// MoveTowards never moves past its target. It also changes Y, so both are reset to
				// their depths afterwards.
				if(distance < diameter)
				{
					Vector3 balloonPosition 								= Vector3.MoveTowards(cardCounterBalloons[i].transform.position, Vector3.zero, 0.2f);
					cardCounterBalloons[i].transform.position 				= new Vector3(balloonPosition.x, BG_ELEMENTS_DEPTH, balloonPosition.z);
				
					Vector3 textPosition 									= Vector3.MoveTowards(cardCounterTextNGUI[i].gameObject.transform.position, Vector3.zero, 0.275f);
					cardCounterTextNGUI[i].gameObject.transform.position	= new Vector3(textPosition.x, CARD_COUNTER_TXT_DEPTH, textPosition.z);
				}
				else
				{
					// With no overlap, only the label moves, by the smaller correction distance.
					Vector3 textPosition 									= Vector3.MoveTowards(cardCounterTextNGUI[i].gameObject.transform.position, Vector3.zero, CARD_COUNTER_ROT_CORRECTION);
					cardCounterTextNGUI[i].gameObject.transform.position	= new Vector3(textPosition.x, CARD_COUNTER_TXT_DEPTH, textPosition.z);
				}
			}
			
			/********************* HIDE PLAYER AREA DATA */
			for(int i = 0; i < cardCounterBalloons.Count; i++)
			{
				// Every area starts hidden; Reset later shows only the active players' areas.
				HidePlayerAreaData(i);
			}
			
			/********************* ACTIVE PLAYER INDICATORS */
			apiHandler = activePlayerIndicatorsWrapper.GetComponent<ActivePlayerIndicatorHandler>();
			// Hands the shared pile layout and the text depth to the indicator handler.
			// ShowActivePlayerIndicator and the pause calls depend on this having run.
			apiHandler.Init(playingPilePositions, playingPileRotations, CARD_COUNTER_TXT_DEPTH);
			
			/********************* SETUP STACK SHADOWS */
			cardStackPPShadows = new List<GameObject>();
			for(int i = 0; i < 4; i++)
			{
				// One shadow per playing pile, parented under the wrapper and named by player
				// number (1–4).
				cardStackPPShadows.Add((GameObject)Instantiate(cardStackShadowPrefab));
				cardStackPPShadows[i].transform.parent 	= cardStackShadowsWrapper.transform;
				cardStackPPShadows[i].name				= "Card Stack shadow PP P" + (i+1);

				// Fixed depth of -0.045, just beyond the background elements.
				cardStackPPShadows[i].transform.position 	= new Vector3(playingPilePositions[i].x, -0.045f, playingPilePositions[i].z);
				cardStackPPShadows[i].transform.rotation 	= playingPileRotations[i];
				// Starts fully transparent (StackShadowStrength.None). Dealing and SyncCards raise
				// the alpha as cards land.
				cardStackPPShadows[i].transform.Find(STACK_SHADOW_OBJECT).renderer.material.color 	= StackShadowColors[0];
			}

			// notify the game controller cards are ready to be dealt
			OnStarted (this, new EventArgs());
		}
		
		private void OnGUI ()
		{
			// Debug only. Lists the short info of every card whose script is enabled, over an
			// optional backdrop, in a band from mid-screen one eighth of the screen tall (for
			// example y = 400, height 96 on an 800-pixel screen).
			if(Flags.IsDebug)
			{
					string enabledCardsInfo = string.Empty;
					for(int i = 0; i < cardViews.Count; i++)
					{
						if(cardViews[i].IsScriptEnabled)
						{
							enabledCardsInfo += cardViews[i].CardVO.ToFullInfoShortString(true) + " -- ";
						}
					}
					
					if(BGTextures.Instance && BGTextures.Instance.debugFillTex)
					{
						GUI.DrawTexture(new Rect(10, Screen.height / 2, Screen.width - 20, Screen.height / 8 - 4), BGTextures.Instance.debugFillTex);
					}
						
					GUI.contentColor = Color.white;
					GUI.Label(new Rect(10, Screen.height / 2, Screen.width - 20, Screen.height / 8 - 4), enabledCardsInfo);
			}
		}
		
		//============================================================
		// PUBLIC METHODS
		//============================================================
		
		public void ActivateAllTopCards(int[] pTopIndices)
		{
			// pTopIndices holds, for each player 0–3, the deckIndex of that player's top card and
			// needs at least four entries. Cards on a playing pile whose deckIndex matches their
			// player's entry are enabled. Discard cases and unlisted deck IDs fall through
			// unchanged.
			for(int i = 0; i < cardViews.Count; i++)
			{
				switch(cardViews[i].CardVO.deckID)
				{
					// --------------------------- CARD PILES
				case Deck.DeckID.P3_DiscardPile:
					break;
					
				case Deck.DeckID.P3_DiscardRef:
					break;
					
				case Deck.DeckID.P1_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[0])
					{
						cardViews[i].EnableScript();
					}
					break;
					
				case Deck.DeckID.P2_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[1])
					{
						cardViews[i].EnableScript();
					}
					break;
					
				case Deck.DeckID.P3_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[2])
					{
						cardViews[i].EnableScript();
					}
					break;
					
				case Deck.DeckID.P4_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[3])
					{
						cardViews[i].EnableScript();
					}
					break;
				}
			}
		}
		
		public void ActivateTopCard(int pPlayerID, int pTopIndex)
		{
			// Stops at the first matching card. The continue statements go to the next card. An
			// unknown player ID matches no case, so the loop ends without enabling anything.
			for(int i = 0; i < cardViews.Count; i++)
			{
				switch(pPlayerID)
				{
				case 0:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P1_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndex)
					{
						cardViews[i].EnableScript();
						return;
					}
					continue;
				case 1:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P2_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndex)
					{
						cardViews[i].EnableScript();
						return;
					}
					continue;
				case 2:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P3_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndex)
					{
						cardViews[i].EnableScript();
						return;
					}
					continue;
				case 3:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P4_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndex)
					{
						cardViews[i].EnableScript();
						return;
					}
					continue;
				}
			}
		}
		
		public void BuildCards (Deck pGameCards)
		{
			// Replaces the list without unsubscribing the previous views. Reset therefore calls
			// CleanUpCardViews before this.
			cardViews = new List<CardView>();
			
			// view cards that are on the stage
			for (int i = 0; i < pGameCards.AmountOfCards; i++)
			{
				GameObject cardViewObject	= new GameObject();
				// A bare GameObject carrying CardView is parented under this view. InitCard
				// receives the card data, the prefabs and the card's index in the list.
				cardViewObject.AddComponent<CardView>();
				
				cardViewObject.name 		= "CardViewObject " + i.ToString();
				cardViewObject.transform.parent = transform;
				cardViews.Add(cardViewObject.GetComponent<CardView>());
				
				cardViews[cardViews.Count - 1].InitCard(pGameCards.GetCardAt(i), cardPrefab, cardViews.Count - 1, textPrefab);
				// Only these three events are wired for the life of a card. CardReachedOwnPile and
				// CardArrivedAtWinner are subscribed for each operation by GoToOwnPiles and
				// PlayerWinsDiscardPiles.
				cardViews[cardViews.Count - 1].CardReachedPosition				+= CardReachedPositionHandler;
				cardViews[cardViews.Count - 1].CardFlipped						+= CardFlipped_Handler;
				cardViews[cardViews.Count - 1].CardMovedBackToPlayingPile		+= CardMovedBackToPlayingPile_Handler;
			}
		}
		
		public void CleanUpCardViews()
		{
			// Removes all five handlers, including the ones added per operation. Removing a
			// delegate that was never added is a no-op in C#. The list itself is left for
			// BuildCards to replace.
			for(int i = cardViews.Count - 1; i >= 0 ; i--)
			{
				cardViews[i].CardReachedPosition -= CardReachedPositionHandler;
				cardViews[i].CardFlipped -= CardFlipped_Handler;
				cardViews[i].CardMovedBackToPlayingPile -= CardMovedBackToPlayingPile_Handler;
				cardViews[i].CardReachedOwnPile -= CardReachedOwnPile_Handler;
				cardViews[i].CardArrivedAtWinner -= CardArrivedAtWinner_Handler;
				cardViews[i].RemoveFromStage();
			}
		}
		
		public void DisableAllCards()
		{
			foreach(CardView cw in cardViews)
			{
				cw.DisableScript();
			}
		}
		/// <summary>
		/// Mirrors ActivateAllTopCards: it disables the top card of each playing pile as given by
		/// pTopIndices.
		/// </summary>
		public void DisableAllTopCards(int[] pTopIndices)
		{
			for(int i = 0; i < cardViews.Count; i++)
			{
				switch(cardViews[i].CardVO.deckID)
				{
					// --------------------------- CARD PILES
				case Deck.DeckID.P3_DiscardPile:
					break;
					
				case Deck.DeckID.P3_DiscardRef:
					break;
					
				case Deck.DeckID.P1_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[0])
					{
						cardViews[i].DisableScript();
					}
					break;
					
				case Deck.DeckID.P2_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[1])
					{
						cardViews[i].DisableScript();
					}
					break;
					
				case Deck.DeckID.P3_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[2])
					{
						cardViews[i].DisableScript();
					}
					break;
					
				case Deck.DeckID.P4_PlayingPile:
					if(cardViews[i].CardVO.deckIndex == pTopIndices[3])
					{
						cardViews[i].DisableScript();
					}
					break;
				}
			}
		}
		
		public void GoToOwnPiles()
		{
			foreach(CardView cw in cardViews)
			{
				// Each call adds one subscription per card, and the handler removes one on
				// arrival. CardReachedOwnPile therefore fires once all cardViews.Count cards have
				// arrived.
				cw.CardReachedOwnPile += new CardView.CardReachedOwnPileHandler(CardReachedOwnPile_Handler);
				cw.GoToOwnPile();
			}
		}
		
		public void MoveCardsBackToPlayersPlayingPiles(List<int> pPlayersInclude)
		{
			// Cards on an included player's discard pile move back. Every other card is counted at
			// once, so the aggregate event waits only for the moving cards. With 60 cards and 10
			// moving, the loop leaves the counter at 50 (when it starts at 0), and the 10th
			// callback raises CardsMovedBackToPlayingPiles. If no card matches, no callback
			// arrives and this call raises nothing.
			for(int i = 0; i < cardViews.Count; i++)
			{
				bool include = false;
				foreach(int playerID in pPlayersInclude)
				{
					switch(playerID)
					{
					case 0:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P1_DiscardPile)
						{
							include = true;
						}
						break;
						
					case 1:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P2_DiscardPile)
						{
							include = true;
						}
						break;
						
					case 2:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P3_DiscardPile)
						{
							include = true;
						}
						break;
						
					case 3:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P4_DiscardPile)
						{
							include = true;
						}
						break;
					}
				}
				
				if(include)
				{
					cardViews[i].MoveToOwnPlayingPile();
				}
				else
				{
					cardsMovedBackToPlayingPileCounter++;
				}
			}
		}
		
		public void MoveCardToPlayersPlayingPile(int pCardIndex)
		{
			// pCardIndex is a deck position, which equals the card's list index because of
			// BuildCards.
			cardViews[pCardIndex].MoveToPlayersPlayingPile();
		}
		
		public void PlayerWinsDiscardPiles(int pPlayerID, int pTotalCardsToHandle, int pTotalDiscardedCards)
		{
			// The number of CardArrivedAtWinner callbacks to wait for before the aggregate event
			// is raised.
			winnerCardsTotal = pTotalCardsToHandle;
			
			// Selects the cards whose deck ID is the given player's playing pile, subscribes the
			// per-card arrival handler, and starts each move toward that player.
			for(int i = 0; i < cardViews.Count; i++)
			{
				switch(pPlayerID)
				{
				case 0:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P1_PlayingPile)
					{
						cardViews[i].CardArrivedAtWinner += CardArrivedAtWinner_Handler;
						cardViews[i].MoveToWinnerPlayingPile(pPlayerID);						
					}
					break;
					
				case 1:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P2_PlayingPile)
					{
						cardViews[i].CardArrivedAtWinner += CardArrivedAtWinner_Handler;
						cardViews[i].MoveToWinnerPlayingPile(pPlayerID);						
					}
					break;
					
				case 2:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P3_PlayingPile)
					{
						cardViews[i].CardArrivedAtWinner += CardArrivedAtWinner_Handler;
						cardViews[i].MoveToWinnerPlayingPile(pPlayerID);						
					}
					break;
					
				case 3:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P4_PlayingPile)
					{
						cardViews[i].CardArrivedAtWinner += CardArrivedAtWinner_Handler;
						cardViews[i].MoveToWinnerPlayingPile(pPlayerID);						
					}
					break;
				}
			}
			
			// Only when cards were actually won: shows a "+ n" pop-up at the winner's counter
			// after 0.5 s. At the same delay it punches the balloon and the label upward by 0.25
			// for 0.75 s.
			if(pTotalDiscardedCards > 0)
			{
				SpawnPopUp(cardCounterPositions[pPlayerID], 
					playingPileRotations[pPlayerID], 
					"+ " + pTotalDiscardedCards.ToString(), 
					TextPopUpScript.PROFIT_COLOR, 
					TextPopUpScript.PopUpBehaviour.UpAndAway, 
					0.5f);
				
				iTween.PunchPosition(
					cardCounterBalloons[pPlayerID], 
					iTween.Hash(
						"delay", 0.5f,
						"time" , 0.75f,
						"amount", (Vector3.up * 0.25f)													
				));
				
				iTween.PunchPosition(
					cardCounterTextNGUI[pPlayerID].gameObject, 
					iTween.Hash(
						"delay" , 0.5f,
						"time" , 0.75f,
						"amount", (Vector3.up * 0.25f)													
				));
			}
		}
		
		public void Reset(Deck pGameCards, bool[] pPlayersActive)
		{
			// Shows only the active players' areas. Inactive ones keep whatever visibility they
			// had. pPlayersActive needs at least cardCounterBalloons.Count (four) entries.
			for(int i = 0; i < cardCounterBalloons.Count; i++)
			{
				if(pPlayersActive[i])
				{
					ShowPlayerAreaData(i);
				}
			}
			
			HideAllActivePlayerIndicators();
			
			// clean up old cardArray
			cardsDealtCounter = 0;
			cardsMovedBackToPlayingPileCounter	= 0;
			cardsWonCounter						= 0;
			cardsReachedOwnPileCounter 			= 0;
			
			CleanUpCardViews();
			BuildCards(pGameCards);
		}
		
		public void ResetCards(List<int> pPlayersInclude)
		{
			// Uses the same discard-pile inclusion rule as MoveCardsBackToPlayersPlayingPiles, and
			// calls Reset only on matching cards.
			for(int i = cardViews.Count - 1; i >= 0 ; i--)
			{
				bool include = false;
				foreach(int playerID in pPlayersInclude)
				{
					switch(playerID)
					{
					case 0:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P1_DiscardPile)
						{
							include = true;
						}
						break;
						
					case 1:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P2_DiscardPile)
						{
							include = true;
						}
						break;
						
					case 2:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P3_DiscardPile)
						{
							include = true;
						}
						break;
						
					case 3:
						if(cardViews[i].CardVO.deckID == Deck.DeckID.P4_DiscardPile)
						{
							include = true;
						}
						break;
					}
				}
				
				if(!include)
				{
					continue;
				}
				
				cardViews[i].Reset();
			}
		}
		
		public void RewindAnimations(int pPlayerID, int[] pTopIndices)
		{
			// Rewinds the top card of every player except pPlayerID. For example, pPlayerID 2
			// rewinds the tops of P1, P2 and P4.
			for(int i = 0; i < cardViews.Count; i++)
			{
				switch(cardViews[i].CardVO.deckID)
				{
					// --------------------------- CARD PILES
				case Deck.DeckID.P3_DiscardPile:
					break;
					
				case Deck.DeckID.P3_DiscardRef:
					break;
					
				case Deck.DeckID.P1_PlayingPile:
					if(pPlayerID != 0 && cardViews[i].CardVO.deckIndex == pTopIndices[0])
					{
						cardViews[i].RewindAnimation();
					}
					break;
					
				case Deck.DeckID.P2_PlayingPile:
					if(pPlayerID != 1 && cardViews[i].CardVO.deckIndex == pTopIndices[1])
					{
						cardViews[i].RewindAnimation();
					}
					break;
					
				case Deck.DeckID.P3_PlayingPile:
					if(pPlayerID != 2 && cardViews[i].CardVO.deckIndex == pTopIndices[2])
					{
						cardViews[i].RewindAnimation();
					}
					break;
					
				case Deck.DeckID.P4_PlayingPile:
					if(pPlayerID != 3 && cardViews[i].CardVO.deckIndex == pTopIndices[3])
					{
						cardViews[i].RewindAnimation();
					}
					break;
				}
			}
		}
		
		public void SetTextMesh(int pPlayerIndex, string pText)
		{
			cardCounterTextNGUI[pPlayerIndex].label.text = pText;
		}
		
		public void ShowActivePlayerIndicator(int pPlayerIndex)
		{
			apiHandler.ShowActivePlayerIndicator(pPlayerIndex);
		}
		
		public void SpawnPopUp(Vector3 pPosition, Quaternion pRotation, string pText, Color pColor, TextPopUpScript.PopUpBehaviour pBehaviour, float pDelay)
		{
			
	        // Created at the origin, tilted 90 degrees about X. Init then receives the real
	        // position, rotation, text, colour, behaviour and delay.
	        GameObject popup 		= (GameObject)Instantiate(textPopUpPrefab, Vector3.zero, Quaternion.Euler(new Vector3(90.0f, 0, 0)));
	        // Looks up "PopUpContainer" by name on every call, so that object must exist in the
	        // scene.
	        popup.transform.parent 	= GameObject.Find("PopUpContainer").transform;
			popup.GetComponent<TextPopUpScript>().Init(pPosition, pRotation, pText, pColor, pBehaviour, pDelay);
		}
		
		public void SyncCards(Deck pGameCards, CardVO pTheDiscardedCard)
		{
			// One entry per playing pile. Each starts at None and counts its cards up to two
			// steps.
			StackShadowStrength[] stackShadowStrengths = new StackShadowStrength[4];
			
			for(int i = 0; i < cardViews.Count; i++)
			{
				bool discarded = false;
				
				if(pTheDiscardedCard != null)
				{
					// Marks the card as discarded when the deck's card at this index is the same
					// card (compared with ==) as pTheDiscardedCard. A null pTheDiscardedCard marks
					// no card.
					discarded = (pGameCards.GetCardAt(i) == pTheDiscardedCard);
				}
				
				cardViews[i].Sync(pGameCards.GetCardAt(i), i, discarded);
				
				int index = -1;
				
				// The deck ID is read after Sync, so the tally uses the card's synced pile.
				switch(cardViews[i].CardVO.deckID)
				{
				case Deck.DeckID.P1_PlayingPile:
					index = 0;
					break;
					
				case Deck.DeckID.P2_PlayingPile:
					index = 1;
					break;
					
				case Deck.DeckID.P3_PlayingPile:
					index = 2;
					break;
					
				case Deck.DeckID.P4_PlayingPile:
					index = 3;
					break;
					
				case Deck.DeckID.P3_DiscardPile:
					break;
					
				case Deck.DeckID.P3_DiscardRef:
					break;
				}
				
				if(index != -1)
				{
					// None becomes OneCard and OneCard becomes FullStrength. FullStrength stays as
					// it is, so any pile with two or more cards gets alpha 1.
					switch(stackShadowStrengths[index])
					{
					case StackShadowStrength.None:
						stackShadowStrengths[index] = StackShadowStrength.OneCard;
						break;
					case StackShadowStrength.OneCard:
						stackShadowStrengths[index] = StackShadowStrength.FullStrength;
						break;
					}
				}
			}
			
			for(int i = 0; i < stackShadowStrengths.Length; i++)
			{
				// Fades only the shadows whose current colour differs from the target. An empty
				// pile stays None and fades to alpha 0.
				if(cardStackPPShadows[i].transform.Find(STACK_SHADOW_OBJECT).renderer.material.color != StackShadowColors[(int)stackShadowStrengths[i]])
				{
					iTween.FadeTo(
						cardStackPPShadows[i].transform.Find(STACK_SHADOW_OBJECT).gameObject, 
						iTween.Hash(
							"time", 		1.0f,
							"amount", 		StackShadowColors[(int)stackShadowStrengths[i]].a
				));
				}
			}
		}
		
		public void WinCardsAndGoToOwnPiles(int pPlayerID, int pTotalDiscardedCards)
		{
			// Same "+ n" pop-up and punch as PlayerWinsDiscardPiles, followed by sending every
			// card to its own pile.
			if(pTotalDiscardedCards > 0)
			{
				SpawnPopUp(cardCounterPositions[pPlayerID], 
					playingPileRotations[pPlayerID], 
					"+ " + pTotalDiscardedCards.ToString(), 
					TextPopUpScript.PROFIT_COLOR, 
					TextPopUpScript.PopUpBehaviour.UpAndAway, 
					0.5f);
				
				iTween.PunchPosition(
					cardCounterBalloons[pPlayerID], 
					iTween.Hash(
						"delay", 0.5f,
						"time" , 0.75f,
						"amount", (Vector3.up * 0.25f)													
				));
				
				iTween.PunchPosition(
					cardCounterTextNGUI[pPlayerID].gameObject, 
					iTween.Hash(
						"delay" , 0.5f,
						"time" , 0.75f,
						"amount", (Vector3.up * 0.25f)													
				));
			}
			
			GoToOwnPiles();
		}
		
		public void SetEmptyCardStackGameOver(int pPlayerID)
		{
			// Hides the counter and swaps the stack graphic to the game-over material.
			// ShowPlayerAreaData swaps it back.
			cardCounterBalloons[pPlayerID].renderer.enabled = false;
			cardCounterTextNGUI[pPlayerID].label.enabled = false;
			emptyCardStacks[pPlayerID].transform.Find("Graphic").renderer.material = CardMaterials.Instance.EmptyCardStack_GameOver;
		}
		
		// sim
		public void VirtuallyTouchTopCard(int pPlayerID, int[] pTopIndices, Camera pPlayCamera)
		{
			// touchPoint1 lies 5% of the way from the pile's screen position to the screen centre,
			// and touchPoint2 a further 25% toward the centre. With the pile at (100,100) and the
			// centre at (600,400), this gives (125,115), then (243.75,186.25).
			Vector2 centerPoint = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Vector2 touchPoint1 = Vector2.Lerp( pPlayCamera.WorldToScreenPoint(playingPilePositions[pPlayerID]), centerPoint, 0.05f);
			Vector2 touchPoint2 = Vector2.Lerp(touchPoint1, centerPoint, 0.25f);
			
			for(int i = 0; i < cardViews.Count; i++)
			{
				switch(pPlayerID)
				{
				case 0:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P1_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndices[0])
					{
						// Each player uses its own negative touch ID, the same for both points.
						// The card receives a two-point touch that moves toward the centre.
						cardViews[i].VirtuallyTouch(pPlayerID, new TouchScript.TouchPoint(-5, touchPoint1), new TouchScript.TouchPoint(-5, touchPoint2));
					}
					break;
					
				case 1:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P2_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndices[1])
					{
						cardViews[i].VirtuallyTouch(pPlayerID, new TouchScript.TouchPoint(-6, touchPoint1), new TouchScript.TouchPoint(-6, touchPoint2));
					}
					break;
					
				case 2:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P3_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndices[2])
					{
						cardViews[i].VirtuallyTouch(pPlayerID, new TouchScript.TouchPoint(-7, touchPoint1), new TouchScript.TouchPoint(-7, touchPoint2));
					}
					break;
					
				case 3:
					if(cardViews[i].CardVO.deckID == Deck.DeckID.P4_PlayingPile && cardViews[i].CardVO.deckIndex == pTopIndices[3])
					{
						cardViews[i].VirtuallyTouch(pPlayerID, new TouchScript.TouchPoint(-8, touchPoint1), new TouchScript.TouchPoint(-8, touchPoint2));
					}
					break;
				}
			}
		}
		
		public void HidePlayerAreaData(int pPlayerIndex)
		{
			// Hides the balloon, the label and the empty-stack graphic. Start calls this for every
			// player.
			cardCounterBalloons[pPlayerIndex].renderer.enabled = false;
			cardCounterTextNGUI[pPlayerIndex].label.enabled = false;
			
			emptyCardStacks[pPlayerIndex].transform.Find("Graphic").renderer.enabled = false;
		}
		
		public void ShowPlayerAreaData(int pPlayerIndex)
		{
			cardCounterBalloons[pPlayerIndex].renderer.enabled = true;
			cardCounterTextNGUI[pPlayerIndex].label.enabled = true;
			
			emptyCardStacks[pPlayerIndex].transform.Find("Graphic").renderer.enabled = true;

			// if gameover is set, change materials back to default
			if (emptyCardStacks[pPlayerIndex].transform.Find("Graphic").renderer.material.mainTexture == CardMaterials.Instance.EmptyCardStack_GameOver.mainTexture)
			{
				// Compared by mainTexture rather than by material, because reading
				// renderer.material returns the renderer's own instance, which would not equal the
				// shared game-over material.
				emptyCardStacks[pPlayerIndex].transform.Find("Graphic").renderer.material = CardMaterials.Instance.EmptyCardStack_Default;
			}
		}
		
		public void HideAllActivePlayerIndicators ()
		{
			apiHandler.HideAllActivePlayerIndicators();
		}
		
		public void ShowActivePlayerIndicators(bool[] pActivePlayers)
		{
			apiHandler.ShowActivePlayerIndicators(pActivePlayers);
		}
		
		public void Pause()
		{
			// Pauses every card view and the active-player indicators together; Unpause reverses
			// both.
			foreach(CardView cw in cardViews)
			{
				cw.Pause();
			}
			
			apiHandler.PauseActivePlayerIndicators();
		}
		
		public void Unpause()
		{
			foreach(CardView cw in cardViews)
			{
				cw.Unpause();
			}
			
			apiHandler.UnPauseActivePlayerIndicators();
		}

		/// <summary>
		/// Only records the last HideCards or ShowCards call. Cards built afterwards by BuildCards
		/// are not hidden by this flag.
		/// </summary>
		public bool AreCardsHidden { get { return areCardsHidden; } }
		bool areCardsHidden;
		public void HideCards()
		{
			areCardsHidden = true;
			foreach(CardView cw in cardViews)
			{
				cw.Hide();
			}
		}
		
		public void ShowCards()
		{
			areCardsHidden = false;
			foreach(CardView cw in cardViews)
			{
				cw.Show();
			}
		}
		
		/// <summary>
		/// Only playing-pile IDs map to a shadow. Any other deck ID is ignored.
		/// </summary>
		public void SetStackShadowStrength(Deck.DeckID pDeckID, StackShadowStrength pStrength)
		{
			int index = -1;
			
			switch(pDeckID)
			{
			case Deck.DeckID.P1_PlayingPile:
				index = 0;
				break;
				
			case Deck.DeckID.P2_PlayingPile:
				index = 1;
				break;
				
			case Deck.DeckID.P3_PlayingPile:
				index = 2;
				break;
				
			case Deck.DeckID.P4_PlayingPile:
				index = 3;
				break;
			}
			
			if(index != -1)
			{
					// Stops any running tween on the shadow first, so that two fades cannot fight
					// over its alpha.
					iTween.Stop(cardStackPPShadows[index].transform.Find(STACK_SHADOW_OBJECT).gameObject);
					iTween.FadeTo(
						cardStackPPShadows[index].transform.Find(STACK_SHADOW_OBJECT).gameObject,
						iTween.Hash(
							"time"  , 1.0f,
							"amount", StackShadowColors[(int)pStrength].a
					));
			}
		}
		
		public void HideAllStackShadows()
		{
			// Sets alpha 0 immediately, without a fade.
			foreach(GameObject stackShadow in cardStackPPShadows)
			{
				stackShadow.transform.Find(STACK_SHADOW_OBJECT).renderer.material.color = StackShadowColors[0];
			}
		}
		
		//============================================================
		// PROTECTED METHODS
		//============================================================

		//============================================================
		// PRIVATE METHODS
		//============================================================
		
		private void ShouldDrawStackShadow(CardVO pCardVO)
		{
			// Called as each dealt card lands. A card at deckIndex 0 makes its pile's shadow
			// faint, and a card at deckIndex 1 makes it full. Cards at other indices leave the
			// shadow unchanged.
			switch(pCardVO.deckIndex)
			{
			case 0:
				// the top card
				SetStackShadowStrength(pCardVO.deckID, StackShadowStrength.OneCard);
				break;
			case 1:
				// the 2nd card
				SetStackShadowStrength(pCardVO.deckID, StackShadowStrength.FullStrength);
				break;
			}
		}
		
		private void CardArrivedAtWinner_Handler (object sender, EventArgs data)
		{
			((CardView)sender).CardArrivedAtWinner -= CardArrivedAtWinner_Handler;
			
			// Counts one arrival per card (the handler removed itself just above). When the count
			// reaches winnerCardsTotal, it raises the aggregate event and resets the count.
			cardsWonCounter++;
			if(cardsWonCounter >= winnerCardsTotal)
			{
				OnCardsArrivedAtWinner(this, new EventArgs());
				cardsWonCounter = 0;
			}
		}
		
		private void OnCardsArrivedAtWinner (object sender, EventArgs data)
		{
			// The null check skips the call when there are no subscribers. The sender passed in is
			// ignored and this view is always reported.
			if(CardsArrivedAtWinner != null)
			{
				CardsArrivedAtWinner(this, data);
			}
		}
		
		private void CardFlipped_Handler (object sender, CardEventArgs data)
		{
			// Re-raises a card's flip as this view's CardFlipped, with this view as the sender and
			// the card's own event data.
			OnCardFlippedHandler(this, data);
		}
		
		public void OnCardFlippedHandler (object sender, CardEventArgs data)
		{
			if(CardFlipped != null)
			{
				CardFlipped(this, data);
			}
		}
		
		public void CardMovedBackToPlayingPile_Handler (object sender, EventArgs data)
		{
			// Fires on the callback that finds the counter already at Count - 1. The pre-counted
			// non-moving cards are included, so the total equals cardViews.Count.
			if(cardsMovedBackToPlayingPileCounter >= cardViews.Count - 1)
			{
				OnCardsMovedBackToPlayingPiles(this, new EventArgs());
				cardsMovedBackToPlayingPileCounter = 0;
			}
			else
			{
				cardsMovedBackToPlayingPileCounter++;
			}
		}
		
		public void OnCardsMovedBackToPlayingPiles (object sender, EventArgs data)
		{
			if(CardsMovedBackToPlayingPiles != null)
			{
				CardsMovedBackToPlayingPiles(this, data);
			}
		}
		
		private void CardReachedOwnPile_Handler (object sender, EventArgs data)
		{
			((CardView)sender).CardReachedOwnPile -= CardReachedOwnPile_Handler;
			
			// Increments before comparing. The event fires on the Count-th arrival and the counter
			// is reset for the next round.
			cardsReachedOwnPileCounter++;
			if(cardsReachedOwnPileCounter >= cardViews.Count)
			{
				OnCardsReachedOwnPile(this, data);
				cardsReachedOwnPileCounter = 0;
			}
		}
		
		private void OnCardsReachedOwnPile (object sender, EventArgs data)
		{
			if(CardsReachedOwnPile != null)
			{
				CardsReachedOwnPile(this, data);
			}
		}

		// ----------------------------------------------------------
		// listener, waits for cards to reach card piles
		private void CardReachedPositionHandler (object sender, EventArgs data)
		{
			// Updates the shadow for this card's pile first. With 56 cards, arrivals 1–55 raise
			// the counter to 55, and the 56th raises CardsHaveBeenDealt and resets it.
			ShouldDrawStackShadow(((CardView)sender).CardVO);
			
			if(cardsDealtCounter >= cardViews.Count - 1)
			{
				OnCardsHaveBeenDealtHandler(this, new EventArgs());
				cardsDealtCounter = 0;
			}
			else
			{
				cardsDealtCounter++;
			}
		}
		
		// notify listeners that cards are done
		public void OnCardsHaveBeenDealtHandler (object sender, EventArgs data)
		{
			// Raised once per deal, after every card view has reached its position.
			if(CardsHaveBeenDealt != null)
			{
				CardsHaveBeenDealt(this, data);
			}
		}

		// notify listeners that the view has started
		public void OnStarted (object sender, EventArgs data)
		{
			// Raised at the end of Start, once all pile positions and decorations exist.
			if(Started != null)
			{
				Started(this, data);
			}
		}
	}
}
