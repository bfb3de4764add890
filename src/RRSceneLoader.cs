using UnityEngine;
using DraraTra;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades a logo in, loads sceneName, fades the logo out, then gives control back to the UI and
/// destroys itself.
/// </summary>
public class RRSceneLoader : IZSingleton<RRSceneLoader>{

	public string sceneName = "MainScene";
    public DraraTra.RRTweenAlpha tweenAlpha;
    private AsyncOperation op;

	private bool loadingMainScene = false;
	private bool mainSceneLoaded = false;
    private bool deactivateMenuUI = false;
	private bool canDestroy = false;

	public float _startDelay = 0.5f;
	public float _minTimeLogoShown = 1f;

	// Use this for initialization
	void Start () {
		RRInternetState myState = IZSingleton<RRInternetManager>.Instance.InternetState;

		if(tweenAlpha != null){
			tweenAlpha.StartTweenForward(_startDelay);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(canDestroy){
			DestroyImmediate(this.gameObject);
		}

		// Loading starts once, only after save data is loaded and the logo, if any, has finished
		// fading in.
		bool loadThingsFirst = IZSingleton<DraraTra.SaveController>.Instance.loaded && !loadingMainScene && (tweenAlpha == null || tweenAlpha.isTweenForwardDone);

		if(loadThingsFirst){
			loadingMainScene = true;
			op = SceneManager.LoadSceneAsync(sceneName);
		}

		if(loadingMainScene){
			// The scene is made active only once the async load reports done.
			if((op != null) && op.isDone && !mainSceneLoaded && (tweenAlpha == null || tweenAlpha.isTweenForwardDone)){
				mainSceneLoaded = true;
				Scene mainScene = SceneManager.GetSceneByName(sceneName);
				SceneManager.SetActiveScene(mainScene);
			}
		}

		//da qui parte il menu per comparire
		bool isMainSceneActive = SceneManager.GetSceneByName(sceneName) == SceneManager.GetActiveScene();

		// Menu UI is disabled while the logo fades out. _minTimeLogoShown is passed to the
		// backward tween.
		if(isMainSceneActive && !deactivateMenuUI && (tweenAlpha == null || tweenAlpha.isTweenForwardDone)){
			 IZSingleton<DraraTra.UIController>.Instance.EnableUIController(false);	

			//i'll Wait _minTimeLigoShown
			if(tweenAlpha != null) tweenAlpha.StartTweenBackward(_minTimeLogoShown);
            deactivateMenuUI = true;
		}
		// UI is re-enabled, and the object is destroyed at the top of the next Update; with no logo,
		// that follows the menu UI's disabling at once.
		if(deactivateMenuUI && (tweenAlpha == null || tweenAlpha.isTweenBackwardDone)){
            IZSingleton<DraraTra.UIController>.Instance.EnableUIController(true);
            canDestroy = true;
		}
    }
}
