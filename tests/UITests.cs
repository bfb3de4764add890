/*
 * Builds UI objects inside each test and drives the tween, countdown, slide and fade components on
 * them, advancing the engine loop by simulated seconds or single frames. The last test drives the
 * panel handler of the running example instead. Objects get a RectTransform so positions can be
 * read as anchored positions. Receiver is the message target whose call count shows that a
 * notifier or countdown has finished.
 */
using DraraTra;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Counts the messages that a tween or countdown sends it.</summary>
public class Receiver : MonoBehaviour {
    /// <summary>
    /// Done is reached by its name through notifiers, takes no arguments and only counts. Tests
    /// loop frames until calls is no longer 0.
    /// </summary>
    public int calls;
    void Done() { calls++; }
}

public class UITests : EngineTest {
    /// <summary>
    /// SetParent with false keeps the child's local values, so a child placed under a parent starts
    /// at anchored position zero.
    /// </summary>
    private static GameObject Ui(string name, GameObject parent = null) {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    private static Vector2 At(GameObject go) { return ((RectTransform)go.transform).anchoredPosition; }

    /// <summary>
    /// A white image at the given alpha lets fades be checked through color.a.
    /// </summary>
    private static Image Graphic(GameObject go, float alpha) {
        Image image = go.AddComponent<Image>();
        image.color = new Color(1f, 1f, 1f, alpha);
        return image;
    }

    [Fact]
    public void TweenAlphaAndPosition1ForwardAndBackward() {
        GameObject go = Ui("logo");
        Image image = Graphic(go, 0f);
        image.raycastTarget = false;
        Button button = go.AddComponent<Button>();
        button.interactable = false;
        RRTweenAlpha alpha = go.AddComponent<RRTweenAlpha>();
        alpha.forwardLen = 0.5f;
        alpha.changeInteractable = true;
        alpha.changeRaycastTarget = true;
        alpha.StartTweenForward();
        EngineLoop.Run(0.25f);
        // A quarter second into a 0.5 s fade, alpha is about 0.5. At 0.55 s it is 1. Because both
        // change flags are set, the raycast target and the button's interactivity are also turned
        // on.
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        Assert.False(alpha.isTweenForwardDone);
        EngineLoop.Run(0.3f);
        Assert.Equal(1f, image.color.a);
        Assert.True(alpha.isTweenForwardDone && image.raycastTarget && button.interactable);
        // The argument holds the backward fade off at first, so alpha is still 1 at 0.45 s. By
        // 1.55 s it has reached 0, with both flags turned off again.
        alpha.StartTweenBackward(0.5f);
        EngineLoop.Run(0.45f);
        Assert.Equal(1f, image.color.a);
        EngineLoop.Run(1.1f);
        Assert.Equal(0f, image.color.a);
        Assert.True(alpha.isTweenBackwardDone);
        Assert.False(image.raycastTarget || button.interactable);

        RRTweenPosition1 position = go.AddComponent<RRTweenPosition1>();
        position.forwardLen = 0.5f;
        position.backwardLen = 0.5f;
        position.targetPosition = new Vector2(100f, 50f);
        // The forward move waits 0.2 s, so the object is unmoved at 0.15 s and at (100, 50) by
        // 0.85 s. The backward move returns it to zero within 0.6 s.
        position.StartTweenForward(0.2f);
        EngineLoop.Run(0.15f);
        Assert.Equal(Vector2.zero, At(go));
        EngineLoop.Run(0.7f);
        Assert.Equal(new Vector2(100f, 50f), At(go));
        Assert.True(position.isTweenForwardDone);
        position.StartTweenBackward();
        EngineLoop.Run(0.6f);
        Assert.Equal(Vector2.zero, At(go));
        Assert.True(position.isTweenBackwardDone);

        // Steps over the limits (0.5 of alpha, 40 units) are held at them, so the tweens still end.
        alpha.forwardLen = 0f;
        // With a forward length of 0, alpha still reaches 1 within 0.05 s.
        alpha.StartTweenForward();
        EngineLoop.Run(0.05f);
        Assert.Equal(1f, image.color.a);
        position.forwardLen = 0.1f;
        position.targetPosition = new Vector2(1000f, 0f);
        // A move of 1000 units in 0.1 s is held at 40 units a step, yet it still ends at (1000, 0)
        // within 0.5 s.
        position.StartTweenForward();
        EngineLoop.Run(0.5f);
        Assert.Equal(new Vector2(1000f, 0f), At(go));
    }

    [Fact]
    public void ShowUIButtonsSlidesTheButtonsOutStackedAndBack() {
        Application.platform = RuntimePlatform.Android;
        GameObject settings = Ui("Settings");
        ((RectTransform)settings.transform).anchoredPosition = new Vector2(200f, 100f);
        ((RectTransform)settings.transform).sizeDelta = new Vector2(80f, 60f);
        ShowUIButtons show = settings.AddComponent<ShowUIButtons>();
        show.tweensPosition = new RRTweenPosition[3];
        for (int i = 0; i < 3; i++) {
            GameObject button = Ui("Button" + i);
            ((RectTransform)button.transform).anchoredPosition = new Vector2(200f, 100f);
            Graphic(button, 0f);
            button.AddComponent<Button>();
            show.tweensPosition[i] = button.AddComponent<RRTweenPosition>();
        }
        // With the platform set to Android, the button tagged iOS-only is left at its start of
        // (200, 100).
        show.tweensPosition[2].gameObject.tag = RRKeys.TAG_IOS_ONLY;
        // One frame passes so the components' start-up runs before the first click.
        EngineLoop.Frame();

        show.OnButtonShowButtons();
        EngineLoop.Run(0.1f);
        // A call while the button moves is dropped.
        show.tweensPosition[0].CallTweenPosition(new Vector2(999f, 999f), 0.3f, false, true);
        EngineLoop.Run(0.3f);
        // The buttons stack from the 80 × 60 settings button. The first sits at x = 200 − 80 =
        // 120, and the next sits one height higher at y = 100 + 60 = 160. Each ends fully shown
        // and clickable.
        Assert.Equal(new Vector2(120f, 100f), At(show.tweensPosition[0].gameObject));
        Assert.Equal(new Vector2(120f, 160f), At(show.tweensPosition[1].gameObject));
        Assert.Equal(new Vector2(200f, 100f), At(show.tweensPosition[2].gameObject));
        Assert.Equal(1f, show.tweensPosition[1].GetComponent<Image>().color.a);
        Assert.True(show.tweensPosition[1].GetComponent<Button>().interactable);

        // A second click slides the shown buttons back to (200, 100), faded to 0 and not
        // clickable.
        show.OnButtonShowButtons();
        EngineLoop.Run(0.4f);
        Assert.Equal(new Vector2(200f, 100f), At(show.tweensPosition[1].gameObject));
        Assert.Equal(0f, show.tweensPosition[1].GetComponent<Image>().color.a);
        Assert.False(show.tweensPosition[1].GetComponent<Button>().interactable);
    }

    [Fact]
    public void SettingsButtonDrivesEveryTweenOfItsObjects() {
        Application.platform = RuntimePlatform.Android;
        GameObject first = Ui("first");
        Graphic(first, 0f);
        RRTweenAlpha alpha = first.AddComponent<RRTweenAlpha>();
        RRTweenPosition1 position = first.AddComponent<RRTweenPosition1>();
        position.targetPosition = new Vector2(0f, 30f);
        GameObject iosOnly = Ui("restore");
        iosOnly.tag = RRKeys.TAG_IOS_ONLY;
        RRTweenAlpha skipped = iosOnly.AddComponent<RRTweenAlpha>();
        GameObject buttonObject = new GameObject("settings");
        // The object stays inactive while the list is set, so the list is in place when the
        // component wakes.
        buttonObject.SetActive(false);
        SettingsUIButton settings = buttonObject.AddComponent<SettingsUIButton>();
        settings.tweensPositionObjects = new[] { first, iosOnly };
        buttonObject.SetActive(true);

        // One click runs every alpha and position tween of each listed object forward, and a
        // second click runs them backward. The iOS-only object is skipped on Android, so its tween
        // never finishes.
        settings.OnButtonShowButtons();
        EngineLoop.Run(1.1f);
        Assert.True(alpha.isTweenForwardDone && position.isTweenForwardDone);
        Assert.Equal(new Vector2(0f, 30f), At(first));
        Assert.False(skipped.isTweenForwardDone);
        settings.OnButtonShowButtons();
        EngineLoop.Run(1.1f);
        Assert.True(alpha.isTweenBackwardDone && position.isTweenBackwardDone);
        Assert.Equal(0f, first.GetComponent<Image>().color.a);
    }

    [Fact]
    public void TweenScaleNotifiesAndHandleContinueCountsDown() {
        GameObject textObject = Ui("count");
        Text text = textObject.AddComponent<Text>();
        RRTweenScale scale = textObject.AddComponent<RRTweenScale>();
        scale.startScale = new Vector3(0f, 0f, 1f);
        scale.targetScale = new Vector3(1f, 1f, 1f);
        scale.seconds = 0.3f;
        GameObject continueObject = new GameObject("continue");
        RRHandleContinue handleContinue = continueObject.AddComponent<RRHandleContinue>();
        handleContinue.textObj = textObject;
        // The scale tween notifies the continue handler by method name when it ends. The handler
        // then notifies the receiver once its countdown is over.
        scale.notifiers = new[] { new TweenNotifier { objectToNotify = continueObject, methodToCall = "TweenFinished" } };
        Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
        handleContinue.notifier = new TweenNotifier { objectToNotify = receiver.gameObject, methodToCall = "Done" };

        handleContinue.StartContinueCountdown();
        // Starting shows Ready? at once, with the scale already 0.5 between the start of 0 and the
        // target of 1.
        Assert.Equal("Ready?", text.text);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1f), textObject.transform.localScale);
        string seen = text.text;
        // Frames run until the receiver is called, up to 600. Each new text is appended, so the
        // whole sequence of shown texts is compared as one string.
        for (int frame = 0; frame < 600 && receiver.calls == 0; frame++) {
            EngineLoop.Frame();
            if (!seen.EndsWith(text.text)) {
                seen += " " + text.text;
            }
        }
        Assert.Equal("Ready? 3 2 1 GO!", seen);
        Assert.Equal(1, receiver.calls);
        Assert.Equal(new Vector3(1f, 1f, 1f), textObject.transform.localScale);
    }

    [Fact]
    public void CountdownNotifiesAndHidesItself() {
        Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
        GameObject countdownObject = Ui("countdown");
        // The countdown object starts inactive. Starting the countdown activates it, and finishing
        // calls the receiver once and deactivates the object again.
        countdownObject.SetActive(false);
        RRTweenCountdown countdown = countdownObject.AddComponent<RRTweenCountdown>();
        countdown.countdownText = Ui("text", countdownObject).AddComponent<Text>();
        countdown.notifyObject = receiver.gameObject;
        countdown.notifyMethod = "Done";
        countdown.StartContinueCountdown();
        Assert.True(countdownObject.activeSelf);
        string seen = countdown.countdownText.text;
        for (int frame = 0; frame < 600 && receiver.calls == 0; frame++) {
            EngineLoop.Frame();
            if (!seen.EndsWith(countdown.countdownText.text)) {
                seen += " " + countdown.countdownText.text;
            }
        }
        Assert.Equal("3 2 1 GO!", seen);
        Assert.Equal(1, receiver.calls);
        Assert.False(countdownObject.activeSelf);
        // The text's maximum resize size must be 40 once the countdown is done.
        Assert.Equal(40, countdown.countdownText.resizeTextMaxSize);
    }

    [Fact]
    public void TweenSlideInAndOutInEachWay() {
        GameObject panel = Ui("panel");
        GameObject content = Ui("content", panel);
        panel.SetActive(false);
        RRTweenSlide slide = panel.AddComponent<RRTweenSlide>();
        // CompareUI activates the panel and starts the content near 1500 above. The content is
        // partway down at 0.15 s and at zero by 0.4 s.
        slide.CompareUI();
        Assert.True(panel.activeSelf);
        Assert.InRange(At(content).y, 1400f, 1500f);
        EngineLoop.Run(0.15f);
        Assert.InRange(At(content).y, 400f, 1100f);
        EngineLoop.Run(0.25f);
        Assert.Equal(Vector2.zero, At(content));

        // UnCompareUI moves the content back up to 1500 and then hides the panel.
        slide.UnCompareUI();
        EngineLoop.Run(0.3f);
        Assert.Equal(new Vector2(0f, 1500f), At(content));
        Assert.False(panel.activeSelf);

        // With DisappearLater, the panel is still active 0.05 s after UnCompareUI and hidden by
        // 0.15 s, with the content left at zero.
        slide.fadeOut = RRTweenSlide.FadeOutType.DisappearLater;
        slide.CompareUI();
        EngineLoop.Run(0.4f);
        slide.UnCompareUI();
        EngineLoop.Run(0.05f);
        Assert.True(panel.activeSelf);
        EngineLoop.Run(0.1f);
        Assert.False(panel.activeSelf);
        Assert.Equal(Vector2.zero, At(content));

        // With no fade-out and slideDown false, showing puts the content at zero at once. Hiding
        // is immediate too, and it resets the content to 1500.
        slide.fadeOut = RRTweenSlide.FadeOutType.Nothing;
        slide.slideDown = false;
        slide.CompareUI();
        Assert.Equal(Vector2.zero, At(content));
        slide.UnCompareUI();
        Assert.False(panel.activeSelf);
        Assert.Equal(new Vector2(0f, 1500f), At(content));

        slide.CompareUI();
        // UnCompareImmediatelyUI hides the panel right after a started slide, leaving the content
        // at 1500.
        slide.UnCompareImmediatelyUI();
        Assert.False(panel.activeSelf);
        Assert.Equal(new Vector2(0f, 1500f), At(content));
    }

    [Fact]
    public void FadeInUISlidesDownOnEnableAndUp() {
        GameObject controller = new GameObject("UIController");
        // The controller is built inactive so its UI prefab is set before it wakes. The prefab's
        // button is then the only Button in the world, which is the one FadeInUI toggles.
        controller.SetActive(false);
        UIController ui = controller.AddComponent<UIController>();
        ui.UIPrefab = EngineLoop.BuildPrefab(() => {
            GameObject root = Ui("UI");
            RRUnityUIHandler handler = root.AddComponent<RRUnityUIHandler>();
            handler.mainUI = Ui("main", root);
            Ui("button", handler.mainUI).AddComponent<Button>();
            return root;
        });
        controller.SetActive(true);
        Button button = Object.FindObjectOfType<Button>();

        GameObject panel = Ui("panel");
        panel.SetActive(false);
        GameObject content = Ui("content", panel);
        FadeInUI fade = panel.AddComponent<FadeInUI>();
        // Enabling the panel slides the content down from above. The button is off while the
        // content moves and back on once the content reaches zero, which happens within 0.9 s.
        fade.disableButtonOnSlide = true;
        fade.slideUp = true;
        panel.SetActive(true);
        EngineLoop.Run(0.1f);
        Assert.InRange(At(content).y, 100f, 1400f);
        Assert.False(button.interactable);
        EngineLoop.Run(0.8f);
        Assert.Equal(Vector2.zero, At(content));
        Assert.True(button.interactable);

        // RunSlideUp moves the content up to 1500 and then deactivates the panel.
        fade.RunSlideUp();
        EngineLoop.Run(0.9f);
        Assert.Equal(new Vector2(0f, 1500f), At(content));
        Assert.False(panel.activeSelf);

        panel.SetActive(true);
        // With slideUp false, RunSlideUp hides the panel at once.
        fade.slideUp = false;
        fade.RunSlideUp();
        Assert.False(panel.activeSelf);
        // Hidden mid-slide: the buttons are back on.
        Assert.True(button.interactable);
    }

    [Fact]
    public void FaderLogoFadesInAndOutWithADelay() {
        GameObject logo = Ui("logo");
        Image image = Graphic(logo, 0f);
        FaderLogo fader = logo.AddComponent<FaderLogo>();
        fader.secondsIn = 0.5f;
        fader.secondsOut = 0.5f;
        // With 0.5 s each way, alpha is about half at 0.25 s and 1 at 0.55 s. The 0.5 passed to
        // FadingOut holds alpha at 1 at 1.0 s, and it reaches 0 by 1.6 s.
        fader.FadingIn();
        EngineLoop.Run(0.25f);
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        EngineLoop.Run(0.3f);
        Assert.Equal(1f, image.color.a);
        Assert.True(fader.fadeInDone && fader.logoShown);
        fader.FadingOut(0.5f);
        EngineLoop.Run(0.45f);
        Assert.Equal(1f, image.color.a);
        Assert.False(fader.fadeOutDone);
        EngineLoop.Run(0.6f);
        Assert.Equal(0f, image.color.a);
        Assert.True(fader.fadeOutDone && fader.logoDisappeared);

        // Fading out during the fade-in ends the fade-in.
        FaderLogo second = Ui("second").AddComponent<FaderLogo>();
        second.FadingIn();
        second.FadingOut();
        Assert.True(second.fadeInDone);
    }

    [Fact]
    public void UnityUIHandlerPanelsScoresButtonsAndImages() {
        StartToMenu();
        RRUnityUIHandler handler = (RRUnityUIHandler)UI.rrUIHandler;
        // The actual score is set to 12 directly in the data so the recap text can be checked.
        Data.SetValue(RRDataKeys.NAME_ACTUAL_SCORE, 12);
        GameObject[] panels = { handler.mainUI, handler.inGameUI, handler.pauseUI, handler.checkpointProposalUI, handler.recapUI };
        GameState[] states = { GameState.Menu, GameState.Play, GameState.Paused, GameState.RecapFirst, GameState.RecapFinal };
        // For each state, after ShowUI and half a second, only the panel at the same index is
        // active.
        for (int i = 0; i < states.Length; i++) {
            handler.ShowUI(states[i], Data);
            EngineLoop.Run(0.5f);
            for (int p = 0; p < panels.Length; p++) {
                Assert.Equal(p == i, panels[p].activeSelf);
            }
        }
        Assert.Equal("12", Shown("FinalScore"));
        // Update calls change the texts wherever they are. The menu's best score also reads 34
        // once ShowUI(Menu) runs.
        handler.OnActualScoreUpdate("5");
        handler.OnBestScoreUpdate("34");
        Assert.Equal("34", Shown("RecapBestScore"));
        handler.ShowUI(GameState.Menu, Data);
        Assert.Equal("34", Shown("BestScore"));

        // Tagged social buttons in hidden panels too.
        handler.UpdateSocialButtonUsability(false);
        foreach (Image image in UtilFinder._GetComponentsOfChildrenWithTag<Image>(handler.gameObject, RRKeys.TAG_SOCIAL_BUTTON)) {
            Assert.Equal(0.5f, image.color.a);
            Assert.False(image.GetComponent<Button>().interactable);
        }
        // Four images carry the social tag. Each is set to alpha 0.5 with its button made
        // unclickable.
        Assert.Equal(4, UtilFinder._GetComponentsOfChildrenWithTag<Image>(handler.gameObject, RRKeys.TAG_SOCIAL_BUTTON).Length);

        // EnableButtons turns the Play button off and back on.
        handler.EnableButtons(false);
        Assert.False(Live("Play").GetComponent<Button>().interactable);
        handler.EnableButtons(true);
        Assert.True(Live("Play").GetComponent<Button>().interactable);

        handler.ChangeMusicImages(false);
        handler.ChangeSoundImages(false);
        Assert.Equal("music_off", Live("Music").GetComponent<Image>().sprite.name);
        Assert.Equal("sound_off", Live("Sound").GetComponent<Image>().sprite.name);

        // The continue offer's buttons have no click sound; the main panels' buttons do.
        handler.ShowUI(GameState.RecapFirst, Data);
        // Invoking the first button of the continue offer plays no click. OnHandleContinue then
        // starts the countdown at 3.
        handler.checkpointProposalUI.GetComponentsInChildren<Button>()[0].onClick.Invoke();
        Assert.Equal(0, AudioLogic.IsPlaying("click"));
        handler.OnHandleContinue();
        Assert.Equal("3", Shown("Countdown"));
        handler.ShowUI(GameState.Menu, Data);
        Live("Rate").GetComponent<Button>().onClick.Invoke();
        Assert.NotEqual(0, AudioLogic.IsPlaying("click"));
    }
}
