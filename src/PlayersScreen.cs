/*
 * Drives the player-select screen. Start finds its child objects by name, wires up button clicks,
 * the players model's selection event and a runtime touch gesture, and shows the play button's
 * disabled look. Each selection change compares the human count to a threshold (1, or 2 in the
 * free version) to choose the play button's look, and in the free version shows or hides a buy
 * notice. A touch that begins on the play button owns it through firstTouchID; moving updates its
 * hover state, and releasing over it calls OnStartGame. OnStartGame adds AI players when only one
 * human plays, then raises StartGame.
 */
using UnityEngine;

using System.Collections.Generic;
using HalliGalli.CoreScript;
using Assets.Scenes.Core.Script;
using Assets.Scenes.Core.Script.Utils;
using HalliGalli.PlayerSelectScript;
using Assets.Scenes.Game.Script;
using TouchScript.Gestures.Simple;



public class PlayersScreen : MonoBehaviour
{

    private GameObject PlayButton;
    private GameObject PlayEnabled;
    private GameObject PlayDisabled;
    private GameObject SunBurst;
    private GameObject BackButton;
    private GameObject BuyNotification;

    private UIEventListener buyButton;
    private ParticleSystem headerParticles;
    private List<GameObject> playerAreas;

    

    public event StartGameHandler StartGame;

    public MetaGesture theTouchGesture;
    private UILabel headerLabel;
    /// <summary>
    /// Id of the touch that pressed the play button; -1 means no touch owns it, so only one touch
    /// at a time can press, hover and release the button.
    /// </summary>
    private int firstTouchID = -1;
    /// <summary>
    /// Minimum number of humans needed to start. Start raises it to 2 in the free version, so the
    /// one-human AI path in OnStartGame is never reached there.
    /// </summary>
    private int startGameTreshold = 1;


    void Start()
    {
        // Search walks the whole subtree depth-first, so if a name repeats, the first match wins;
        // a missing name throws when .gameObject is read.
        PlayButton = transform.Search("PlayButton").gameObject;
        PlayEnabled = transform.Search("Enabled").gameObject;
        PlayDisabled = transform.Search("Disabled").gameObject;
        SunBurst = transform.Search("Sunburst").gameObject;

        // Unlike Search, Find only looks at direct children.
        BackButton = transform.Find("BackButton").gameObject;

        // The disabled look stays until OnPlayersSelected first runs.
        NGUITools.SetActive(PlayEnabled, false);
        NGUITools.SetActive(PlayDisabled, true);
        NGUITools.SetActive(SunBurst, false);


        PlayersModel.Instance.SetupPlayers();

        PlayersModel.Instance.OnPlayersSelected += OnPlayersSelected;

        UIEventListener.Get(BackButton).onClick += OnBackToMenu;

        BuyNotification = transform.Search("SinglePlayerBuy").gameObject;
        NGUITools.SetActive(BuyNotification, false);

        // This button sends the player to the store through OnBuyClicked.
        buyButton = BuyNotification.transform.Find("BuyButton").gameObject.GetComponent<UIEventListener>();
        buyButton.onClick += OnBuyClicked;





        // The gesture is added here and removed in OnDestroy; its three events track presses,
        // hovers and releases on the play button by hand.
        theTouchGesture = gameObject.AddComponent<MetaGesture>();
        theTouchGesture.TouchPointBegan += OnTouchBegan;
        theTouchGesture.TouchPointMoved += OnTouchMoved;
        theTouchGesture.TouchPointEnded += OnTouchEnded;


        headerParticles = transform.Search("HeaderBig").Search("Particles").gameObject.particleSystem;


                                    

        // Slot order matters: index i matches player i in PlayersModel.PlayersActive and
        // pRotations[i] in SetPlayerSelectButtons.
        playerAreas = new List<GameObject>();
        playerAreas.Add(transform.Find("Player1").gameObject);
        playerAreas.Add(transform.Find("Player2").gameObject);
        playerAreas.Add(transform.Find("Player3").gameObject);
        playerAreas.Add(transform.Find("Player4").gameObject);

        headerLabel = transform.Find("HeaderBig").transform.Find("Label").GetComponent<UILabel>();

        // This needs headerLabel, so it must run after the lookup above.
        UpdateLabels();

        if (VersionManager.CurrentGameVersion == VersionManager.GameVersion.freeVersion)
            startGameTreshold = 2;

    }



