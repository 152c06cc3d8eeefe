/*
 * Tests of the settings window, the audio tuners, localized text and the small UI helpers
 * (toggles, tile bar, grid scaler, random sprite). OpenSettings registers the window prefab with a
 * loader that knows only this window, opens it and steps one frame. The static on and off sprites
 * are compared by reference to read which state a graphic shows. Audio tests read volumes and mute
 * flags both on AudioData and on the AudioSource components of LoadVolume objects.
 */
using System;
using System.Linq;
using System.Reflection;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// Looks up public or private instance fields on the object's runtime type. A wrong name makes
    /// GetField return null, so the SetValue call throws.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    static T[] Many<T>(int n, Transform parent) where T : Component =>
        Enumerable.Range(0, n).Select(_ => Kit.Make<T>(null, parent)).ToArray();

    /// <summary>
    /// Two distinct instances: checks use reference identity, never sprite content.
    /// </summary>
    static readonly Sprite on = new Sprite(), off = new Sprite();

    /// <summary>
    /// The loader lists only the settings window and leaves its other lists empty. The frame after
    /// MakeWindow lets the window set itself up.
    /// </summary>
    static UIWindowSetting OpenSettings(Action callback)
    {
        Kit.Prefab<UIWindowSetting>("UI/WindowSetting");
        Kit.Make<ResourcesLoader>(r =>
        {
            r.ui = new[] { new UILoadData { type = ID_Window.WindowSetting, path = "UI/WindowSetting" } };
            r.prefabs = new ZombieLoadData[0]; r.weapons = new WeaponLoadData[0];
            r.upgradesOfHome = r.normalWalls = r.destoyedWalls = new UpgradedObject[0];
        });
        var window = UIFactory.MakeWindow(ID_Window.WindowSetting, callback).GetComponent<UIWindowSetting>();
        Host.Frame();
        return window;
    }

    [Fact]
    public void SettingsWindowStepsThroughLanguagesWrapsAndCloseRunsCallback()
    {
        DataLanguage[] languages = LocalizationFacade.currentFile.languagesGroup.languages;
        foreach (DataLanguage l in languages) l.languageIcon = new Sprite();
        int closed = 0;
        UIWindowSetting w = OpenSettings(() => closed++);
        // The first language shown is Russian.
        Assert.Equal("Russian", w.languageNameLabel.text);

        // Steps from Russian to English. Stepping next again wraps back to Russian, and previous
        // from Russian wraps to English.
        Kit.Click(w.buttonNextLanguage);
        Assert.Equal("English", UserSaves.instance.CurrentLanguage);
        Assert.Equal("English", w.languageNameLabel.text);
        Assert.Same(languages[1].languageIcon, w.languageImage.sprite);
        Kit.Click(w.buttonNextLanguage);
        Assert.Equal("Russian", w.languageNameLabel.text);
        Assert.Same(languages[0].languageIcon, w.languageImage.sprite);
        Kit.Click(w.buttonPreviousLanguage);
        Assert.Equal("English", w.languageNameLabel.text);

        Kit.Click(w.buttonClose);
        Assert.Equal(1, closed);
        // About one second after close, the window object is destroyed, which Unity's == reports
        // as null.
        Host.Run(1f);
        Assert.True(w == null);
    }

    [Fact]
    public void UnknownSavedLanguageStepsToTheFirstEitherWay()
    {
        UIWindowSetting w = OpenSettings(null);
        foreach (Button b in new[] { w.buttonNextLanguage, w.buttonPreviousLanguage })
        {
            // Reset before each button, so both Next and Previous start from a name that matches
            // no language and land on the first one.
            UserSaves.instance.CurrentLanguage = "Klingon";
            Kit.Click(b);
            Assert.Equal("Russian", w.languageNameLabel.text);
        }
    }

    /// <summary>
    /// A tuner with four buttons, each given an Image so its sprite can be read.
    /// </summary>
    static AudioTuner Tuner(TypeAudio type) => Kit.Make<AudioTuner>(t =>
    {
        t.type = type;
        t.volumeTuner = t.gameObject.AddComponent<TunerByButtons>();
        Set(t.volumeTuner, "spriteEnabled", on);
        Set(t.volumeTuner, "spriteDisabled", off);
        Set(t.volumeTuner, "buttons", Many<Button>(4, t.transform).Select(b => { b.targetGraphic = b.gameObject.AddComponent<Image>(); return b; }).ToArray());
    });

    static Button[] Buttons(AudioTuner t) => (Button[])typeof(TunerByButtons).GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(t.volumeTuner);

    /// <summary>
    /// One character per button: "1" for the on sprite and "0" otherwise.
    /// </summary>
    static string Lit(AudioTuner t) => string.Concat(Buttons(t).Select(b => ((Image)b.targetGraphic).sprite == on ? "1" : "0"));

    [Fact]
    public void SoundSettingsSetVolumeAndMuteAllSourcesAndSurviveRestart()
    {
        // The music source starts at 0.5, so it shows how the saved volume scales the source's own
        // level.
        var music = Kit.Make<LoadVolume>(l => { l.typeAudio = TypeAudio.music; l.GetComponent<AudioSource>().volume = 0.5f; });
        var sound = Kit.Make<LoadVolume>(l => l.typeAudio = TypeAudio.sound);
        AudioTuner tuner = Tuner(TypeAudio.music);
        Host.Frame();
        // isOn stands for "enabled", not "muted": it turns false once music is disabled.
        Assert.True(tuner.toggleMute.isOn);
        Assert.Equal("1111", Lit(tuner));
        Assert.Equal(0.5f, music.GetComponent<AudioSource>().volume);

        // The second button lights two of four, volume 2/4 = 0.5. The music source becomes 0.5 ×
        // 0.5 = 0.25, while the sound source keeps 1.
        Kit.Click(Buttons(tuner)[1]);
        Assert.Equal("1100", Lit(tuner));
        Assert.Equal(0.5f, AudioData.volumeMusic);
        Assert.Equal(0.25f, music.GetComponent<AudioSource>().volume);
        Assert.Equal(1f, sound.GetComponent<AudioSource>().volume);

        Kit.Click(tuner.toggleMute);
        Assert.False(AudioData.enableMusic);
        Assert.True(music.GetComponent<AudioSource>().mute);
        // Muting also sets the source volume to 0, and the sound source is untouched.
        Assert.Equal(0f, music.GetComponent<AudioSource>().volume);
        Assert.False(sound.GetComponent<AudioSource>().mute);

        // Volume and mute survive the restart. The sound settings were never changed, so they come
        // back as enabled at 1.
        Restart();
        Assert.Equal(0.5f, AudioData.volumeMusic);
        Assert.False(AudioData.enableMusic);
        Assert.True(AudioData.enableSound);
        Assert.Equal(1f, AudioData.volumeSound);
        tuner = Tuner(TypeAudio.music);
        AudioTuner sounds = Tuner(TypeAudio.sound);
        Host.Frame();
        Assert.False(tuner.toggleMute.isOn);
        Assert.Equal("1100", Lit(tuner));
        Assert.Equal("1111", Lit(sounds));
        Kit.Click(tuner.toggleMute);
        Assert.True(AudioData.enableMusic);
        // The third button gives 3/4 = 0.75. Muting sound afterwards keeps that volume.
        Kit.Click(Buttons(sounds)[2]);
        Kit.Click(sounds.toggleMute);
        Assert.Equal(0.75f, AudioData.volumeSound);
        Assert.False(AudioData.enableSound);
        Assert.Equal(0.5f, AudioData.volumeMusic);
    }

    [Fact]
    public void TextsFollowTheSavedLanguageAndEveryUITextRefreshes()
    {
        var label = Kit.Make<TranslatableUIText>(t => t.id = "Level");
        // The label shows Russian text at start, and the reverse lookup finds the id again.
        Assert.Equal("Уровень", label.text.text);
        Assert.Equal("Level", LocalizationFacade.GetIdByText("Уровень"));
        LocalizationFacade.NextLanguage();
        Assert.Equal("Level", label.text.text);
        Assert.Equal("Season", LocalizationFacade.GetTextById("Season"));

        UserSaves.instance.CurrentLanguage = "Klingon";
        // A saved language that matches none falls back to the Russian text.
        Assert.Equal("Сезон", LocalizationFacade.GetTextById("Season"));
        LocalizationDataBase file = LocalizationFacade.currentFile;
        // With no languages left and the dictionary rebuilt, both lookups return empty strings
        // instead of throwing.
        file.languagesGroup.languages = new DataLanguage[0];
        file.UpdateDirectionary();
        Assert.Equal(string.Empty, LocalizationFacade.GetTextById("Season"));
        Assert.Equal(string.Empty, LocalizationFacade.GetIdByText("Сезон"));
    }

    [Fact]
    public void TogglesSwitchBehaviourSpriteAndAnimator()
    {
        var direct = Kit.Make<ToggleChangeEnabled>(t => t.m_Behaviour = t.gameObject.AddComponent<Image>());
        var inverse = Kit.Make<ToggleChangeEnabled>(t => { t.m_Behaviour = t.gameObject.AddComponent<Image>(); t.inverseEnabled = true; });
        var image = Kit.Make<ToggleChangeImage>(t => { t.spriteEnabledToggle = on; t.spriteDisabledToggle = off; });
        // The image shows the off sprite right after creation, before any frame.
        Assert.Same(off, image.m_Grapics.sprite);
        Host.Frame();
        // After the first frame, the direct toggle's behaviour is disabled and the inverse one
        // enabled.
        Assert.False(direct.m_Behaviour.enabled);
        Assert.True(inverse.m_Behaviour.enabled);

        // One click each flips all three. The image toggle also sets the animator's "IsOn" bool.
        foreach (Component c in new Component[] { direct.m_Toggle, inverse.m_Toggle, image }) Kit.Click(c);
        Assert.True(direct.m_Behaviour.enabled);
        Assert.False(inverse.m_Behaviour.enabled);
        Assert.Same(on, image.m_Grapics.sprite);
        Assert.True(image.m_Animator.GetBool("IsOn"));
        Kit.Click(image);
        Assert.Same(off, image.m_Grapics.sprite);
        Assert.False(image.m_Animator.GetBool("IsOn"));
    }

    [Fact]
    public void BarLightsWholeTiles()
    {
        var bar = Kit.Make<UIBarTiles>(b => { b.spriteEnabled = on; b.spriteDisabled = off; b.tiles = Many<Image>(5, b.transform); });
        // "?" marks a tile that shows neither sprite.
        string Lit() => string.Concat(bar.tiles.Select(t => t.sprite == on ? "1" : t.sprite == off ? "0" : "?"));
        Assert.Equal("00000", Lit());
        bar.SetCountEnabledTiles(3);
        Assert.Equal("11100", Lit());
        // 0.5 of 5 tiles is 2.5, so two whole tiles light. 1.5 lights all five, and a negative
        // count lights none.
        bar.FillAmount = 0.5f;
        Assert.Equal("11000", Lit());
        bar.FillAmount = 1.5f;
        Assert.Equal("11111", Lit());
        bar.SetCountEnabledTiles(-1);
        Assert.Equal("00000", Lit());
    }

    [Fact]
    public void GridRebuildsFromFractionsAfterAFrame()
    {
        var scaler = Kit.Make<GridScaler>(g =>
        {
            ((RectTransform)g.transform).sizeDelta = new Vector2(800, 400);
            // Sizes are fractions of the 800×400 rect: cells 0.25×800 = 200 by 0.5×400 = 200.
            g.cellSize = new Vector2(0.25f, 0.5f);
            g.rectPadding = new Rect(0.1f, 0.05f, 0.02f, 0.03f);
            g.space = new Vector2(0.01f, 0.02f);
        });
        var grid = scaler.GetComponent<GridLayoutGroup>();
        Host.Frame();
        Assert.Equal(new Vector2(200, 200), grid.cellSize);
        // Padding maps to the rect fields: left = x×800 = 80, right = y×800 = 40, top = width×400
        // = 8, bottom = height×400 = 12. Spacing is 0.01×800 = 8 by 0.02×400 = 8.
        Assert.Equal(new[] { 80, 40, 8, 12 }, new[] { grid.padding.left, grid.padding.right, grid.padding.top, grid.padding.bottom });
        Assert.Equal(new Vector2(8, 8), grid.spacing);
    }

    [Fact]
    public void RandomSpritePicksOneOfItsSprites()
    {
        // A fixed seed keeps the twelve picks the same on every run. The test checks that each
        // pick is one of the three sprites and that the picks are not all equal.
        UnityEngine.Random.InitState(7);
        var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        var chosen = Enumerable.Range(0, 12).Select(_ => Kit.Make<RandomSprite>(r => r.srites = sprites).GetComponent<SpriteRenderer>().sprite).ToList();
        Assert.All(chosen, s => Assert.Contains(s, sprites));
        Assert.True(chosen.Distinct().Count() > 1);
    }
}
