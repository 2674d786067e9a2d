/*
 * Checks the smaller scene pieces by elapsed time: the splash fade and its finish event, the
 * tooltip that follows the mouse, the floating text that drifts and switches off, and the per-user
 * game data.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RestTests : SceneTest
{
    [Fact]
    public void SplashFadesThenFinishesAndHides()
    {
        Scene.Load(Services);
        Run("wait 0.5");
        // Half a second in, the volume sits between 0.4 and 0.6, still rising toward the full
        // volume reached by one second.
        Assert.InRange(AudioListener.volume, 0.4f, 0.6f);
        string shown = Run("wait 0.5");
        Assert.Contains("Canvas/Splash/Content/Logo | CanvasGroup alpha 1.00", shown);
        Assert.Contains("Canvas/Splash/Content/Background | CanvasGroup alpha 1.00", shown);
        Assert.DoesNotContain("Canvas/Menu", shown);
        Assert.True(AudioListener.volume >= 1);

        // By 3.5 s the logo has faded out while the background is only half faded; by 4.5 s the
        // splash is gone and the menu shows.
        shown = Run("wait 2.5");
        Assert.Contains("Canvas/Splash/Content/Logo | CanvasGroup alpha 0.00", shown);
        Assert.Contains("Canvas/Splash/Content/Background | CanvasGroup alpha 0.5", shown);

        shown = Run("wait 1");
        Assert.DoesNotContain("Canvas/Splash", shown);
        Assert.Contains("Canvas/Menu/Title", shown);
    }

    [Fact]
    public void SkippedSplashFinishesAtStart()
    {
        int finished = 0;
        EngineHost.Load(() =>
        {
            bl_Splash splash = new GameObject("Splash", typeof(bl_Splash)).GetComponent<bl_Splash>();
            bl_Splash.OnFinish onFinish = new bl_Splash.OnFinish();
            onFinish.AddListener(() => finished++);
            // SkipTest and the finish event are set on the component directly, and one frame is
            // enough for the event to fire once.
            EngineHost.Set(splash, "SkipTest", true);
            EngineHost.Set(splash, "m_OnFinish", onFinish);
        });
        EngineHost.Frame();
        Assert.Equal(1, finished);
    }

    [Fact]
    public void SplashLoadedAfterTenSecondsOnlyHidesItsContent()
    {
        // Eleven seconds pass before the scene loads; the splash then only hides its content, and
        // the menu is still not shown five seconds later.
        EngineHost.Run(11);
        Scene.Load(Services);
        string shown = Run("wait 5");
        Assert.Contains("Canvas/Splash", shown);
        Assert.DoesNotContain("Canvas/Splash/Content", shown);
        Assert.DoesNotContain("Canvas/Menu", shown);
    }

    [Fact]
    public void TooltipShowsTheTextOnItsColourFollowingTheMouse()
    {
        Scene.Load(Services);
        Text text = Scene.Find("Tooltip").GetComponentInChildren<Text>();
        string shown = Run("mouse 1000 600\nenter OpenStore\nwait 0.2");
        Assert.Contains("Canvas/Tooltip | CanvasGroup alpha 1.00", shown);
        Assert.Equal("Spend your coins on colors, skins and avatars", text.text);
        // The OpenStore entry brings its own colours: the background's red is 0 and the text's is
        // 1, while the OpenLanguages text has red 0.
        Assert.Equal(0, Scene.Find("Tooltip").GetComponent<Image>().color.r);
        Assert.Equal(1, text.color.r);
        RectTransform rect = Scene.Find("Tooltip").GetComponent<RectTransform>();
        Assert.Equal(new Vector2(1000, 600), (Vector2)rect.position);
        // At (1000, 600) the pivot goes near the top-right corner, so the tip lies left of and
        // below the mouse; at (100, 100) it goes near the bottom-left.
        Assert.True(rect.pivot.x > 0.9f && rect.pivot.y > 0.9f);

        Run("mouse 100 100\nenter OpenLanguages\nwait 0.5");
        Assert.Equal("Pick your language", text.text);
        Assert.Equal(0, text.color.r);
        Assert.Equal(new Vector2(100, 100), (Vector2)rect.position);
        Assert.True(rect.pivot.x < 0.1f && rect.pivot.y < 0.1f);

        Assert.Contains("Canvas/Tooltip | CanvasGroup alpha 0.00", Run("exit OpenLanguages\nwait 0.2"));
    }

    [Fact]
    public void FloatingTextDriftsMovesFadesAndSwitchesOff()
    {
        Scene.Load(Services);
        GameObject floating = Scene.Find("FloatingText");
        floating.GetComponent<bl_FloatingToDirectionText>().Instance(new bl_FloatingToDirectionText.Info
        {
            Text = "+5",
            InitPosition = new Vector3(100, 100, 0),
            FloatDirection = new Vector3(100, 300, 0),
            DelayDirectionX = new MinMaxRange { Min = 10, Max = 20 },
            DelayDirectionY = new MinMaxRange { Min = 0, Max = 0 },
            Speed = 1,
            Duration = 0.5f,
            StartDelay = 0.5f,
        });
        Assert.Equal("+5", floating.GetComponentInChildren<Text>().text);
        Assert.InRange(floating.transform.position.x, 100, 102);
        Assert.Equal(100, floating.transform.position.y);

        // After the half-second start delay x has drifted into 105 to 120; by 1.1 s y is near the
        // target's 300, and by 2.6 s the object is off.
        Run("wait 0.5");
        Assert.InRange(floating.transform.position.x, 105, 120);
        Run("wait 0.6");
        Assert.InRange(floating.transform.position.y, 290, 310);
        Assert.True(floating.activeSelf);
        Run("wait 1.5");
        Assert.False(floating.activeSelf);
    }

    [Fact]
    public void GameDataKeepsScoresPlaysAndCoinsPerUser()
    {
        bl_GameData data = bl_GameData.Get;
        // A score equal to the best is not a new best.
        Assert.True(data.CheckBestScore(10));
        Assert.False(data.CheckBestScore(10));
        Assert.Equal(10, data.GetBestScore);
        data.SetPlayTime();
        data.SetPlayTime();
        Assert.Equal(2, data.GetPlayTime);

        Assert.Equal(100, data.GetCoins);
        data.SetCoin(5);
        Assert.Equal(105, data.GetCoins);
        // SetCoin adds to the balance while UpdateCoins replaces it: 100 + 5 = 105, then 7.
        data.UpdateCoins(7);
        Assert.Equal(7, data.GetCoins);

        // Coins are kept per user name, so a new name starts again from 100.
        data.UserName = "Bob";
        Assert.Equal(100, data.GetCoins);
    }
}
