/*
 * Holds the four player seats of a card game and moves cards between each seat's playing pile and
 * discard pile. It handles discarding, giving a winner every discard pile, and spreading a
 * penalised player's cards to the others. It tracks whose turn it is in currentPlayer, skipping
 * empty, game-over or card-less seats, and announces turns, discards and eliminations through its
 * events. AI opponents are separate GameObjects whose AIModel components it creates, pauses,
 * cancels and prompts to think, and their discard and bell events are relayed outward. Rewards and
 * penalties start a one-second timer that raises ConsequenceHandled when it ends, and SetupPlayers
 * must fill the seat list before any member indexes seats 0 to 3.
 */
using System;
using System.Collections.Generic;

using HalliGalli.GameScript;

using UnityEngine;



namespace HalliGalli.CoreScript
{
    public class PlayersModel : MonoBehaviour
    {



        /// <summary>
        /// Seat count used to size arrays and wrap turn order; several members also index seats 0
        /// to 3 directly, so changing this value alone is not enough.
        /// </summary>
        public readonly int NUMBER_OF_PLAYERS = 4;

        

        /// <summary>
        /// Seat index 0 to 3 of the player whose turn it is; NextPlayer, DiscardFromAnimation and
        /// PlayerWinsDiscardPiles change it.
        /// </summary>
        public int currentPlayer;

        public GameObject aiPrefab;

        private bool isThisDebug;

        

        /// <summary>
        /// One-shot timer created in Awake; when it completes, OnConsequenceTimerComplete resets it
        /// and raises ConsequenceHandled.
        /// </summary>
        private UnityTimer consequenceTimer;

        /// <summary>
        /// Indexed by seat, and SetupPlayers gives each entry an ID equal to its index, so a list
        /// index and a PlayerVO ID name the same player.
        /// </summary>
        public List<PlayerVO> players = new List<PlayerVO>();

        /// <summary>
        /// One GameObject per AI seat, added in seat order by RegisterAIs; each carries an AIModel
        /// whose PlayerID links it back to its seat.
        /// </summary>
        public List<GameObject> AIs = new List<GameObject>();


        /// <summary>
        /// none is the unassigned value, and GetUsableColor draws it gray.
        /// </summary>
        public enum PlayerColors { none, red, green, blue, purple }


        #region Events

        /// <summary>
        /// Each event is raised through a matching On method below that first checks for
        /// subscribers, so raising with no listeners does nothing.
        /// </summary>
        public event CardDiscardedHandler               CardDiscarded;
        public event ColorSelectedHandler               OnColorSelected;
        public event ConsequenceHandledHandler          ConsequenceHandled;
        public event PlayersCantDiscardHandler          PlayersCantDiscard;
        public event PlayerChangedHandler               PlayerChanged;
        public event PlayerDiscardStatusChangedHandler  PlayerDiscardStatusChanged;
        public event PlayerGameOverHandler              PlayerGameOver;
        public event PlayersSelectedHandler             OnPlayersSelected;
        public event AIDiscardedHandler                 AIDiscarded;
        public event AIHittingTheBellHandler            AIHittingTheBell;
        public event AIClaimingTheBellHandler           AIClaimingTheBell;


        public delegate void CardDiscardedHandler(object sender, PlayerEventArgs data);

        public delegate void ColorSelectedHandler();

        public delegate void ConsequenceHandledHandler(object sender, PlayerEventArgs data);

        public delegate void PlayerChangedHandler(object sender, PlayerEventArgs data);

        public delegate void PlayerDiscardStatusChangedHandler(object sender, PlayerDiscardEventArgs data);

        public delegate void PlayerGameOverHandler(object sender, PlayerEventArgs data);

        public delegate void PlayersCantDiscardHandler(object sender, PlayersDiscardEventArgs data);

        public delegate void PlayersSelectedHandler();

        public delegate void AIDiscardedHandler(object sender, EventArgs data);

        public delegate void AIHittingTheBellHandler(object sender, EventArgs data);

        public delegate void AIClaimingTheBellHandler(object sender, EventArgs data);
        #endregion 





        #region Getters and Setters

        public static PlayersModel Instance { get; private set; }



