/*
 * Builds and drives the on-screen form of one card. It creates the card's 3D object and an
 * optional debug label, and keeps the card's height, materials and flick component in step with a
 * CardVO. It also animates the card between piles with iTween. Animation ends come back as iTween
 * oncomplete callbacks, which are called by method name on this object, and results go out to
 * listeners through five events. Most operations reach the CardFlickScript_Colliders_Relative2 on
 * the child named "CardFlick_rigged_relative2(Clone)", so InitCard must run before any other
 * public method. Every resting height is a stack index times DEPTH_DISTANCE.
 */
using HalliGalli.CoreScript;
using TouchScript;
using UnityEngine;
using System;
using DeckID = HalliGalli.GameScript.Deck.DeckID;

namespace HalliGalli.GameScript
{
	public class CardView : MonoBehaviour
	{
		public delegate void CardArrivedAtWinnerHandler(object sender, EventArgs data);
		public delegate void CardFlippedHandler(object sender, CardEventArgs data);
		public delegate void CardMovedBackToPlayingPileHandler(object sender, EventArgs data);
		public delegate void CardReachedOwnPileHandler(object sender, EventArgs data);
		public delegate void CardReachedPositionHandler(object sender, EventArgs data);

		public GameObject CardPrefabInstance
		{
			get
			{
				return cardPrefabInstance;
			}
		}

		public CardVO CardVO
		{
			get
			{
				return cardVO;
			}
		}

		/// <summary>
		/// Stack position used only as the target height in OnMovingUpComplete. Sync sets it from
		/// pDepth and MoveToPlayersPlayingPile sets it from cardVO.deckIndex.
		/// </summary>
		public int Depth
		{
			get
			{
				return depth;
			}
		}

		/// <summary>
		/// Mirrors the last EnableScript or DisableScript call, which also set CanControlCard on
		/// the flick script. InitCard, CardFlipped_Handler, GoToOwnPile and the arrival callbacks
		/// all leave it false.
		/// </summary>
		public bool IsScriptEnabled
		{
			get
			{
				return isScriptEnabled;
			}
		}

		private CardVO cardVO;
		private Material backMaterial;
		private Material frontMaterial;
		private GameObject cardPrefabInstance;
		/// <summary>
		/// Holds the renderer's material array only while AssignMaterials runs; between calls it is
		/// null unless that method failed partway.
		/// </summary>
		private Material[] theMaterials;
		private GameObject cardObject;
		private float heightWorldSpace;
		private GameObject textPrefabInstance;
		private DeckID previousDeckID;
		private int depth = 1;
		private bool isScriptEnabled = true;

		public event CardReachedPositionHandler CardReachedPosition;

		public event CardFlippedHandler CardFlipped;

		public event CardMovedBackToPlayingPileHandler CardMovedBackToPlayingPile;

		public event CardArrivedAtWinnerHandler CardArrivedAtWinner;

		public event CardReachedOwnPileHandler CardReachedOwnPile;

		/// <summary>
		/// Slots in the "Cube" renderer's material array. AssignMaterials writes all three, so that
		/// array needs at least three entries.
		/// </summary>
		public const int MAT_INDEX_BORDER = 0;
		public const int MAT_INDEX_FACE = 1;
		public const int MAT_INDEX_BACK = 2;

		public const float CARD_SCALE = 0.3f;
		/// <summary>
		/// Vertical gap per stack position: a card at deckIndex 3 rests at y = 3 * DEPTH_DISTANCE,
		/// one at deckIndex 0 at y = 0.
		/// </summary>
		public const float DEPTH_DISTANCE = 0.012259351f;


		public CardView()
		{}

		/// <summary>
		/// Releases the card's object, the debug label and the material array. The object checks
		/// use Unity's bool conversion, which is also false for objects already destroyed. Calls
		/// with one argument resolve to UnityEngine.Object.Destroy, not to this method.
		/// </summary>
		private void Destroy()
		{
			if (cardPrefabInstance) {
				Destroy (cardPrefabInstance);
			}

			if (Flags.IsDebug && textPrefabInstance) {
				Destroy (textPrefabInstance);
			}

			if (theMaterials != null && theMaterials.Length > 0) {
				Array.Clear (theMaterials, 0, theMaterials.Length);
				theMaterials = null;
			}
		}
		
