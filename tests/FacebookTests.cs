/*
 * Checks the Facebook sign-in, invite and share flows through the shown scene and the engine's
 * log; a sign-in comes from loading the scene with a name and an id.
 */
using UnityEngine;
using Xunit;

public class FacebookTests : SceneTest
{
    [Fact]
    public void SignInShowsTheNameWelcomeAndPictureAndSetsTheUser()
    {
        Scene.Load(Services, "Ann", "42");
        string shown = Run("wait 0.1");
        // The signed-in labels upper-case the name, while the welcome label keeps the case it was
        // given.
        Assert.Contains("Canvas/Facebook/Name | Text \"Player: ANN\"", shown);
        Assert.Contains("Canvas/FacebookName | Text \"Player: ANN\"", shown);
        Assert.Contains("Canvas/Welcome/WelcomeUI/Text | Text \"Player: Ann\"", shown);
        // At 0.1 s the picture is loaded but transparent; four seconds later it is opaque and the
        // welcome panel is gone.
        Assert.Contains("Canvas/FacebookPicture | RawImage picture.png alpha 0.0", shown);
        Assert.Equal("ANN", bl_GameData.Get.UserName);
        // Saved purchases are keyed by the upper-cased name, so each player keeps their own.
        Assert.StartsWith("ANN.", StoreData.GetPurchasesKey);
        Assert.True(bl_Facebook.Instance.isMine("42"));
        Assert.False(bl_Facebook.Instance.isMine("7"));

        shown = Run("wait 4");
        Assert.Contains("Canvas/FacebookPicture | RawImage picture.png alpha 1.00", shown);
        Assert.DoesNotContain("WelcomeUI", shown);
    }

    [Fact]
    public void InviteLogsTheCancelCode()
    {
        Scene.Load(Services, "Ann", "42");
        Run("click Invite\nwait 0.1");
        Assert.Contains("ExternalCall: invite_friends(Can you beat my score?)", EngineHost.Logs);
        Assert.Contains("Invite Canceled", EngineHost.Logs);
    }

    [Fact]
    public void InviteButtonHidesWithoutFacebookInTheScene()
    {
        GameObject button = null;
        // Only the invite button is loaded, and it switches itself off.
        EngineHost.Load(() => button = new GameObject("Invite", typeof(bl_FacebookInvite)));
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void ShareHandsThePageItsFieldsInOrder()
    {
        Scene.Load(Services);
        Run("click Share");
        Assert.Contains("ExternalCall: FBShare(Come play, Play this fun game, https://apps.facebook.com/, "
            + "This game is so fun, play it and try to beat my score in the worldwide ranking.)", EngineHost.Logs);
    }
}
