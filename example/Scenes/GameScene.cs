using System.Collections.Generic;
using UnityEngine;
using TouchScript.InputSources;
using TouchScript.Debugging;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using Assets.Scenes.Game.Script;

namespace Example.Scenes
{
	public static partial class Scenes
	{
		/// <summary>Height of PlayCamera above the table (SCENES.md 4.2: the drag symbol's 15-unit rays must reach the pile corners).</summary>
		public const float PLAY_CAMERA_HEIGHT = 8f;

		static readonly string[] CORNERS = { "TL", "TR", "BR", "BL" };
		static readonly float[] CORNER_X = { -1, 1, 1, -1 };
		static readonly float[] CORNER_Z = { 1, 1, -1, -1 };

		/// <summary>
		/// SCENES.md 2.4: the table (XZ plane at the origin, seen by PlayCamera from straight above), the
		/// four NGUI roots with their cameras, the models and views. Objects are made in the Start order
		/// of SCENES.md 1.4: GameInitializer first, PlayersScreen and the seats, the result and pause
		/// panels, the bell, ..., CardsView last. Every camera and looked-up object starts active.
		/// </summary>
		public static void Game()
		{
			Build.Obj("GameInitializer", null).AddComponent<GameInitializer>();

			GameObject playCamera = Build.World("PlayCamera", null, new Vector3(0, PLAY_CAMERA_HEIGHT, 0), new Vector3(90, 0, 0));
			Camera play = playCamera.AddComponent<Camera>();
			play.fieldOfView = 60;
			play.nearClipPlane = 0.3f;
			play.farClipPlane = 100f;

			Camera selectCamera, winCamera, pauseCamera, hudCamera;
			GameObject selectRoot = Build.UIRoot("PlayerSelectRoot", "PlayerSelectCamera", 1, 2, true, out selectCamera);
			GameObject winRoot = Build.UIRoot("WinRoot", "WinCamera", 2, 3, true, out winCamera);
			GameObject pauseRoot = Build.UIRoot("PauseRoot", "PauseCamera", 3, 4, true, out pauseCamera);
			GameObject hudRoot = Build.UIRoot("HUDRoot", "UICamera", 4, 1, false, out hudCamera);

			GameUI.PlayerSelect(selectRoot, selectCamera);
			GameUI.Won(winRoot, winCamera);
			GameUI.Pause(pauseRoot, pauseCamera);
			GameObject right, wrong;
			UILabel[] rightLabels, wrongLabels;
			GameUI.Hud(hudRoot, out right, out rightLabels, out wrong, out wrongLabels);

			GameObject table = Build.Obj("Table", null);
			GameObject plane = Build.Obj("TablePlane", table);
			Build.Box(plane, new Vector3(100, 0, 100));

			Bell(table, right, rightLabels, wrong, wrongLabels);
			CardMaterials materials = CardMaterialsObject();
			TableDecor(table, materials.EmptyCardStack_Default);

			GameObject touch = Build.Obj("TouchScriptObject", null);
			touch.AddComponent<MouseInput>();
			touch.AddComponent<TouchDebugger>();

			Build.Obj("PopUpContainer", null).AddComponent<PopUpContainer>();
			GameObject shadows = Build.Obj("CardStackShadows", null);
			GameObject indicators = Build.Obj("ActivePlayerIndicators", null);
			indicators.AddComponent<ActivePlayerIndicatorHandler>().activePlayerIndicatorPrefab = GamePrefabs.ActivePlayerIndicator();

			DealCardsAnimation deal = Build.Obj("DealCardsAnimation", null).AddComponent<DealCardsAnimation>();
			deal.CardDistributionPrefab = GamePrefabs.CardDistribution();
			deal.cardDistributionObjects = new List<GameObject>();
			deal.START_DELAY = 0.2f;

			Build.Obj("AIModelObject", null);
			Build.Obj("PlayersModelObj", null).AddComponent<PlayersModel>().aiPrefab = GamePrefabs.AI();
			Build.Obj("GameModelObj", null).AddComponent<GameModel>();
			Build.Obj("CardsModelObj", null).AddComponent<CardsModel>();
			AIsView aisView = Build.Obj("AIsViewObj", null).AddComponent<AIsView>();
			aisView.handVisualPrefab = GamePrefabs.Hand();
			aisView.aiViews = new List<AIView>();
			Backgrounds(table);

			CardsView cardsView = Build.Obj("CardsViewObject", null).AddComponent<CardsView>();
			cardsView.textPopUpPrefab = GamePrefabs.TextPopUp();
			cardsView.cardPrefab = GamePrefabs.Card();
			cardsView.textPrefab = GamePrefabs.CardText();
			cardsView.planeColliderObject = plane;
			cardsView.activePlayerIndicatorsWrapper = indicators;
			cardsView.cardStackShadowPrefab = GamePrefabs.StackShadow();
			cardsView.cardStackShadowsWrapper = shadows;
			cardsView.cardViews = new List<CardView>();
			deal.cardsView = cardsView;
		}

