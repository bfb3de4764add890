/*
 * Builds the example's two scenes in code, the way the editor would. Register installs one builder
 * per scene name with SceneManager, which runs that builder when its scene loads. Splash gets the
 * scene loader with a transparent logo, plus the save handler and save controller. MainScene
 * creates the social, UI, analytics, ads, purchase, audio and game-step objects and links them
 * through public fields. The UI prefab comes from one builder made of small helpers, with private
 * serialized handler fields filled by reflection.
 */
using System.Reflection;
using DraraTra;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DraraTraExample
{
	/// <summary>
	/// The scenes, the UI prefab and the assets of the example game, as the Unity editor would hold
	/// them: Splash (the scene loader with its logo, and the save controller) and MainScene (the
	/// services, the controllers, the audio and the game).
	/// </summary>
	public static class ExampleScenes
	{
		/// <summary>The file the game's data is saved in.</summary>
		public static string saveFile = "draratra-save.txt";

		public static void Register()
		{
			// The platform is set before any scene is registered or loaded, so every component
			// built later sees Android.
			Application.platform = RuntimePlatform.Android;
			SceneManager.RegisterScene("Splash", BuildSplash);
			SceneManager.RegisterScene("MainScene", BuildMainScene);
		}

		private static void BuildSplash()
		{
			GameObject loader = new GameObject("RRSceneLoader");
			RRSceneLoader sceneLoader = loader.AddComponent<RRSceneLoader>();
			GameObject logo = Ui("Logo", loader.transform);
			Image logoImage = logo.AddComponent<Image>();
			// Alpha 0 makes the logo start fully transparent; the loader is given the logo's
			// RRTweenAlpha on the next line.
			logoImage.color = new Color(1f, 1f, 1f, 0f);
			sceneLoader.tweenAlpha = logo.AddComponent<RRTweenAlpha>();

			GameObject save = new GameObject("SaveController");
			// The path is copied when Splash is built, so saveFile must already hold its final
			// value by then. A later change does not reach this handler.
			save.AddComponent<ExampleSaveDataHandler>().saveFile = saveFile;
			save.AddComponent<SaveController>();
		}

		private static void BuildMainScene()
		{
			GameObject services = new GameObject("RRSocial");
			services.tag = "RRSocial";
			// These achievement ids are the same keys ExampleData creates in AddAchievements.
			services.AddComponent<OnlineServicesStandIn>().achievementIds = new string[] { ExampleData.ACHIEVEMENT_SCORE_10, ExampleData.ACHIEVEMENT_PLAYS_5 };

			UIController uiController = new GameObject("UIController").AddComponent<UIController>();
			uiController.UIPrefab = EngineLoop.BuildPrefab(BuildUIPrefab);
			uiController.firstHalfShareText = "I scored";
			uiController.secondHalfShareText = "points in the DraraTra example!";
			uiController.playStoreLink = "https://play.example.invalid/draratra";
			uiController.appStoreLink = "https://apps.example.invalid/draratra";
			uiController.printLog = true;

			GameObject social = new GameObject("SocialController");
			SocialController socialController = social.AddComponent<SocialController>();
			// Each handler sits on the same object as the controller that uses it and is linked
			// through a field.
			socialController.rrAchievementHandler = social.AddComponent<ExampleAchievementHandler>();
			socialController.rrLeaderboardHandler = social.AddComponent<RRLeaderboardHandler>();

			GameObject analytics = new GameObject("AnalyticsController");
			analytics.AddComponent<AnalyticsController>().rrAnalyticsScoreHandler = analytics.AddComponent<ExampleAnalyticsScoreHandler>();

			GameObject ads = new GameObject("AdsController");
			DefaultAdsHandler adsHandler = ads.AddComponent<DefaultAdsHandler>();
			adsHandler.playsBeforeInterstitial = 3;
			adsHandler.secondsBeforeInterstial = 20f;
			ads.AddComponent<AdsController>().adsHandler = adsHandler;

			new GameObject("InAppPurchaseController").AddComponent<InAppPurchaseController>();

			ClipsLibrary library = ScriptableObject.CreateInstance<ClipsLibrary>();
			// Order matters: the audio elements below take clipsList[0] as the click and
			// clipsList[1] as the music.
			library.clipsList.Add(BlankClip("click", 0.2f));
			library.clipsList.Add(BlankClip("music", 30f));
			AudioLogic audioLogic = new GameObject("AudioLogic").AddComponent<AudioLogic>();
			audioLogic.clipsLibrary = library;
			audioLogic.maxAudioSources = 4;

			RRAudioHandler audioHandler = new GameObject("RRAudioHandler").AddComponent<RRAudioHandler>();
			// RRAudioHandler matches elements by AudioSourceType, so audio_One plays the click and
			// audio_Two the music. audio_One is also the button sound type given to the UI handler
			// below.
			audioHandler.audioElements = new AudioElement[] {
				Element("click", AudioSourceType.audio_One, library.clipsList[0].audioClip, false),
				Element("music", AudioSourceType.audio_Two, library.clipsList[1].audioClip, true)
			};

			GameObject game = new GameObject("RRGameStepController");
			RRGameStepController gameStepController = game.AddComponent<RRGameStepController>();
			gameStepController.rrGameplay = game.AddComponent<ExampleGameplay>();
			gameStepController.rrAudioHandler = audioHandler;
			gameStepController.printLog = true;
		}

		/// <summary>Missing sound is a blank placeholder of the given length.</summary>
		private static ClipAudio BlankClip(string name, float seconds)
		{
			ClipAudio clip = ScriptableObject.CreateInstance<ClipAudio>();
			clip.clipName = name;
			// The sample count is seconds times the 8000 Hz rate, on one channel: 0.2 s gives 1600
			// samples and 30 s gives 240000.
			clip.audioClip = AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
			return clip;
		}

		private static AudioElement Element(string name, AudioSourceType sourceType, AudioClip clip, bool music)
		{
			AudioElement element = new AudioElement();
			element.name = name;
			element.sourceTipe = sourceType;
			element.audioClip = clip;
			element.music = music;
			// Loop follows the music flag, so the music repeats and the click plays once. The same
			// flag routes the sound to the Music channel in RRAudioHandler.
			element.loop = music;
			return element;
		}

		private static GameObject BuildUIPrefab()
		{
			GameObject root = Ui("UI", null);
			RRUnityUIHandler handler = root.AddComponent<RRUnityUIHandler>();
			Sprite musicOn = Blank("music_on"), musicOff = Blank("music_off"), soundOn = Blank("sound_on"), soundOff = Blank("sound_off");

			// The main and in-game panels are plain, so the handler gets the returned object
			// itself.
			Transform main = Panel("MainUI", root.transform, false);
			handler.mainUI = main.gameObject;
			Text menuBest = Label("BestScore", main, "0");
			Button(main, "Play", handler.OnButtonPlay);
			Button menuMusic = Button(main, "Music", handler.OnButtonMusic);
			Button menuSound = Button(main, "Sound", handler.OnButtonSound);
			Button(main, "MusicSound", handler.OnButtonSoundMusic);
			Button(main, "Leaderboards", handler.OnButtonShowLeaderboards).tag = RRKeys.TAG_SOCIAL_BUTTON;
			Button(main, "Achievements", handler.OnButtonShowAchievements).tag = RRKeys.TAG_SOCIAL_BUTTON;
			Button(main, "RemoveAds", handler.OnButtonInAppPurchaseNGUI);
			Button(main, "Restore", handler.OnButtonRestorePurchase);
			Button(main, "DeletePurchases", handler.OnButtonDeletePurchase);
			Button(main, "Rate", handler.OnButtonRate);

			Transform inGame = Panel("InGameUI", root.transform, false);
			handler.inGameUI = inGame.gameObject;
			Text score = Label("Score", inGame, "0");
			Button(inGame, "Pause", handler.OnButtonPause);

			Transform pause = Panel("PauseUI", root.transform, true);
			// Pause, recap and checkpoint panels slide, so Panel returns their inner content
			// object. The handler is given its parent, the object that carries RRTweenSlide.
			handler.pauseUI = pause.parent.gameObject;
			Button(pause, "Resume", handler.OnButtonResume);
			Button(pause, "Menu", handler.OnButtonMainMenu);
			Button pauseMusic = Button(pause, "Music", handler.OnButtonMusic);
			Button pauseSound = Button(pause, "Sound", handler.OnButtonSound);

			Transform recap = Panel("RecapUI", root.transform, true);
			handler.recapUI = recap.parent.gameObject;
			Text finalScore = Label("FinalScore", recap, "0");
			Text recapBest = Label("RecapBestScore", recap, "0");
			Button(recap, "Play", handler.OnButtonPlay);
			Button(recap, "Menu", handler.OnButtonMainMenu);
			Button(recap, "Share", handler.OnButtonShareMedia);
			Button(recap, "Leaderboards", handler.OnButtonShowLeaderboards).tag = RRKeys.TAG_SOCIAL_BUTTON;
			Button(recap, "Achievements", handler.OnButtonShowAchievements).tag = RRKeys.TAG_SOCIAL_BUTTON;
			Button(recap, "MusicSound", handler.OnButtonSoundMusic);
			Button(recap, "RemoveAds", handler.OnButtonInAppPurchaseNGUI);

			Transform checkpoint = Panel("CheckpointProposalUI", root.transform, true);
			handler.checkpointProposalUI = checkpoint.parent.gameObject;
			Label("Offer", checkpoint, "Watch a video to continue?");
			CheckpointButton(checkpoint, "Continue", handler, true);
			// Each answer to the offer is its own CheckpointButton with a fixed bool: true for
			// Continue, false for NoThanks.
			CheckpointButton(checkpoint, "NoThanks", handler, false);
			Button(checkpoint, "Menu", handler.OnButtonMainMenu);

			GameObject countdown = Ui("ContinueCountdownUI", root.transform);
			countdown.SetActive(false);
			handler.continueCountdownUI = countdown;
			RRTweenCountdown tweenCountdown = countdown.AddComponent<RRTweenCountdown>();
			tweenCountdown.countdownText = Label("Countdown", countdown.transform, "");
			tweenCountdown.notifyObject = root;
			// The countdown reports its end by a method name on root, given as a string the
			// compiler does not check.
			tweenCountdown.notifyMethod = "ContinueCountdownEndRequest";

			handler.gameScoretext = new Text[] { score };
			// The best score appears both in the main menu and in the recap, so both labels are
			// listed.
			handler.highestScoretext = new Text[] { menuBest, recapBest };
			handler.endGameScoreText = new Text[] { finalScore };
			// Private [SerializeField] fields, set as the inspector sets them.
			SetField(handler, "buttonUISound", AudioSourceType.audio_One);
			// The music and sound buttons appear in the main menu and in the pause panel, so each
			// sprite pair is listed once for each copy.
			SetField(handler, "musicImageComponents", new ImageComponentElement[] { Images(menuMusic, musicOn, musicOff), Images(pauseMusic, musicOn, musicOff) });
			SetField(handler, "soundImageComponents", new ImageComponentElement[] { Images(menuSound, soundOn, soundOff), Images(pauseSound, soundOn, soundOff) });
			return root;
		}

		private static GameObject Ui(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			// Every UI object gets a RectTransform, and that is how Program.Show finds it.
			go.AddComponent<RectTransform>();
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>An inactive panel; a sliding one holds its content in one child, which is returned.</summary>
		private static Transform Panel(string name, Transform parent, bool slide)
		{
			GameObject panel = Ui(name, parent);
			panel.SetActive(false);
			if (!slide)
				return panel.transform;
			panel.AddComponent<RRTweenSlide>();
			// The content child is named by replacing UI with Panel, so PauseUI holds PausePanel.
			return Ui(name.Replace("UI", "Panel"), panel.transform).transform;
		}

		private static Text Label(string name, Transform parent, string text)
		{
			Text label = Ui(name, parent).AddComponent<Text>();
			label.text = text;
			return label;
		}

		private static Button Button(Transform parent, string name, UnityAction onClick)
		{
			GameObject go = Ui(name, parent);
			// The Image is added before the Button because Images reads it for the music and sound
			// buttons, and Program.Show reads its sprite for every button.
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			button.onClick.AddListener(onClick);
			return button;
		}

		private static void CheckpointButton(Transform parent, string name, RRUIHandler handler, bool result)
		{
			GameObject go = Ui(name, parent);
			go.AddComponent<Image>();
			// A Button listener takes no argument, so the bool rides on a CheckpointButton
			// component whose OnClick passes it along.
			CheckpointButton binder = go.AddComponent<CheckpointButton>();
			binder.rrUIHandler = handler;
			binder.result = result;
			go.AddComponent<Button>().onClick.AddListener(binder.OnClick);
		}

		/// <summary>Missing art is a blank placeholder.</summary>
		private static Sprite Blank(string name)
		{
			Sprite sprite = new Sprite();
			sprite.name = name;
			return sprite;
		}

		private static ImageComponentElement Images(Button button, Sprite enabled, Sprite disabled)
		{
			ImageComponentElement element = new ImageComponentElement();
			element.imageComponent = button.GetComponent<Image>();
			// The image starts on the enabled sprite.
			element.imageComponent.sprite = enabled;
			element.enabledSprite = enabled;
			element.disabledSprite = disabled;
			return element;
		}

		private static void SetField(object target, string name, object value)
		{
			// Only private instance fields are looked up. A name that matches no field makes
			// GetField return null, and the SetValue call then throws.
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}
	}
}