		/// <summary>
		/// Undoes the CardFlipped subscription made in InitCard. The lookup is guarded because the
		/// child may be gone by the time Unity calls this.
		/// </summary>
		private void OnDestroy()
		{
			if (transform.FindChild ("CardFlick_rigged_relative2(Clone)")) {
				transform.FindChild ("CardFlick_rigged_relative2(Clone)")
						.GetComponent<CardFlickScript_Colliders_Relative2> ().CardFlipped -= CardFlipped_Handler;
			}
		}

		/// <summary>
		/// Blocks player control of the card; Pause only turns off touch input, and it does so
		/// through a separate call.
		/// </summary>
		public void DisableScript()
		{
			isScriptEnabled = false;
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().CanControlCard = false;
		}

		public void EnableScript()
		{
			isScriptEnabled = true;
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().CanControlCard = true;
		}

		/// <summary>
		/// Order matters here. cardObject and, in debug builds, textPrefabInstance must exist
		/// before Sync, because Sync writes the label text and calls AssignMaterials, which uses
		/// cardObject.
		/// </summary>
		public void InitCard(CardVO pCardVO, GameObject pCardPrefab, int pDepth, GameObject pTextPrefab)
		{
			// Instantiate adds "(Clone)" to the new object's name; later lookups rely on that name
			// for the flick child.
			cardPrefabInstance = (GameObject)Instantiate (pCardPrefab, Vector3.zero, Quaternion.identity);
			cardPrefabInstance.transform.parent = gameObject.transform;
			cardPrefabInstance.transform.localScale = new Vector3 (CARD_SCALE, CARD_SCALE, CARD_SCALE);
			cardObject = cardPrefabInstance.transform.FindChild ("Cube").gameObject;
			
			if (Flags.IsDebug) {
				textPrefabInstance = (GameObject)Instantiate (pTextPrefab, cardPrefabInstance.transform.position, Quaternion.Euler (new Vector3 (90f, 0f, 0f)));
				textPrefabInstance.transform.parent = gameObject.transform;
				textPrefabInstance.GetComponent<TextMesh> ().color = new Color (UnityEngine.Random.Range (0f, 1f), 
				                                                                UnityEngine.Random.Range (0f, 1f), 
				                                                                UnityEngine.Random.Range (0f, 1f));
			}
			
			// The height set here is only provisional. For every deck except the four discard
			// piles, Sync below replaces y with cardVO.deckIndex * DEPTH_DISTANCE.
			gameObject.transform.position = new Vector3 (gameObject.transform.position.x + 0.90000004f, pDepth * DEPTH_DISTANCE, gameObject.transform.position.z);
			
			Sync (pCardVO, pDepth, false);
			DisableScript ();

			// Removing the handler before adding it keeps a single subscription, so
			// CardFlipped_Handler runs once per flip even if InitCard is called again.
			transform.FindChild ("CardFlick_rigged_relative2(Clone)")
			         .GetComponent<CardFlickScript_Colliders_Relative2> ().CardFlipped -= CardFlipped_Handler;
			transform.FindChild ("CardFlick_rigged_relative2(Clone)")
				     .GetComponent<CardFlickScript_Colliders_Relative2> ().CardFlipped += CardFlipped_Handler;
			// Cards start hidden. Only OnPositionAnimationComplete calls Show, at the end of the
			// MoveToPlayersPlayingPile sequence.
			Hide ();
		}

		/// <summary>
		/// Starts a two-step deal animation. A fast lift (0.03 s) ends in OnMovingUpComplete, which
		/// slides and turns the card onto its pile. The card lands at depth, which is set here from
		/// deckIndex.
		/// </summary>
		public void MoveToPlayersPlayingPile()
		{
			depth = cardVO.deckIndex;
			
			if (Flags.IsDebug) {
				textPrefabInstance.GetComponent<TextMesh> ().text = cardVO.ToString (true,false);
			}
			
			// Copied again in case cardVO changed ownership since the last Sync.
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().HumanOwned = cardVO.humanOwned;
			
			iTween.MoveTo(gameObject, iTween.Hash("y", 0.6742643f, "time", 0.03f, "oncompletetarget", gameObject, "easetype", "easeInQuad", "oncomplete", "OnMovingUpComplete"));
		}