    void OnDestroy()
    {
        UIEventListener.Get(PlayButton).onClick -= OnStartGame;
        UIEventListener.Get(BackButton).onClick -= OnBackToMenu;
        // PlayersModel.Instance is shared, so without this its event would keep calling into this
        // destroyed screen.
        PlayersModel.Instance.OnPlayersSelected -= OnPlayersSelected;

        theTouchGesture.TouchPointBegan -= OnTouchBegan;
        theTouchGesture.TouchPointMoved -= OnTouchMoved;
        theTouchGesture.TouchPointEnded -= OnTouchEnded;

        Destroy(gameObject.GetComponent<MetaGesture>());

    }


    public void UpdateLabels()
    {
        // With the default font, the header uses the orange font and the default color; otherwise
        // it uses the current font and the header color.
        headerLabel.font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackOrange : FontManager.Instance.CurrentFont;
        headerLabel.color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.HeaderColor;

    }

    /// <summary>
    /// Stops the header particles and every player panel; Unpause resumes them in the same order.
    /// </summary>
    public void Pause()
    {
        headerParticles.Pause();
        for (int i = 0; i < playerAreas.Count; i++)
        {
            playerAreas[i].GetComponent<PlayerPanel>().Pause();
        }
    }

    public void Unpause()
    {
        headerParticles.Play();
        for (int i = 0; i < playerAreas.Count; i++)
        {
            playerAreas[i].GetComponent<PlayerPanel>().Unpause();
        }
    }



    /// <summary>
    /// Rotates and places each slot's HumanPlayer and SelectionHuman on a circle around the screen
    /// center. The radius is the distance from the center to the pile rect's x,y minus half a panel
    /// height, and the direction for slot i comes from pRotations[i]. pRotations needs an entry for
    /// each slot.
    /// </summary>
    public void SetPlayerSelectButtons (Rect pPlayingPileRect, List<Quaternion> pRotations)
    {
        Vector2 screenCenter = new Vector2(Core.gameController.playerSelectCamera.pixelWidth / 2f,Core.gameController.playerSelectCamera.pixelHeight / 2f);
        Vector2 vecCenterToTablePile = new Vector2 (pPlayingPileRect.x,pPlayingPileRect.y)
            - screenCenter;

                
                for (int i=0; i<playerAreas.Count; i++)
                {
                    
                    // The Y angle becomes a Z rotation of 90 minus Y: Y=0 gives 90, and Y=90 gives
                    // 0.
                    playerAreas[i].transform.Find("HumanPlayer").rotation
                            = Quaternion.Euler(0,0,90-pRotations[i].eulerAngles.y);



                    // Turns half the sprite's NGUI height into screen pixels. For example, height
                    // 100, camera height 768 and UIRoot active height 768 give 50.
                    float pixelHeightOfHalfSpriteOfPlayerPanel = playerAreas[i].transform.Find("HumanPlayer").GetComponent<UISprite>().height/2f 
                        * (Core.gameController.playerSelectCamera.pixelHeight/(float)NGUITools.FindInParents<UIRoot>(gameObject).activeHeight);
                    


                    // Puts the panel center half a panel closer to the center than the pile. For
                    // example, a pile 300 pixels away and a half panel of 50 give 250.
                    float distance = Vector2.Distance(Vector2.zero, vecCenterToTablePile)-pixelHeightOfHalfSpriteOfPlayerPanel;

                    // The angle z-90 equals -Y. With center (512,384) and distance 250, Y=0 gives
                    // (762,384) and Y=90 gives (512,134).
                    Vector2 anchorOffset = screenCenter + new Vector2(distance*Mathf.Cos(((playerAreas[i].transform.Find("HumanPlayer").rotation).eulerAngles.z-90)*Mathf.Deg2Rad), distance*Mathf.Sin(((playerAreas[i].transform.Find("HumanPlayer").rotation).eulerAngles.z-90)*Mathf.Deg2Rad));

                    playerAreas[i].transform.Find("HumanPlayer").gameObject.GetComponent<UIAnchor>().pixelOffset = anchorOffset;

                    // The selection object gets the same rotation and offset, so it sits over the
                    // panel.
                    playerAreas[i].transform.Find("SelectionHuman").rotation
                            = Quaternion.Euler(0,0,90-pRotations[i].eulerAngles.y);
         
                    playerAreas[i].transform.Find("SelectionHuman").gameObject.GetComponent<UIAnchor>().pixelOffset = anchorOffset;
                }
        
    }