		/// <summary>TheBell at the table centre with its dead zone, the flash and the prefabs it spawns.</summary>
		static void Bell(GameObject pTable, GameObject pRight, UILabel[] pRightLabels, GameObject pWrong, UILabel[] pWrongLabels)
		{
			GameObject deadZone = Build.World("DeadZoneObj", pTable, new Vector3(0, 0.01f, 0), new Vector3(90, 0, 0));
			deadZone.transform.localScale = new Vector3(2.4f, 2.4f, 1);
			Build.Renderer(deadZone, Build.Quad(), Build.Mat("DeadZone", Color.white));
			deadZone.AddComponent<DeadZone>();

			GameObject bell = Build.World("TheBell", pTable, new Vector3(0, 0.3f, 0), Vector3.zero);
			Build.Box(bell, new Vector3(1.2f, 0.6f, 1.2f));
			Build.Renderer(bell, Build.Cube(), Build.Mat("Bell", Color.white));
			SimpleBellScript script = bell.AddComponent<SimpleBellScript>();
			script.dragSymbol = GamePrefabs.DragSymbol();
			script.BellPulseParticles = GamePrefabs.Burst("BellPulse", false);
			script.fpv = GamePrefabs.Fpv();
			script.deadZone = deadZone;
			script.bellPulseRightPrefab = GamePrefabs.Burst("BellPulseRight", true);
			script.bellInstructionsRight = pRight;
			script.bellInstructionsTopTextRight = pRightLabels[0];
			script.bellInstructionsBotTextRight = pRightLabels[1];
			script.bellInstructionsWrong = pWrong;
			script.bellInstructionsTopTextWrong = pWrongLabels[0];
			script.bellInstructionsBotTextWrong = pWrongLabels[1];
			script.dragSymbolIsOnStage = false;
		}

		/// <summary>
		/// What lies on the table, below the cards (SCENES.md 4.1): the red/green flash, the corner glows,
		/// the empty-stack graphics, the counter balloons and the NGUI counter labels (placed by CardsView).
		/// </summary>
		static void TableDecor(GameObject pTable, Material pEmptyStack)
		{
			Build.TableQuad("Penalty_glowRed", pTable, new Vector3(0, 3f, 0), new Vector2(20, 12), Build.Mat("Penalty_glowRed", new Color(0, 0, 0, 0)));
			for (int i = 0; i < 4; i++)
			{
				Build.TableQuad("Glow_" + CORNERS[i], pTable, new Vector3(CORNER_X[i] * 4.5f, -0.02f, CORNER_Z[i] * 2.5f), new Vector2(9, 5),
					Build.Mat("Glow_" + CORNERS[i], new Color(1, 1, 1, 0)));
			}

			for (int i = 1; i <= 4; i++)
			{
				GameObject stack = Build.Obj("EmptyCardStack_P" + i, pTable);
				GameObject graphic = Build.Obj("Graphic", stack, -0.9f, 0, 0);
				graphic.transform.localRotation = Quaternion.Euler(90, 0, 0);
				graphic.transform.localScale = new Vector3(1.8f, 1.2f, 1);
				Build.Renderer(graphic, Build.Quad(), pEmptyStack);

				Build.TableQuad("cardCounterBalloon_P" + i, pTable, Vector3.zero, new Vector2(0.5f, 0.5f), Build.Mat("CounterBalloon", Color.white));
			}

			GameObject counters = Build.Obj("CardCounters", pTable);
			Build.Panel(counters);
			for (int i = 1; i <= 4; i++)
			{
				UILabel counter = Build.Label(counters, "cardCounterTextNGUI_P" + i, "0", false);
				counter.transform.localRotation = Quaternion.Euler(90, 0, 0);
				counter.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			}
		}

		/// <summary>The corner backgrounds (below everything), their textures and PlayersBGView.</summary>
		static void Backgrounds(GameObject pTable)
		{
			BGTextures textures = Build.Obj("BGTexturesObj", null).AddComponent<BGTextures>();
			string[] kinds = { "Red", "Blue", "Purple", "Green", "NoPlayer", "GameOver" };
			foreach (string corner in CORNERS)
			{
				foreach (string kind in kinds)
				{
					Build.Set(textures, corner + "_" + kind, Build.Tex(corner + "_" + kind));
				}
			}
			textures.debugFillTex = Build.Tex("debugFillTex");

			Component view = Build.AddByName(Build.Obj("PlayersBGViewObj", null), "HalliGalli.GameScript.PlayersBGView");
			for (int i = 0; i < 4; i++)
			{
				Texture2D noPlayer = (Texture2D)typeof(BGTextures).GetField(CORNERS[i] + "_NoPlayer").GetValue(textures);
				GameObject quad = Build.TableQuad("BG_" + CORNERS[i], pTable, new Vector3(CORNER_X[i] * 4.5f, -0.06f, CORNER_Z[i] * 2.5f), new Vector2(9, 5),
					Build.Mat("BG_" + CORNERS[i], Color.white, noPlayer));
				Build.Set(view, "BG_" + CORNERS[i], quad);
			}
		}

		/// <summary>CardMaterials: the back, 20 faces A1..D5 and the two empty-stack looks (the game-over one with its own texture).</summary>
		static CardMaterials CardMaterialsObject()
		{
			CardMaterials materials = Build.Obj("CardMaterialsObj", null).AddComponent<CardMaterials>();
			materials.back = Build.Mat("back", Color.white, Build.Tex("back"));
			foreach (string suit in new string[] { "A", "B", "C", "D" })
			{
				for (int rank = 1; rank <= 5; rank++)
				{
					Build.Set(materials, suit + rank, Build.Mat(suit + rank, Color.white, Build.Tex(suit + rank)));
				}
			}
			materials.EmptyCardStack_Default = Build.Mat("EmptyCardStack_Default", Color.white, Build.Tex("EmptyCardStack_Default"));
			materials.EmptyCardStack_GameOver = Build.Mat("EmptyCardStack_GameOver", Color.white, Build.Tex("EmptyCardStack_GameOver"));
			return materials;
		}
	}
}