		/// <summary>
		/// Object.Destroy acts at the end of the frame, so OnDestroy still finds the flick child
		/// and unsubscribes.
		/// </summary>
		public void RemoveFromStage()
		{
			Destroy(cardPrefabInstance);
			
			if (Flags.IsDebug) {
				Destroy(textPrefabInstance);
			}
			
			if (theMaterials != null) {
				Array.Clear(theMaterials, 0, theMaterials.Length);
				theMaterials = null;
			}
			
			Destroy(gameObject);
		}

		public void RewindAnimation()
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().RewindAnimation();
		}
		
		/// <summary>
		/// For the four playing piles, both the root object and the flick child slide to the pile's
		/// x and z over one second. Only the root's tween reports back, through OnOwnPileReached.
		/// Any other deck skips the animation and raises CardReachedOwnPile at once, inside this
		/// call, so a listener is notified on both paths.
		/// </summary>
		public void GoToOwnPile()
		{
			switch (cardVO.deckID)
			{
			case DeckID.P1_PlayingPile:
				iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[0].x, "z", CardsView.playingPilePositions[0].z, "time", 1f, "oncomplete", "OnOwnPileReached", "oncompletetarget", gameObject));
				iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[0].eulerAngles, "time", 1f));
				iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[0].x, "z", CardsView.playingPilePositions[0].z, "time", 1f));
				// The child's local y rotation goes to 0 while the root turns to the pile
				// rotation, so the child ends up facing the pile.
				iTween.RotateTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1f));
				break;
			case DeckID.P2_PlayingPile:
				iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[1].x, "z", CardsView.playingPilePositions[1].z, "time", 1f, "oncomplete", "OnOwnPileReached", "oncompletetarget", gameObject));
				iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[1].eulerAngles, "time", 1f));
				
				iTween.MoveTo (transform.FindChild ("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2> ().gameObject, iTween.Hash ("x", CardsView.playingPilePositions [1].x, "z", CardsView.playingPilePositions [1].z, "time", 1f));
				iTween.RotateTo (transform.FindChild ("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2> ().gameObject, iTween.Hash ("y", 0, "islocal", true, "time", 1f));
				break;
			case DeckID.P3_PlayingPile:
				iTween.MoveTo (gameObject, iTween.Hash ("x", CardsView.playingPilePositions [2].x, "z", CardsView.playingPilePositions [2].z, "time", 1f, "oncomplete", "OnOwnPileReached", "oncompletetarget", gameObject));
				iTween.RotateTo (gameObject, iTween.Hash ("rotation", CardsView.playingPileRotations [2].eulerAngles, "time", 1f));
				iTween.MoveTo (transform.FindChild ("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2> ().gameObject, iTween.Hash ("x", CardsView.playingPilePositions [2].x, "z", CardsView.playingPilePositions [2].z, "time", 1f));
				iTween.RotateTo (transform.FindChild ("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2> ().gameObject, iTween.Hash ("y", 0, "islocal", true, "time", 1f));
				break;
			case DeckID.P4_PlayingPile:
				iTween.MoveTo (gameObject, iTween.Hash("x", CardsView.playingPilePositions[3].x, "z", CardsView.playingPilePositions[3].z, "time", 1f, "oncomplete", "OnOwnPileReached", "oncompletetarget", gameObject));
				iTween.RotateTo (gameObject, iTween.Hash ("rotation", CardsView.playingPileRotations [3].eulerAngles, "time", 1f));
				iTween.MoveTo (transform.FindChild ("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2> ().gameObject, iTween.Hash ("x", CardsView.playingPilePositions [3].x, "z", CardsView.playingPilePositions [3].z, "time", 1f));
				iTween.RotateTo (transform.FindChild ("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2> ().gameObject, iTween.Hash ("y", 0, "islocal", true, "time", 1f));
				break;
			default:
				DisableScript();
				OnCardReachedOwnPile(this, new EventArgs());
				break;
			}
		}
		
		/// <summary>
		/// Stores the new model and depth, places the card, then refreshes the label, the ownership
		/// flag and the materials. previousDeckID is written only when a model was already set, so
		/// the call from InitCard leaves it at its default.
		/// </summary>
		public void Sync(CardVO pCardVO, int pDepth, bool isDiscarded)
		{
			if (cardVO != null) {
				previousDeckID = cardVO.deckID;
			}
			
			cardVO = pCardVO;
			depth = pDepth;
			
			// x and z are kept and only the height follows deckIndex; this position is used just
			// for decks other than the discard piles.
			Vector3 cardPosition = new Vector3 (gameObject.transform.position.x, 
			                            		cardVO.deckIndex * DEPTH_DISTANCE, 
			                                    gameObject.transform.position.z);
			
			// The discard piles map to player indexes 0–3, which SyncDiscardCard uses to index
			// CardsView.discardPilePositions.
			switch (cardVO.deckID) 
			{
			case DeckID.P1_DiscardPile:
				SyncDiscardCard(0, isDiscarded);
				break;
			case DeckID.P2_DiscardPile:
				SyncDiscardCard(1, isDiscarded);
				break;
			case DeckID.P3_DiscardPile:
				SyncDiscardCard(2, isDiscarded);
				break;
			case DeckID.P4_DiscardPile:
				SyncDiscardCard(3, isDiscarded);
				break;
			default:
				// The transform is written only when the position differs.
				if (gameObject.transform.position != cardPosition) {
					gameObject.transform.position = cardPosition;	
				}
				break;
			}
			
			if (Flags.IsDebug) {
				textPrefabInstance.GetComponent<TextMesh> ().text = cardVO.ToString (true,false);
			}

			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().HumanOwned = cardVO.humanOwned;
			
			// Runs last, so the materials always match the cardVO stored above.
			AssignMaterials ();
		}

		public void Reset()
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().ResetCard();
		}

		public void Unpause()
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().EnableTouch();
		}

		public void Pause()
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().DisableTouch();
		}

		public void Hide()
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").FindChild ("Cube").gameObject.renderer.enabled = false;
		}

		public void Show()
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").FindChild ("Cube").gameObject.renderer.enabled = true;
		}

		/// <summary>
		/// Only the flick child moves here, not the root object. A card in any deck other than a
		/// discard pile gets no move tween, so PlayingPileReached never fires and
		/// CardMovedBackToPlayingPile is not raised. The rotation below is started for every deck.
		/// </summary>
		public void MoveToOwnPlayingPile()
		{
			switch (cardVO.deckID)
			{
			case DeckID.P1_DiscardPile:
				// oncompletetarget is the root object, so iTween calls PlayingPileReached on this
				// component even though the tweened object is the child.
				iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[0].x, "z", CardsView.playingPilePositions[0].z, "time", 1f, "oncomplete", "PlayingPileReached", "oncompletetarget", gameObject));
				break;
				
			case DeckID.P2_DiscardPile:
				iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[1].x, "z", CardsView.playingPilePositions[1].z, "time", 1f, "oncomplete", "PlayingPileReached", "oncompletetarget", gameObject));
				break;
				
			case DeckID.P3_DiscardPile:
				iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[2].x, "z", CardsView.playingPilePositions[2].z, "time", 1f, "oncomplete", "PlayingPileReached", "oncompletetarget", gameObject));
				break;
				
			case DeckID.P4_DiscardPile:
				iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[3].x, "z", CardsView.playingPilePositions[3].z, "time", 1f, "oncomplete", "PlayingPileReached", "oncompletetarget", gameObject));
				break;
			}

			iTween.RotateTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1f));
		}

		/// <summary>
		/// Moves the card only when its deck is the playing pile of player pPlayerID (0–3). A
		/// mismatch, or any other id, starts no tween and raises no CardArrivedAtWinner event.
		/// Callers therefore get the event only for cards that really move.
		/// </summary>
		public void MoveToWinnerPlayingPile(int pPlayerID)
		{
			switch (pPlayerID)
			{
			case 0:
				if(cardVO.deckID == DeckID.P1_PlayingPile)
				{
					iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[0].x, "z", CardsView.playingPilePositions[0].z, "time", 1f, "oncomplete", "CardReachedWinner", "oncompletetarget", gameObject));
					iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[0].eulerAngles, "time", 1f));

					iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[0].x, "z", CardsView.playingPilePositions[0].z, "time", 1f));
					iTween.RotateTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1f));
				}
				break;
				
			case 1:
				if(cardVO.deckID == DeckID.P2_PlayingPile)
				{
					iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[1].x, "z", CardsView.playingPilePositions[1].z, "time", 1f, "oncomplete", "CardReachedWinner", "oncompletetarget", gameObject));
					iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[1].eulerAngles, "time", 1f));
					
					iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[1].x, "z", CardsView.playingPilePositions[1].z, "time", 1f));
					iTween.RotateTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1f));
				}
				break;
			
			case 2:
				if(cardVO.deckID == DeckID.P3_PlayingPile)
				{
					iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[2].x, "z", CardsView.playingPilePositions[2].z, "time", 1f, "oncomplete", "CardReachedWinner", "oncompletetarget", gameObject));
					iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[2].eulerAngles, "time", 1f));
					
					iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[2].x, "z", CardsView.playingPilePositions[2].z, "time", 1f));
					iTween.RotateTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1f));
				}
				break;
				
			case 3:
				if(cardVO.deckID == DeckID.P4_PlayingPile)
				{
					iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[3].x, "z", CardsView.playingPilePositions[3].z, "time", 1f, "oncomplete", "CardReachedWinner", "oncompletetarget", gameObject));
					iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[3].eulerAngles, "time", 1f));
					
					iTween.MoveTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("x", CardsView.playingPilePositions[3].x, "z", CardsView.playingPilePositions[3].z, "time", 1f));
					iTween.RotateTo(transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1f));
				}
				break;
			}
		}

		/// <summary>
		/// Forwards a simulated touch, given as start and end points, to the flick script.
		/// </summary>
		public void VirtuallyTouch(int pPlayerID, TouchPoint pStartTouchPoint, TouchPoint pEndTouchPoint)
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().VirtuallyTouch(pPlayerID, pStartTouchPoint, pEndTouchPoint);
		}
		
		/// <summary>
		/// Picks the face material from suit A–D and rank One–Five, 20 pairs in all. A pair not
		/// listed leaves frontMaterial at its previous value, which is null on the first call. The
		/// back material is fetched from CardMaterials once and then reused.
		/// </summary>
		private void AssignMaterials()
		{
			if(backMaterial == null)
			{
				backMaterial = CardMaterials.Instance.back;
			}
			
			switch(cardVO.suit) //cardSuit
			{
			case CardVO.Suit.A:
				switch(cardVO.rank) //cardRank
				{
				case CardVO.Rank.One:
					frontMaterial = CardMaterials.Instance.A1;
					break;
				case CardVO.Rank.Two:
					frontMaterial = CardMaterials.Instance.A2;
					break;
				case CardVO.Rank.Three:
					frontMaterial = CardMaterials.Instance.A3;
					break;
				case CardVO.Rank.Four:
					frontMaterial = CardMaterials.Instance.A4;
					break;
				case CardVO.Rank.Five:
					frontMaterial = CardMaterials.Instance.A5;
					break;
				}
				break;
			case CardVO.Suit.B:
				switch(cardVO.rank) //cardRank
				{
				case CardVO.Rank.One:
					frontMaterial = CardMaterials.Instance.B1;
					break;
				case CardVO.Rank.Two:
					frontMaterial = CardMaterials.Instance.B2;
					break;
				case CardVO.Rank.Three:
					frontMaterial = CardMaterials.Instance.B3;
					break;
				case CardVO.Rank.Four:
					frontMaterial = CardMaterials.Instance.B4;
					break;
				case CardVO.Rank.Five:
					frontMaterial = CardMaterials.Instance.B5;
					break;
				}
				break;
			case CardVO.Suit.C:
				switch(cardVO.rank) //cardRank
				{
				case CardVO.Rank.One:
					frontMaterial = CardMaterials.Instance.C1;
					break;
				case CardVO.Rank.Two:
					frontMaterial = CardMaterials.Instance.C2;
					break;
				case CardVO.Rank.Three:
					frontMaterial = CardMaterials.Instance.C3;
					break;
				case CardVO.Rank.Four:
					frontMaterial = CardMaterials.Instance.C4;
					break;
				case CardVO.Rank.Five:
					frontMaterial = CardMaterials.Instance.C5;
					break;
				}
				break;
			case CardVO.Suit.D:
				switch(cardVO.rank) //cardRank
				{
				case CardVO.Rank.One:
					frontMaterial = CardMaterials.Instance.D1;
					break;
				case CardVO.Rank.Two:
					frontMaterial = CardMaterials.Instance.D2;
					break;
				case CardVO.Rank.Three:
					frontMaterial = CardMaterials.Instance.D3;
					break;
				case CardVO.Rank.Four:
					frontMaterial = CardMaterials.Instance.D4;
					break;
				case CardVO.Rank.Five:
					frontMaterial = CardMaterials.Instance.D5;
					break;
				}
				break;
			}
			
			// Unity's renderer.sharedMaterials returns a copy of the array without copying the
			// materials. The edited array must be assigned back for the change to show.
			theMaterials = cardObject.renderer.sharedMaterials;
			
			// Border and face both take the front material; only the back slot differs.
			theMaterials[MAT_INDEX_BORDER] = frontMaterial;
			theMaterials[MAT_INDEX_FACE] = frontMaterial;
			theMaterials[MAT_INDEX_BACK] = backMaterial;
			
			// The array is assigned through materials, not sharedMaterials, so the change applies
			// to this renderer only.
			cardObject.renderer.materials = theMaterials;
			
			// The local array is dropped once it has been assigned, so nothing holds on to the
			// renderer's array copy.
			theMaterials = null;
		}
		
		/// <summary>
		/// Sets where a flick of this card will end: the player's discard pile in x and z, at this
		/// card's stack height in y.
		/// </summary>
		private void SyncDiscardCard(int pPlayerID, bool pIsDiscarded)
		{
			transform.FindChild("CardFlick_rigged_relative2(Clone)").GetComponent<CardFlickScript_Colliders_Relative2>().FlickEndPosition = 
				new Vector3 (CardsView.discardPilePositions [pPlayerID].x, 
				             cardVO.deckIndex * DEPTH_DISTANCE, 
				             CardsView.discardPilePositions [pPlayerID].z);
			
			// The two tweens change only y and run one after the other through the delay. The card
			// rises for 0.5 s to the height of a stack of TotalAmountOfCards cards, then drops for
			// 0.5 s to its own level. For example, with 56 cards in all and deckIndex 4, it climbs
			// to 56 steps and settles at 4 steps.
			if (pIsDiscarded) {
				iTween.MoveTo (gameObject, iTween.Hash ("y", CardsModel.Instance.TotalAmountOfCards * DEPTH_DISTANCE, "time", 0.5f));
				iTween.MoveTo (gameObject, iTween.Hash ("y", cardVO.deckIndex * DEPTH_DISTANCE, "delay", 0.5f, "time", 0.5f));
			}
		}
		
		/// <summary>
		/// Each raiser checks for listeners first, since raising an event with no subscribers would
		/// throw. Each one passes this as the sender and ignores its own sender argument.
		/// </summary>
		private void OnCardReachedPosition(object sender, EventArgs data)
		{
			if(CardReachedPosition != null)
			{
				CardReachedPosition(this, data);
			}
		}

		/// <summary>
		/// Called by the flick script. Turning off control first means the flipped card can't be
		/// moved again before listeners respond. Listeners receive the current cardVO.
		/// </summary>
		private void CardFlipped_Handler(object sender, EventArgs data)
		{
			DisableScript();
			OnCardFlipped(this, new CardEventArgs(cardVO));
		}

		private void OnCardFlipped(object sender, CardEventArgs data)
		{
			if(CardFlipped != null)
			{
				CardFlipped(this, data);
			}
		}
		
		/// <summary>
		/// Called by iTween at the end of the move in MoveToOwnPlayingPile. It resets the flick
		/// script before raising CardMovedBackToPlayingPile.
		/// </summary>
		private void PlayingPileReached()
		{
			Reset();
			OnCardMovedBackToPlayingPile(this, new EventArgs());
		}
		
		private void OnCardMovedBackToPlayingPile(object sender, EventArgs data)
		{
			if (CardMovedBackToPlayingPile != null) 
			{
				CardMovedBackToPlayingPile(this, data);
			}
		}
		
		/// <summary>
		/// Second step of MoveToPlayersPlayingPile. The rotation (0.0225 s) finishes before the
		/// move (0.03 s), and only the move reports completion. For a deck that is not a playing
		/// pile nothing runs, so the card stays hidden and CardReachedPosition is not raised.
		/// </summary>
		private void OnMovingUpComplete()
		{
			switch (cardVO.deckID)
			{
			case DeckID.P1_PlayingPile:
				iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[0].eulerAngles, "time", 0.022499999f, "easetype", "easeOutQuad"));
				iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[0].x, "y", depth * DEPTH_DISTANCE, "z", CardsView.playingPilePositions[0].z, "time", 0.03f, "easetype", "easeInQuad", "oncomplete", "OnPositionAnimationComplete", "oncompletetarget", gameObject));
				break;
			case DeckID.P2_PlayingPile:
				iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[1].eulerAngles, "time", 0.022499999f, "easetype", "easeOutQuad"));
				iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[1].x, "y", depth * DEPTH_DISTANCE, "z", CardsView.playingPilePositions[1].z, "time", 0.03f, "easetype", "easeInQuad", "oncomplete", "OnPositionAnimationComplete", "oncompletetarget", gameObject));
				break;
			case DeckID.P3_PlayingPile:
				iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[2].eulerAngles, "time", 0.022499999f, "easetype", "easeOutQuad"));
				iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[2].x, "y", depth * DEPTH_DISTANCE, "z", CardsView.playingPilePositions[2].z, "time", 0.03f, "easetype", "easeInQuad", "oncomplete", "OnPositionAnimationComplete", "oncompletetarget", gameObject));
				break;
			case DeckID.P4_PlayingPile:
				iTween.RotateTo(gameObject, iTween.Hash("rotation", CardsView.playingPileRotations[3].eulerAngles, "time", 0.022499999f, "easetype", "easeOutQuad"));
				iTween.MoveTo(gameObject, iTween.Hash("x", CardsView.playingPilePositions[3].x, "y", depth * DEPTH_DISTANCE, "z", CardsView.playingPilePositions[3].z, "time", 0.03f, "easetype", "easeInQuad", "oncomplete", "OnPositionAnimationComplete", "oncompletetarget", gameObject));
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// The card is shown only after it lands, then CardReachedPosition is raised.
		/// </summary>
		private void OnPositionAnimationComplete()
		{
			Show();
			OnCardReachedPosition(this, new EventArgs());
		}
		
		/// <summary>
		/// Called by iTween after the root tween in MoveToWinnerPlayingPile finishes. It resets and
		/// locks the card before raising CardArrivedAtWinner.
		/// </summary>
		private void CardReachedWinner()
		{
			Reset();
			DisableScript();
			OnCardArrivedAtWinner(this, new EventArgs());
		}
		
		public void OnCardArrivedAtWinner(object sender, EventArgs data)
		{
			if (CardArrivedAtWinner != null) 
			{
				CardArrivedAtWinner(this, data);
			}
		}
		
		/// <summary>
		/// Called by iTween after the root tween in GoToOwnPile finishes. It runs the same reset
		/// and lock as the default branch of GoToOwnPile, so listeners see the same state on both
		/// paths.
		/// </summary>
		private void OnOwnPileReached()
		{
			Reset();
			DisableScript();
			OnCardReachedOwnPile(this, new EventArgs());
		}
		
		public void OnCardReachedOwnPile(object sender, EventArgs data)
		{
			if (CardReachedOwnPile != null) 
			{
				CardReachedOwnPile(this, data);
			}
		}
	}
}