    /// <summary>
    /// Turns every inactive slot into an AI on its panel and collects those slot indices. It then
    /// passes a four-entry difficulty array to the model and the slot list to the AI view.
    /// </summary>
    private void RegisterAIs()
    {

        // Tweak-store builds print the three difficulty presets.
        if (VersionManager.CurrentStore == VersionManager.Stores.Tweak) {
            print (AIModel.difficultySettings[AIDifficulty.Easy].ToString());

            print (AIModel.difficultySettings[AIDifficulty.Normal].ToString());

            print (AIModel.difficultySettings[AIDifficulty.Hard].ToString());
        }

        List<int> AIPlayerRawIndices = new List<int>();
        bool[] playerActivity = PlayersModel.Instance.PlayersActive;
        for (int i = 0; i < playerActivity.Length; i++)
        {
            if (!playerActivity[i])
            {
                playerAreas[i].GetComponent<PlayerPanel>().OnAIPlayerClick(Core.gameController.gameObject);
                AIPlayerRawIndices.Add(i);
            }
        }
        // Indexed by raw slot 0–3; entries for human slots keep default(AIDifficulty) outside the
        // Tweak store.
        AIDifficulty[] AIPlayerDifficulties = new AIDifficulty[4];

        if (VersionManager.CurrentStore == VersionManager.Stores.Tweak) {
            // In the Tweak store, all four entries come from TweakSettings, whether a slot is
            // human or AI.
            AIPlayerDifficulties = new AIDifficulty[] {TweakSettings.aiDifficulties[0],TweakSettings.aiDifficulties[1],TweakSettings.aiDifficulties[2],TweakSettings.aiDifficulties[3]};
        }
        else {
            foreach (int i in AIPlayerRawIndices)
            {
                AIPlayerDifficulties[i] = AIDifficulty.Normal;
            }
        }
        
        PlayersModel.Instance.RegisterAIs(AIPlayerDifficulties);
        AIsView.Instance.Init(AIPlayerRawIndices);
    }


    private void OnTouchBegan(object sender, MetaGestureEventArgs data)
    {

        // A touch can press the button only while enough humans are selected and no other touch
        // owns it. The ray must hit the active button's collider within 15 units.
        if (PlayersModel.Instance.NumberOfHumans >= startGameTreshold && firstTouchID == -1)
            {
                Ray ray = Core.gameController.playerSelectCamera.ScreenPointToRay(data.TouchPoint.Position);
                RaycastHit hit;
                if (PlayButton.activeSelf && PlayButton.GetComponent<Collider>().Raycast(ray, out hit, 15f))
                {
                    PlayButton.GetComponent<UIButton>().OnPress(true);

                    // Other touches are ignored until this one ends.
                    firstTouchID = data.TouchPoint.Id;

                }
             
            }

    }