        /// <summary>
        /// True when no player still in the game has a card in the playing pile, and also true when
        /// no player is in the game at all; the loop stops at the first such player with cards.
        /// </summary>
        public bool IsStaleMate
        {
            get
            {
                bool result = true;

                foreach (PlayerVO player in players)
                {
                    if (player.playerType == PlayerVO.PlayerType.None)
                        continue;

                    if (player.gameOver == false)
                    {
                        result &= !player.HasPlayingPileCards;


                        if (result == false)
                            break;
                    }

                }

                return result;
            }

        }



        public bool[] PlayersActive
        {
            get 
            {
                // Sized by seat count, so seats missing from players keep the default false.
                bool[] result = new bool[NUMBER_OF_PLAYERS];

                for (int i = 0; i < players.Count; i++)
                {
                    result[i] = players[i].playerType != PlayerVO.PlayerType.None && !players[i].gameOver;
                }

                return result;
            } 

        }
             
         
        public List<int> RemainingPlayers
        {
            get
            {
                List<int> result = new List<int>();

                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].playerType == PlayerVO.PlayerType.None)
                        continue;


                    if (players[i].gameOver == false)
                    {
                        result.Add(i);
                    }
                        
                }

                return result;

            }

        }



        public int NumberOfHumans
        {
            get
            {
                int amount = 0;

                foreach (PlayerVO player in players)
                {
                    if(player.playerType == PlayerVO.PlayerType.Human)
                    {
                        amount++;
                    }

                }

                return amount;
            }
        }



        public int NumberOfAIs
        {
            get 
            {
                int amount = 0;

                foreach (PlayerVO player in players)
                {
                    if (player.playerType == PlayerVO.PlayerType.AI)
                    {
                        amount++;
                    }

                }

                return amount;
            }
        }



        /// <summary>
        /// Gives -1 for an empty seat and the playing pile's TopIndex otherwise; players must hold
        /// all four seats.
        /// </summary>
        public int[] TopIndicesPlayingPiles
        {
            get
            {
                int[] output = new int[NUMBER_OF_PLAYERS];

                if (players[0].playerType == PlayerVO.PlayerType.None)
                {
                    output[0] = -1;
                }
                else
                {
                    output[0] = players[0].playingPile.TopIndex;
                }

                if (players[1].playerType == PlayerVO.PlayerType.None)
                {
                    output[1] = -1;
                }
                else
                {
                    output[1] = players[1].playingPile.TopIndex;
                }

                if (players[2].playerType == PlayerVO.PlayerType.None)
                {
                    output[2] = -1;
                }
                else
                {
                    output[2] = players[2].playingPile.TopIndex;
                }

                if (players[3].playerType == PlayerVO.PlayerType.None)
                {
                    output[3] = -1;
                }
                else
                {
                    output[3] = players[3].playingPile.TopIndex;
                }

                return output;
            }
        }



        public int AmountOfActiveHumanPlayers
        {
            get
            {
                int amount = 0;

                foreach (PlayerVO player in players)
                {
                    if (player.playerType == PlayerVO.PlayerType.Human && !player.gameOver)
                    {
                        amount++;
                    }

                }

                return amount; 
            }

        }



        public bool AreThereStillActiveHumanPlayers
        {
            get { return AmountOfActiveHumanPlayers > 0; }
        }



        #endregion


    



        #region Unity standard methods

        /// <summary>
        /// When this GameObject is instanced. Set this instance to a singleton property
        /// </summary>
        private void Awake()
        {
            // Singleton: the most recently awakened instance replaces any earlier one in Instance.
            Instance = this;

            // Delay 1.0 with RepeatCount 1 makes the consequence timer fire once, one second after
            // each start.
            consequenceTimer = gameObject.AddComponent<UnityTimer>();
            consequenceTimer.Delay = 1.0f;
            consequenceTimer.RepeatCount = 1;
            consequenceTimer.DebugX = 20.0f;
            consequenceTimer.DebugY = 20.0f;
            consequenceTimer.DebugColor = new Color(0f, 0f, 0.5f);
            consequenceTimer.timerComplete += OnConsequenceTimerComplete;

        }



        /// <summary>
        /// Debug overlay, shown only during the Play state when isThisDebug is set; each active
        /// seat's playing pile count is drawn twice, first in black one pixel down and right as a
        /// shadow, then in the seat's color.
        /// </summary>
        private void OnGUI()
        {
            if (GameModel.Instance.CurrentState != GameModel.State.Play)
                return;

            if (isThisDebug)
            {
                // Seat 0 is drawn in the top-left quarter, seat 1 top-right, seat 2 bottom-right
                // and seat 3 bottom-left; Screen.width / 4 is integer division.
                if (players[0].playerType != PlayerVO.PlayerType.None && !players[0].gameOver)
                {
                    GUI.contentColor = Color.black;

                    if (players[0].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4 + 1, 26, 50, 50), players[0].playingPile.AmountOfCards.ToString());


                    GUI.contentColor = GetUsableColor(players[0].color);

                    if (players[0].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4, 25, 50, 50), players[0].playingPile.AmountOfCards.ToString());

                }



                if (players[1].playerType != PlayerVO.PlayerType.None && !players[1].gameOver)
                {
                    GUI.contentColor = Color.black;

                    if (players[1].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4 * 3 + 1, 26, 50, 50), players[1].playingPile.AmountOfCards.ToString());


                    GUI.contentColor = GetUsableColor(players[1].color);

                    if (players[1].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4 * 3, 25, 50, 50), players[1].playingPile.AmountOfCards.ToString());

                }



                if (players[2].playerType != PlayerVO.PlayerType.None && !players[2].gameOver)
                {
                    GUI.contentColor = Color.black;

                    if (players[2].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4 * 3 + 1, Screen.height / 2 + 25 + 1, 150, 50), players[2].playingPile.AmountOfCards.ToString());


                    GUI.contentColor = GetUsableColor(players[2].color);

                    if (players[2].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4 * 3, Screen.height / 2 + 25, 150, 50), players[2].playingPile.AmountOfCards.ToString());

                }



                if (players[3].playerType != PlayerVO.PlayerType.None && !players[3].gameOver)
                {
                    GUI.contentColor = Color.black;

                    if (players[3].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4 + 1, Screen.height / 2 + 25 + 1, 150, 50), players[3].playingPile.AmountOfCards.ToString());


                    GUI.contentColor = GetUsableColor(players[3].color);

                    if (players[3].playingPile != null)
                        GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 25, 150, 50), players[3].playingPile.AmountOfCards.ToString());

                }


            }

        }



        private void OnDestroy()
        {

            // Stopping a running timer and removing the handler keeps a pending completion from
            // calling back into this destroyed component.
            if (consequenceTimer.Running)
                consequenceTimer.ResetTimer();

            consequenceTimer.timerComplete -= OnConsequenceTimerComplete;

        }



        #endregion





        /// <summary>
        /// Maps each seat color to a display color; none and any other value fall through to mid
        /// gray.
        /// </summary>
        public static Color32 GetUsableColor(PlayerColors pColor)
        {
            switch (pColor)
            {
                case PlayerColors.red:
                    return new Color32(226, 77, 77, 255);
                case PlayerColors.green:
                    return new Color32(165, 226, 77, 255);
                case PlayerColors.blue:
                    return new Color32(77, 186, 226, 255);
                case PlayerColors.purple:
                    return new Color32(144, 77, 226, 255);
                default:
                    return new Color32(128, 128, 128, 255);
            }

        }



        public void Read()
        {
            throw new NotImplementedException("Functie volgens de diagram. Nog niet ingevuld wat het moet doen.");
        }



        public void Write()
        {
            throw new NotImplementedException("Functie volgens de diagram. Nog niet ingevuld wat het moet doen.");
        }



        /// <summary>
        /// Resumes every AI without touching the consequence timer, unlike Unpause.
        /// </summary>
        public void UnpauseAI()
        {
            foreach (GameObject ai in AIs)
            {
                ai.GetComponent<AIModel>().Unpause();
            }

        }



        /// <summary>
        /// Clears the AIs and the players.
        /// </summary>
        public void ClearPlayers()
        {
            // Removes indices 3 down to 0 so no removal shifts a later index, then SetupPlayers
            // appends four fresh seats; players must hold at least four entries.
            for (int i = NUMBER_OF_PLAYERS - 1; i >= 0; i--)
            {
                players.RemoveAt(i);
            }

            SetupPlayers();
        }



        /// <summary>
        /// Cancels all AI thinking. For when the time is up and you don't need their thoughts anymore.
        /// </summary>
        public void CancelAllAIThinking()
        {
            foreach (GameObject ai in AIs)
            {
                ai.GetComponent<AIModel>().CancelThinking();
            }
        }



        /// <summary>
        /// Every AI whose PlayerID differs from pPlayerID stops thinking, so only that seat's AI
        /// keeps its pending action.
        /// </summary>
        public void CancelAIThinkingExcept(int pPlayerID)
        {
            foreach (GameObject ai in AIs)
            {
                if (ai.GetComponent<AIModel>().PlayerID != pPlayerID)
                    ai.GetComponent<AIModel>().CancelThinking();

            }

        }



        /// <summary>
        /// Discards the card from the animation.
        /// </summary>
        public void DiscardFromAnimation(CardVO pCardVO)
        {
            // Only the DetermineFirstPlayer and Discard phases act; in any other phase the
            // animated card is ignored.
            switch (GameModel.Instance.CurrentPhase)
            {
                case GameModel.Phase.DetermineFirstPlayer:
                    // The deck the card came from names the seat, so that seat becomes current,
                    // discards, and the turn then moves on from it.
                    switch (pCardVO.deckID)
                    {
                        case Deck.DeckID.P1_PlayingPile:
                            currentPlayer = 0;
                            Discard(0);
                            break;
                        case Deck.DeckID.P2_PlayingPile:
                            currentPlayer = 1;
                            Discard(1);
                            break;
                        case Deck.DeckID.P3_PlayingPile:
                            currentPlayer = 2;
                            Discard(2);
                            break;
                        case Deck.DeckID.P4_PlayingPile:
                            currentPlayer = 3;
                            Discard(3);
                            break;
                    }
                    NextPlayer("DiscardFromAnimation determinefirstplayer");
                    break;

                case GameModel.Phase.Discard:
                    // In the Discard phase the current seat discards only if it is occupied, still
                    // in the game and holds playing cards; in every case the turn then advances.
                    if (players[currentPlayer].playerType == PlayerVO.PlayerType.None || players[currentPlayer].gameOver)
                    {
                        //already game over, or never will be
                        NextPlayer("DiscardFromAnimation discard 1");
                    }
                    else if (players[currentPlayer].HasPlayingPileCards)
                    {
                        Discard(currentPlayer);
                        NextPlayer("DiscardFromAnimation discard 2 - current player: " + currentPlayer.ToString());
                    }
                    else
                    {
                        NextPlayer("DiscardFromAnimation discard 3");
                    }

                    break;
            }

        }



        public Color32 GetUserColor(int pPlayer)
        {
            return GetUsableColor(players[pPlayer].color);
        }



        /// <summary>
        /// Gives the player a card. To be used with animations.
        /// </summary>
        /// <param name="pPlayer">P player.</param>
        /// <param name="pAddOnTop">whether or not the card should be added on top of the playing pile instead of underneath</param>
        public void GivePlayerCard(int pPlayer, CardVO pCard, bool pAddOnTop)
        {
            // The card is marked as human-owned by the receiving seat and placed at the chosen
            // end, then turned over if it arrived face up.
            if (pAddOnTop)
            {
                pCard.humanOwned = players[pPlayer].playerType == PlayerVO.PlayerType.Human;

                players[pPlayer].playingPile.AddOnTop(pCard);

                if (players[pPlayer].playingPile.TopCard.orientation == CardVO.Orientation.FaceUp)
                    players[pPlayer].playingPile.FlipCardAt(players[pPlayer].playingPile.TopIndex);
            }
            else
            {
                pCard.humanOwned = players[pPlayer].playerType == PlayerVO.PlayerType.Human;

                players[pPlayer].playingPile.AddUnderneath(pCard);

                if (players[pPlayer].playingPile.BottomCard.orientation == CardVO.Orientation.FaceUp)
                    players[pPlayer].playingPile.FlipCardAt(players[pPlayer].playingPile.BottomIndex);
            }


        }



        /// <summary>
        /// Gives the player a list of cards. To be used after a victorium, or at the beginning on one or two player games.
        /// </summary>
        /// <param name="pPlayer">P player.</param>
        /// <param name="pCards">P cards.</param>
        public void GivePlayerCards(int pPlayer, List<CardVO> pCards, bool pAddOnTop)
        {
            // Cards are added one by one in list order, so with pAddOnTop the last card of pCards
            // ends up on top.
            foreach (CardVO card in pCards)
            {
                GivePlayerCard(pPlayer, card, pAddOnTop);
            }

        }



        public bool IsPlayerOutOfCards(int pPlayer)
        {
            // A player is out only when both the discard pile and the playing pile are empty.
            return players[pPlayer].discardPile.AmountOfCards == 0 && players[pPlayer].playingPile.AmountOfCards == 0;

        }



        /// <summary>
        /// Changes the variable that represents the current player to the next valid player with cards in their playing pile.
        /// </summary>
        public void NextPlayer(string pCaller)
        {
            // In a stalemate the turn does not move and PlayerChanged is raised again for the same
            // seat.
            if (!IsStaleMate)
            {
                // Advances cyclically, e.g. 3 becomes 0, and recurses past empty, game-over or
                // card-less seats; because the position is not a stalemate, some active seat has
                // cards, so the recursion stops within one lap.
                currentPlayer++;

                if (currentPlayer >= NUMBER_OF_PLAYERS)
                {
                    currentPlayer = 0;
                }

                if (players[currentPlayer].playerType == PlayerVO.PlayerType.None || players[currentPlayer].gameOver || !players[currentPlayer].HasPlayingPileCards)
                {
                    NextPlayer (pCaller);
                    return;
                }
            }

            // pCaller is only written to the log.
            print("<color=#FF8000>nextplayer caller:</color> " + pCaller);
            OnPlayerChanged(this, new PlayerEventArgs(currentPlayer));

        }



        /// <summary>
        /// Makes all AIs think. Don't call this when it is an human player's turn.
        /// </summary>
        public void MakeAIThink(bool pAreThereFiveOfAKind, string pCaller)
        {
            // AIs whose seat is already game over are skipped; the rest decide using the current
            // seat and whether five of a kind is showing.
            foreach (GameObject ai in AIs)
            {
                if (!players[ai.GetComponent<AIModel>().PlayerID].gameOver)
                {
                    ai.GetComponent<AIModel>().DecideWhatToDo(pAreThereFiveOfAKind, currentPlayer);
                }
            }

        }



        /// <summary>
        /// Gives the AIs a chance to start the game (dirty, but works).
        /// </summary>
        public void GiveAIChanceToStartTheGame()
        {
            foreach (GameObject ai in AIs)
            {
                // Each AI is asked to discard after its own random delay from 0.8 to 1.2, so they
                // do not all act at the same moment.
                ai.GetComponent<AIModel>().StartThinkingAbout(AIModel.Actions.DiscardingACard, UnityEngine.Random.Range(0.8f, 1.2f));
            }

        }



        /// <summary>
        /// Forfeits the player's collected cards, but hands the playing pile cards off. Compare this to a blackjack game (or similar).
        /// </summary>
        /// <param name="pPlayer">P player.</param>
        public void PlayerPaysPenalty(int pPlayer)
        {
            // Counts seats that are occupied and not game over, the penalised seat included.
            int amountOfRemainingPlayers = 0;
			
			for (int i = 0; i < NUMBER_OF_PLAYERS; i++)
			{
				if (players[i].playerType == PlayerVO.PlayerType.None)
						continue;
				
                if (!players[i].gameOver)
                {
                    amountOfRemainingPlayers++;
                }
                
            }
            

            /*
             * This bit chooses the single remaining opponent of the loser. This is neccesary, 
             * because when there are four or three players, this bit does nothing,
             * but sending every player each of the cards one by one is very laggy, and totally unneccesary when there's only 1v1.
             * 
             * */
            int playerWhoWillGetThePile = -1;

            // With two or fewer players left, the penalty becomes a reward: the other remaining
            // seat, the last matching index if several qualify, wins every discard pile.
            if (amountOfRemainingPlayers <= 2)
            {
                for (int i = 0; i < NUMBER_OF_PLAYERS; i++)
                {
                    if (i == pPlayer || players[i].playerType == PlayerVO.PlayerType.None || players[i].gameOver)
                        continue;

                    playerWhoWillGetThePile = i;
                }
            }
            

            if (amountOfRemainingPlayers <= 2)
            {
                PlayerWinsDiscardPiles(playerWhoWillGetThePile);
            }
            else
            {
                // With three or four players left, a penalised player with no playing cards is
                // eliminated, and the turn moves on if it was theirs.
                if (!players[pPlayer].HasPlayingPileCards)
                {
                    OnPlayerGameOverHandler(this, new PlayerEventArgs(pPlayer));

                    if(pPlayer == currentPlayer)
                        NextPlayer("PlayerPaysPenalty no playing cards");
                }
                else
                {
                    int playerWhoGetsTheCards = pPlayer;

                    // Hands one top card to each other remaining seat in seat order, placed
                    // underneath their playing pile, and stops early if the pile runs out.
                    for (int i = 0; i < amountOfRemainingPlayers - 1; i++)
                    {
                        if (players[pPlayer].playingPile.AmountOfCards <= 0)
                            break;

                        playerWhoGetsTheCards++;


                        if (playerWhoGetsTheCards >= NUMBER_OF_PLAYERS)
                            playerWhoGetsTheCards = 0;

                        // A skipped seat advances the receiver by one more position. For example,
                        // with seats 0, 1 and 3 active, seat 2 empty and seat 1 penalised, the
                        // loop runs twice: seat 2 is skipped to 3, then seat 0 gets the second
                        // card.
                        if (players[playerWhoGetsTheCards].playerType == PlayerVO.PlayerType.None || players[playerWhoGetsTheCards].gameOver)
                        {
                            playerWhoGetsTheCards++;
                            if (playerWhoGetsTheCards >= NUMBER_OF_PLAYERS)
                                playerWhoGetsTheCards = 0;                            
                        }

                        // Hands the card over before removing it, since TopCard and TopIndex are
                        // read from the penalised pile.
                        GivePlayerCard(playerWhoGetsTheCards, players[pPlayer].playingPile.TopCard, false);
                        players[pPlayer].playingPile.RemoveCardAt(players[pPlayer].playingPile.TopIndex);

                    }

                    // Elimination needs both piles empty; a player with discards left stays in,
                    // but loses the turn if it was theirs and the playing pile is now empty.
                    if (IsPlayerOutOfCards(pPlayer))
                    {
                        OnPlayerGameOverHandler(this, new PlayerEventArgs(pPlayer));

                        if(pPlayer == currentPlayer)
                            NextPlayer("PlayerPaysPenalty no more cards");
                    }
                    else if(pPlayer == currentPlayer && !players[pPlayer].HasPlayingPileCards)
                    {
                        NextPlayer("PlayerPaysPenalty last condition");
                    }
                }

            }

            // Starts the consequence timer only if idle, so a penalty during a running consequence
            // does not restart the one-second wait.
            if (!consequenceTimer.Running)
                consequenceTimer.StartTimer();
        }



        /// <summary>
        /// Gives the cards in all discard piles to the winner's playing pile.
        /// </summary>
        /// <param name="pPlayer">P player.</param>
        public void PlayerWinsDiscardPiles(int pPlayer)
        {
            // Gathers the discard pile of every occupied seat, including the winner's own, under
            // the winner's playing pile; game-over seats with empty discard piles are skipped.
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].playerType == PlayerVO.PlayerType.None)
                    continue;

                if (players[i].gameOver && players[i].discardPile.AmountOfCards <= 0)
                    continue;

                GivePlayerCards(pPlayer, players[i].discardPile.Cards, false);

                // Cleared after the transfer because GivePlayerCards walks this same Cards list.
                players[i].discardPile.Clear();

                // A seat whose piles are now both empty is eliminated here, unless it was already
                // game over.
                if (IsPlayerOutOfCards(i) && !players[i].gameOver)
                {
                    OnPlayerGameOverHandler(this, new PlayerEventArgs(i));
                }

            }

            // The winner takes the turn, without a PlayerChanged event from this method.
            currentPlayer = pPlayer;

            // Starts the timer even if it is already running, unlike the check in
            // PlayerPaysPenalty.
            consequenceTimer.StartTimer();
        }



        public int PlayingPileAmountOfCards(int pPlayerIndex)
        {
            return players[pPlayerIndex].playingPile.AmountOfCards;
        }



        /// <summary>
        /// Resets the model when the game replays
        /// </summary>
        public void Reset()
        {
            // Only clears game-over flags on occupied seats; piles, colors and currentPlayer stay
            // as they are.
            foreach (PlayerVO player in players)
            {
                if (player.playerType == PlayerVO.PlayerType.None)
                    continue;

                player.gameOver = false;
            }

        }



        /// <summary>
        /// Give all cards in the playing and discard piles back to their owners and shuffles their playing pile.
        /// </summary>
        public void ReturnCardsToOwnersAndShuffleThem()
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].playerType == PlayerVO.PlayerType.None)
                    continue;


                if (players[i].gameOver)
                    continue;
                
                // Discard cards go on top of the owner's own playing pile, where GivePlayerCard
                // turns any face-up card over, and the pile is then shuffled with Shuffle(20).
                GivePlayerCards(i, players[i].discardPile.Cards, true);

                
                players[i].playingPile.Shuffle(20);
                // Cleared only after the copy, since GivePlayerCards iterates the discard pile's
                // Cards list.
                players[i].discardPile.Clear();
            }

        }



        /// <summary>
        /// Setups the players. To be used after writing the player-data.
        /// </summary>
        public void SetupPlayers()
        {
            // Appends four seats and indexes them from 0, so players must be empty beforehand for
            // each ID to match its index.
            for (int i = 0; i < NUMBER_OF_PLAYERS; i++)
            {
                players.Add(new PlayerVO());
                players[i].ID = i;
            }
        }



        /// <summary>
        /// Registers the AIs to do fun stuff. Pair this with SetupPlayers().
        /// </summary>
        public void RegisterAIs(AIDifficulty[] pDifficulties)
        {
            // Seat types must already be set, since only AI seats get an AI object.
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].playerType == PlayerVO.PlayerType.AI)
                {
                    AIs.Add((GameObject)Instantiate(aiPrefab));
                    AIs[AIs.Count - 1].name = "AI model P" + i.ToString();
                    // The new AI is parented under the scene object named AIModelObject, which
                    // must exist for GameObject.Find to succeed.
                    AIs[AIs.Count - 1].transform.parent = GameObject.Find("AIModelObject").transform;

                    // pDifficulties is indexed by seat, so it needs an entry at every AI seat's
                    // index.
                    AIs[AIs.Count - 1].GetComponent<AIModel>().Init(pDifficulties[i]);

                    AIs[AIs.Count - 1].GetComponent<AIModel>().PlayerID = players[i].ID;

                    // The three AI events are forwarded through this model's AIDiscarded,
                    // AIHittingTheBell and AIClaimingTheBell events, keeping the AI as sender.
                    AIs[AIs.Count - 1].GetComponent<AIModel>().OnDiscard += OnAIDiscard;

                    AIs[AIs.Count - 1].GetComponent<AIModel>().OnHittingTheBell += OnAIHittingTheBell;

                    AIs[AIs.Count - 1].GetComponent<AIModel>().OnClaimingTheBell += OnAIClaimingTheBell;
                }
            }

        }



        /// <summary>
        /// Prevents the game from locking up.
        /// </summary>
        /// <param name="pPlayerID">P player ID.</param>
        public void PreventGameFromLockingUp(int pPlayerID)
        {
            // Restarts discard thinking for the AI whose PlayerID equals currentPlayer; no AI is
            // prompted when the current seat is human.
            foreach (GameObject ai in AIs)
            {
                if (ai.GetComponent<AIModel>().PlayerID == currentPlayer)
                {
                    print("was a lock up before");
                    ai.GetComponent<AIModel>().StartThinkingAbout(AIModel.Actions.DiscardingACard);
                }
            }

        }



        private void Discard(int pPlayer)
        {
            // An empty playing pile leaves both piles unchanged and raises no CardDiscarded event.
            if (players[pPlayer].playingPile.AmountOfCards > 0)
            {
                // The top card is placed on the discard pile and flipped before being removed from
                // the playing pile, because TopCard and TopIndex are read from the playing pile.
                players[pPlayer].discardPile.AddOnTop(players[pPlayer].playingPile.TopCard);

                players[pPlayer].discardPile.FlipCardAt(players[pPlayer].discardPile.TopIndex);

                players[pPlayer].playingPile.RemoveCardAt(players[pPlayer].playingPile.TopIndex);

                OnCardDiscarded(this, new PlayerEventArgs(pPlayer));
            }

        }



        /// <summary>
        /// Advances the turn like NextPlayer but skips only empty and game-over seats, ignores
        /// cards and raises no event; at least one seat must be occupied and in play or the
        /// recursion never ends.
        /// </summary>
        private void InternNextPlayer()
        {
            currentPlayer++;
            if (currentPlayer >= NUMBER_OF_PLAYERS)
            {
                currentPlayer = 0;
            }

            if (players[currentPlayer].playerType == PlayerVO.PlayerType.None || players[currentPlayer].gameOver)
            {
                InternNextPlayer();
                return;
            }

        } 



        public void Pause()
        {
            // Raises PlayersCantDiscard with false before pausing every AI and any running
            // consequence timer.
            NoOneCanDiscard();

            foreach (GameObject ai in AIs)
            {
                ai.GetComponent<AIModel>().Pause();
            }

            if (consequenceTimer.Running)
            {
                consequenceTimer.PauseTimer();
            }

        }



        /// <summary>
        /// Resumes AIs and a paused timer only; the discard block raised by Pause is not lifted
        /// here.
        /// </summary>
        public void Unpause()
        {
            foreach (GameObject ai in AIs)
            {
                ai.GetComponent<AIModel>().Unpause();
            }

            if (consequenceTimer.Paused)
            {
                consequenceTimer.ResumeTimer();
            }

        }



        public void NoOneCanDiscard()
        {
            OnPlayersCantDiscard(this, new PlayersDiscardEventArgs(false));
        }

        
        /// <summary>
        /// Returns the first of red, green, blue and purple that no seat uses, or none when all
        /// four are taken; players must hold four seats.
        /// </summary>
        public PlayerColors NextFreeColor()
        {
            PlayerColors result = PlayerColors.none;
			Debug.Log(result);

            if (players[0].color != PlayerColors.red && players[1].color != PlayerColors.red && players[2].color != PlayerColors.red && players[3].color != PlayerColors.red)
                result = PlayerColors.red;

            else if (players[0].color != PlayerColors.green && players[1].color != PlayerColors.green && players[2].color != PlayerColors.green && players[3].color != PlayerColors.green)
                result = PlayerColors.green;

            else if (players[0].color != PlayerColors.blue && players[1].color != PlayerColors.blue && players[2].color != PlayerColors.blue && players[3].color != PlayerColors.blue)
                result = PlayerColors.blue;

            else if (players[0].color != PlayerColors.purple && players[1].color != PlayerColors.purple && players[2].color != PlayerColors.purple && players[3].color != PlayerColors.purple)
                result = PlayerColors.purple;

            return result;
        }



        public bool ColorAvailable(PlayerColors pColor)
        {
            // True when none of the four seats holds pColor.
            return players[0].color != pColor && players[1].color != pColor && players[2].color != pColor && players[3].color != pColor;
        }



        public void ColorSelected()
        {
            if (OnColorSelected != null)
                OnColorSelected();
        }



        public void PlayersSelected()
        {
            if (OnPlayersSelected != null)
                OnPlayersSelected();
        }


        #region EventHandlers   =====================================================================================



        protected void OnCardDiscarded(object sender, PlayerEventArgs data)
        {
            if (CardDiscarded != null)
                CardDiscarded(this, data);
        }



        protected void OnConsequenceHandled(object sender, PlayerEventArgs data)
        {
            if (ConsequenceHandled != null)
                ConsequenceHandled(this, data);
        }



        /// <summary>
        /// Resetting first lets PlayerPaysPenalty or PlayerWinsDiscardPiles start the timer again;
        /// the event carries seat 0 regardless of who caused the consequence.
        /// </summary>
        private void OnConsequenceTimerComplete(object sender, EventArgs e)
        {
            consequenceTimer.ResetTimer();

            OnConsequenceHandled(this, new PlayerEventArgs(0));
        }



        protected void OnPlayerChanged(object sender, PlayerEventArgs data)
        {
            if (PlayerChanged != null)
                PlayerChanged(this, data);
        }



        private void OnPlayerDiscardStatusChangedHandler(object sender, PlayerDiscardEventArgs data)
        {
            if (PlayerDiscardStatusChanged != null)
                PlayerDiscardStatusChanged(this, data);
        }



        private void OnPlayerGameOverHandler(object sender, PlayerEventArgs data)
        {
            // Marks the seat as game over before raising PlayerGameOver, so listeners already see
            // the updated state.
            players[data.PlayerID].GameOver = true;

            if (PlayerGameOver != null)
                PlayerGameOver(this, data);
        }



        protected void OnPlayersCantDiscard(object sender, PlayersDiscardEventArgs data)
        {
            if (PlayersCantDiscard != null)
                PlayersCantDiscard(this, data);
        }



        protected void OnAIDiscard(object sender, EventArgs data)
        {
            // Forwards the AI's own sender rather than this model, so listeners can tell which AI
            // acted.
            if (AIDiscarded != null)
                AIDiscarded(sender, data);
        }



        protected void OnAIHittingTheBell(object sender, EventArgs data)
        {
            if (AIHittingTheBell != null)
                AIHittingTheBell(sender, data);
        }



        protected void OnAIClaimingTheBell(object sender, EventArgs data)
        {
            if (AIClaimingTheBell != null)
                AIClaimingTheBell(sender, data);
        }



        #endregion
    }

}
