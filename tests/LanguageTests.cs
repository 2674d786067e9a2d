/*
 * Checks the buttons that switch every translated label, the panel holding the language list, the
 * tool that fills in missing translations and the request that carries a target language code.
 * Translations are read back from the TranslateData resource.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : SceneTest
{
    static bl_TranslateInfo Info(string key)
    {
        bl_TranslateData data = (bl_TranslateData)Resources.Load("TranslateData", typeof(bl_TranslateData));
        // Looks the entry up by key; First throws when no entry has that key.
        return data.m_Translates.First(t => t.Info.Key == key).Info;
    }

    [Fact]
    public void LanguageButtonSwitchesEveryLabelAndFallsBackToTheKey()
    {
        Scene.Load(Services);
        string shown = Run("wait 5\nclick Spanish");
        Assert.Contains("Canvas/Menu/Title | Text \"JUGAR\"", shown);
        Assert.Contains("Canvas/OpenStore/Text | Text \"TIENDA\"", shown);
        Assert.Contains("Canvas/Share/Text | Text \"COMPARTIR\"", shown);

        shown = Run("click Russo");
        Assert.Contains("Canvas/OpenStore/Text | Text \"МАГАЗИН\"", shown);
        // Russian has no text for SHARE, so the label falls back to the key itself.
        Assert.Contains("Canvas/Share/Text | Text \"SHARE\"", shown);
        // The chosen language's button is disabled, and the one chosen before is enabled again.
        Assert.Contains("Canvas/Languages/Russo | Button not interactable", shown);
        Assert.DoesNotContain("Spanish | Button not interactable", shown);
    }

    [Fact]
    public void LanguagePanelToggles()
    {
        Scene.Load(Services);
        Animator panel = Scene.Find("Languages").GetComponent<Animator>();
        Run("click OpenLanguages");
        Assert.True(panel.GetBool("show"));
        Run("click OpenLanguages");
        Assert.False(panel.GetBool("show"));
    }

    [Fact]
    public void TranslateToolFillsOnlyTheMissingEntries()
    {
        Scene.Load(Services);
        Run("gui Japan\nwait 0.5");
        Assert.Equal("[ja] SHARE", Info("SHARE").Japan);
        Assert.Equal("[ja] CLOSE", Info("CLOSE").Japan);
        // PLAY already had a Japanese entry, which the tool keeps and never sends out.
        Assert.Equal("プレイ", Info("PLAY").Japan);
        Assert.Contains("Translate: 6 of 6 - SHARE", EngineHost.Logs);
        Assert.DoesNotContain("[ja] PLAY", EngineHost.Logs);
    }

    [Fact]
    public void TranslateManagerSendsTheTargetLanguageCode()
    {
        Scene.Load(Services);
        Run("wait 0.1");
        Assert.Contains("[ru] HELLO WORLD", EngineHost.Logs);
    }
}
