using UnityEngine;

namespace HalliGalli.CoreScript
{
    /// <summary>
    /// Scene switching: a scene is preloaded through the Loading scene, which loads it without
    /// activating it and switches to it once it is ready.
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        #region Scene names:
        public const string INTRO_SCENE = "Intro";
        public const string LOADING_SCENE = "Loading";
        public const string MENU_SCENE = "Menu";
        public const string GAME_SCENE = "Game";
        #endregion

        /// <summary>
        /// Unity stops an async load at 0.9 until allowSceneActivation is set.
        /// </summary>
        private const float READY_PROGRESS = 0.9f;

        private string sceneToLoad;
        private AsyncOperation asyncOperation;

        #region Properties:
        /// <summary>
        /// True from LoadSceneAsync until the scene is loaded and waits for ActivateScene.
        /// </summary>
        public bool IsLoadingScene {
            get { return asyncOperation.progress < READY_PROGRESS; }
        }

        /// <summary>
        /// 0..1 while IsLoadingScene, where 1 means ready to activate.
        /// </summary>
        public float AsyncProgress {
            get { return asyncOperation.progress / READY_PROGRESS; }
        }
        #endregion

        #region Methods:
        /// <summary>
        /// Remembers pScene and opens the Loading scene, which loads it.
        /// </summary>
        public void PreloadScene(string pScene) {
            sceneToLoad = pScene;
            Application.LoadLevel(LOADING_SCENE);
        }

        /// <summary>
        /// Starts loading the remembered scene without activating it (the Loading scene's Start).
        /// </summary>
        public void LoadSceneAsync() {
            asyncOperation = Application.LoadLevelAsync(sceneToLoad);
            asyncOperation.allowSceneActivation = false;
        }

        /// <summary>
        /// Switches to the scene loaded by LoadSceneAsync.
        /// </summary>
        public void ActivateScene() {
            asyncOperation.allowSceneActivation = true;
        }

        /// <summary>
        /// Loads pScene at once, without the Loading scene.
        /// </summary>
        public void LoadScene(string pScene) {
            Application.LoadLevel(pScene);
        }
        #endregion
    }
}