    private void OnTouchMoved(object sender, MetaGestureEventArgs data)
    {
        // Only the owning touch changes hover, as it moves on and off the button.
        if (PlayersModel.Instance.NumberOfHumans >= startGameTreshold && data.TouchPoint.Id == firstTouchID)
        {

                Ray ray = Core.gameController.playerSelectCamera.ScreenPointToRay(data.TouchPoint.Position);
                RaycastHit hit;
                if (PlayButton.GetComponent<Collider>().Raycast(ray, out hit, 15f))
                {
                    PlayButton.GetComponent<UIButton>().OnHover(true);

                }
                else
                {
                    PlayButton.GetComponent<UIButton>().OnHover(false);
                }
        }
    }


    private void OnTouchEnded(object sender, MetaGestureEventArgs data)
    {

        // The owning touch is released even when the humans dropped below the threshold meanwhile;
        // OnStartGame checks the threshold itself.
        if (data.TouchPoint.Id == firstTouchID)
        {
            Ray ray = Core.gameController.playerSelectCamera.ScreenPointToRay(data.TouchPoint.Position);
            RaycastHit hit;
            // The game starts only if the release point is still over the active button.
            if (PlayButton.activeSelf && PlayButton.GetComponent<Collider>().Raycast(ray, out hit, 15f))
            {
                OnStartGame(gameObject);
   
            }
            // The button is un-pressed and ownership freed either way, so a new touch can press
            // again.
            PlayButton.GetComponent<UIButton>().OnPress(false);
            firstTouchID = -1;
        }
        
    }
    /// <summary>
    /// With exactly one human, the free slots are filled with AIs before StartGame is raised; two
    /// to four humans start without AIs. After that, the play count is stored as Core.timesPlayed +
    /// 1 and the start sound plays.
    /// </summary>
    private void OnStartGame(GameObject go)
    {
        if (PlayersModel.Instance.NumberOfHumans >= startGameTreshold)
        {

            switch (PlayersModel.Instance.NumberOfHumans)
            {
                case 1:
                    RegisterAIs();
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                default:

                    break;
            }


            OnGameStarted(this, new System.EventArgs());
            Core.preferenceController.TimesPlayed = Core.timesPlayed + 1;
            Core.soundController.playSoundEffect(SoundController.SoundEffect.PlayerSelectStartButton);
        }
    }



    /// <summary>
    /// Runs on each selection change: only one of the enabled and disabled play looks is shown,
    /// based on the threshold, and the sunburst stays hidden.
    /// </summary>
    private void OnPlayersSelected()
    {
        NGUITools.SetActive(PlayEnabled, PlayersModel.Instance.NumberOfHumans >= startGameTreshold);
        NGUITools.SetActive(PlayDisabled, PlayersModel.Instance.NumberOfHumans < startGameTreshold);
        NGUITools.SetActive(SunBurst, false);

        // Shows the notice if it is hidden and exactly one human is selected; any call while it is
        // visible hides it.
        if (VersionManager.CurrentGameVersion == VersionManager.GameVersion.freeVersion)
        {
            if (PlayersModel.Instance.NumberOfHumans == 1 && BuyNotification.activeSelf == false)
                NGUITools.SetActive(BuyNotification, true);
            else if (BuyNotification.activeSelf == true)
                NGUITools.SetActive(BuyNotification, false);
        }


    }




    /// <summary>
    /// The back button returns to the menu scene.
    /// </summary>
    private void OnBackToMenu(GameObject go)
    {
        Core.sceneController.LoadScene(SceneController.MENU_SCENE);
    }




    public delegate void StartGameHandler(object sender, System.EventArgs data);

    /// <summary>
    /// Raises StartGame with this screen as sender, ignoring the sender passed in; does nothing
    /// when no one has subscribed.
    /// </summary>
    public void OnGameStarted(object sender, System.EventArgs data)
    {
        if (StartGame != null)
        {
            StartGame(this, data);

        }
    }

    
    
    /// <summary>
    /// The buy notice's button opens the store.
    /// </summary>
    private void OnBuyClicked(GameObject go)
    {
        VersionManager.GoToStore();
    }

}
