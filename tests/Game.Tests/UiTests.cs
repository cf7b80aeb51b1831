/*
 * Tests the UI and input components inside the reset host: bars, the progress display, volume
 * settings, shop tabs, the scroll helper, the follow camera, swipe input and the swipe panel. Each
 * test builds its objects inside a Host.Load callback, mostly through Ui<T>, and then advances
 * with Host.Frame so the components run their start-up and per-frame work. Host.SetMouse and
 * Host.SetScreenWidth fake input and screen size before the frames run. Most checks are exact
 * numbers traced from a few known frames.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using SelriRex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    public UiTests()
    {
        Host.Reset();
    }

    static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        // The RectTransform is added alongside T, so UI components get a rect transform instead of
        // a plain one.
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(T));
        go.transform.parent = parent;
        return go.GetComponent<T>();
    }

    static GameObject Child(string name, Transform parent)
    {
        return Ui<RectTransform>(name, parent).gameObject;
    }

    [Fact]
    public void BarShowsFillAsChildrenOrTiledWidth()
    {
        Bar group = null, tiled = null;
        Host.Load(() =>
        {
            group = Ui<Bar>("group");
            // The grouped bar has four background children. Fill 3 turns on the first three, and
            // Fill 9, above the child count, turns on all four.
            group.childsBgs = Enumerable.Range(0, 4).Select(i => Child("bg", group.transform)).ToArray();
            tiled = Ui<Bar>("tiled");
            tiled.type = Bar.Type.Tiled;
            tiled.onTiles = Ui<Image>("tiles", tiled.transform);
            // The tiles start 200 wide. Fill 3 sets the width to 60, so each unit of fill is 20
            // wide here, and the height of 30 is kept.
            tiled.onTiles.rectTransform.sizeDelta = new Vector2(200, 30);
        });
        Host.Frame();
        group.Fill = 3;
        tiled.Fill = 3;
        Assert.Equal(new[] { true, true, true, false }, group.childsBgs.Select(c => c.activeSelf));
        Assert.Equal(new Vector2(60, 30), tiled.onTiles.rectTransform.sizeDelta);

        group.Fill = 9;
        Assert.All(group.childsBgs, c => Assert.True(c.activeSelf));
    }

    [Fact]
    public void ProgressShowsIconAndFillsBar()
    {
        Bar bar = null;
        Image icon = null;
        Host.Load(() =>
        {
            UIController ui = Ui<UIController>("ui");
            ui.progressBar = bar = Ui<Bar>("bar", ui.transform);
            ui.progressIcon = icon = Ui<Image>("icon", ui.transform);
        });
        Host.Frame();
        Sprite eat = new Sprite(), drink = new Sprite();
        // Showing the eat icon with 3 and 4 sets the bar's Fill to 7.
        UIController.Instance.ShowProgress(eat, 3, 4);
        Assert.Same(eat, icon.sprite);
        Assert.Equal(7, bar.Fill);

        // Resetting swaps the icon to drink, and 0.25 gives a Fill of 2.
        UIController.Instance.ResetProgressBar(drink, 0.25f);
        Assert.Same(drink, icon.sprite);
        Assert.Equal(2, bar.Fill);
    }

    [Fact]
    public void SettingsLoadSaveAndReachTheSources()
    {
        // The volumes are saved before loading, and the first frame applies them to each sound
        // effect source and to the music source.
        PlayerPrefs.SetFloat("soundVolume", 0.3f);
        PlayerPrefs.SetFloat("musicVolume", 0.6f);
        SettingsManager settings = null;
        Host.Load(() =>
        {
            settings = Ui<SettingsManager>("settings");
            settings.soundSlider = Ui<Slider>("sound", settings.transform);
            settings.musicSlider = Ui<Slider>("music", settings.transform);
            settings.soundEffects = new[] { Ui<AudioSource>("a"), Ui<AudioSource>("b") };
            settings.music = Ui<AudioSource>("music");
        });
        Host.Frame();
        Assert.All(settings.soundEffects, s => Assert.Equal(0.3f, s.volume));
        Assert.Equal(0.6f, settings.music.volume);

        // Slider changes are written to PlayerPrefs by the next frame. The default of 1 in
        // GetFloat shows that the key really exists.
        settings.soundSlider.value = 0.1f;
        settings.musicSlider.value = 0.9f;
        Host.Frame();
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("soundVolume", 1));
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("musicVolume", 1));
    }

    [Fact]
    public void SettingsInstanceFindsOrMakesOne()
    {
        PlayerPrefs.SetFloat("musicVolume", 0.6f);
        // With no SettingsManager in the scene, Instance creates one named "SettingsManager", and
        // later reads return that same object. Its musicVolume comes from the saved 0.6.
        SettingsManager made = SettingsManager.Instance;
        SettingsManager found = Object.FindObjectOfType<SettingsManager>();
        Assert.Equal("SettingsManager", found.name);
        Assert.Same(found, SettingsManager.Instance);
        Assert.Equal(0.6f, made.musicVolume);
        // Assigning soundVolume directly is also saved within one frame.
        made.soundVolume = 0.2f;
        Host.Frame();
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("soundVolume", 1));
    }

    [Fact]
    public void ShopOpensOnFirstTabFindsHiddenShopsAndSelects()
    {
        ShopController shop = null;
        Sprite active = new Sprite(), inactive = new Sprite();
        AbilitiesShop[] abilities = null;
        SkinsShop skins = null;
        Host.Load(() =>
        {
            shop = Ui<ShopController>("shop");
            shop.activeTabSprite = active;
            shop.inactiveTabSprite = inactive;
            shop.tabs = Enumerable.Range(0, 3).Select(i => new ShopController.Tab
            {
                panel = Child("panel" + i, shop.transform),
                button = Ui<Image>("button" + i, shop.transform)
            }).ToArray();
            // The ability shops sit under panels 1 and 2, which the first frame hides. They must
            // still be found, and in order.
            abilities = new[] { Ui<AbilitiesShop>("a", shop.tabs[1].panel.transform), Ui<AbilitiesShop>("b", shop.tabs[2].panel.transform) };
            skins = Ui<SkinsShop>("skins", shop.tabs[2].panel.transform);
        });
        Host.Frame();
        Assert.Equal(new[] { true, false, false }, shop.tabs.Select(t => t.panel.activeSelf));
        Assert.Equal(abilities, shop.abilitiesShops);
        Assert.Same(skins, shop.skinsShop);

        shop.SelectTab(2);
        Assert.Equal(new[] { false, false, true }, shop.tabs.Select(t => t.panel.activeSelf));
        // SelectTab shows only panel 2 and gives its button the active sprite, while every other
        // button gets the inactive one.
        Assert.Equal(new[] { inactive, inactive, active }, shop.tabs.Select(t => t.button.sprite));

        // Disabling and re-enabling the shop brings it back to the first tab.
        shop.gameObject.SetActive(false);
        shop.gameObject.SetActive(true);
        Assert.Equal(new[] { true, false, false }, shop.tabs.Select(t => t.panel.activeSelf));
    }

    /// <summary>
    /// Items are placed either directly under the content or under one "row" child. contentIsChild
    /// tells the helper which level holds the items to count.
    /// </summary>
    static ScrollViewHelper Scroll(int items, bool contentIsChild)
    {
        ScrollViewHelper helper = null;
        Host.Load(() =>
        {
            ScrollRect rect = Ui<ScrollRect>("scroll");
            rect.content = Ui<RectTransform>("content", rect.transform);
            Transform holder = contentIsChild ? Child("row", rect.content).transform : rect.content;
            for (int i = 0; i < items; i++)
            {
                Child("item", holder);
            }
            helper = rect.gameObject.AddComponent<ScrollViewHelper>();
            helper.contentIsChild = contentIsChild;
        });
        Host.Frame();
        return helper;
    }

    [Fact]
    public void ScrollEasesByItemsPerScrollWithinZeroAndOne()
    {
        ScrollViewHelper helper = Scroll(12, true);
        ScrollRect rect = helper.GetComponent<ScrollRect>();
        helper.ScrollRight();
        // The call already moves the view half of the way to its target of 0.25 (0 to 0.125). Each
        // frame then halves the remaining gap: 0.125 to 0.1875, and after 20 frames it is within
        // 0.01 of 0.25.
        Assert.Equal(0.125f, rect.horizontalNormalizedPosition);
        Host.Frame();
        Assert.Equal(0.1875f, rect.horizontalNormalizedPosition);
        for (int i = 0; i < 20; i++) Host.Frame();
        Assert.InRange(rect.horizontalNormalizedPosition, 0.24f, 0.25f);

        // Five more steps would go past the end, but the target is clamped to 1. Likewise, the
        // five steps left are clamped to 0.
        for (int i = 0; i < 5; i++) helper.ScrollRight();
        for (int i = 0; i < 20; i++) Host.Frame();
        Assert.InRange(rect.horizontalNormalizedPosition, 0.99f, 1f);

        for (int i = 0; i < 5; i++) helper.ScrollLeft();
        for (int i = 0; i < 20; i++) Host.Frame();
        Assert.InRange(rect.horizontalNormalizedPosition, 0f, 0.01f);
    }

    [Fact]
    public void ScrollCountsDirectChildrenAndRestartsOneEasing()
    {
        ScrollViewHelper helper = Scroll(6, false);
        ScrollRect rect = helper.GetComponent<ScrollRect>();
        helper.ScrollRight();
        helper.ScrollRight();
        // Each call eases half of the gap from the current position toward the new target, and the
        // next frame halves the rest. 0.625 goes to 0.8125, which is halfway to 1.
        Assert.Equal(0.625f, rect.horizontalNormalizedPosition);
        Host.Frame();
        Assert.Equal(0.8125f, rect.horizontalNormalizedPosition);
    }

    [Fact]
    public void SmoothFollowEasesToTargetAndLogsWithoutOne()
    {
        SmoothFollow follow = null;
        Host.Load(() =>
        {
            follow = new GameObject("camera").AddComponent<SmoothFollow>();
            follow.target = new GameObject("target").transform;
            follow.target.position = new Vector3(10, 0, 0);
            follow.target.eulerAngles = new Vector3(0, 90, 0);
            follow.offset = new Vector3(0, 5, -10);
            foreach (string damping in new[] { "positionDamping", "rotationDamping" })
            {
                // Both damping fields are non-public, so reflection sets them to 6.
                typeof(SmoothFollow).GetField(damping, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(follow, 6f);
            }
        });
        Host.Frame();
        // The goal is (0, 5, 0): the offset turned by the target's 90° yaw, (-10, 5, 0), plus its
        // position (10, 0, 0). The first frame covers a tenth of the way from the origin.
        Assert.True(follow.transform.position == new Vector3(0, 0.5f, 0));
        Assert.InRange(follow.transform.eulerAngles.y, 1f, 20f);

        for (int i = 0; i < 300; i++) Host.Frame();
        // After 300 frames the position and the yaw of 90° are both reached.
        Assert.True(follow.transform.position == new Vector3(0, 5, 0));
        Assert.InRange(follow.transform.eulerAngles.y, 89.9f, 90.1f);

        follow.target = null;
        // The host writes the error log to Console.Error. For one frame it is swapped for a
        // StringWriter and then restored before the assert.
        TextWriter error = System.Console.Error;
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        Host.Frame();
        System.Console.SetError(error);
        Assert.Contains("There is no target!", log.ToString());
    }

    static SimpleSwipe Swipe()
    {
        SimpleSwipe swipe = null;
        Host.Load(() => swipe = new GameObject("swipe").AddComponent<SimpleSwipe>());
        Host.Frame();
        return swipe;
    }

    /// <summary>
    /// Each mouse step advances the host by 0.02 s.
    /// </summary>
    static void Mouse(float x, float y, bool pressed)
    {
        Host.SetMouse(new Vector3(x, y, 0), pressed);
        Host.Frame(0.02f);
    }

    [Fact]
    public void SwipeTurnsDragIntoDeltasUntilRelease()
    {
        SimpleSwipe swipe = Swipe();
        Mouse(100, 100, true);
        Assert.Equal(0f, swipe.dx);
        Mouse(130, 90, true);
        // The drag of 30 and -10 pixels times the 0.02 s frame gives dx 0.6 and dy -0.2.
        Assert.Equal(0.6f, swipe.dx, 4);
        Assert.Equal(-0.2f, swipe.dy, 4);

        // Releasing turns isOn off. Later drags then give zero deltas until SetIsOn(true) switches
        // it back on.
        Mouse(130, 90, false);
        Assert.False(swipe.isOn);
        Mouse(200, 200, true);
        Mouse(250, 200, true);
        Assert.Equal(0f, swipe.dx);

        Mouse(250, 200, false);
        swipe.SetIsOn(true);
        Mouse(250, 200, true);
        Mouse(260, 200, true);
        // The 10 pixel drag times 0.02 gives 0.2.
        Assert.Equal(0.2f, swipe.dx, 4);
    }

    [Fact]
    public void SwipeUsesUnscaledTimeWhenPaused()
    {
        SimpleSwipe swipe = Swipe();
        swipe.isUnscaledDeltaTime = true;
        // With timeScale at 0, scaled time would zero the deltas. The unscaled 0.02 s frame still
        // yields 30 × 0.02 = 0.6.
        Time.timeScale = 0;
        Mouse(100, 100, true);
        Mouse(130, 100, true);
        Assert.Equal(0.6f, swipe.dx, 4);
    }

    static float Drag(SwipePanelLevel panel, float mouseX, int frames)
    {
        // The y value of 999 shows that only horizontal mouse movement moves the panel. Its y
        // stays at 50.
        Host.SetMouse(new Vector3(mouseX, 999, 0), true);
        for (int i = 0; i < frames; i++) Host.Frame();
        return panel.transform.position.x;
    }

    [Fact]
    public void SwipePanelFollowsDragWithinBorders()
    {
        // With this screen width the panel's right border comes out at 540, and leftBorderX sets
        // the left border to -100.
        Host.SetScreenWidth(1081);
        SwipePanelLevel panel = null;
        Host.Load(() =>
        {
            panel = Ui<SwipePanelLevel>("panel");
            panel.leftBorderX = -100;
            panel.transform.position = new Vector3(100, 50, 0);
        });
        // The mouse is placed at x 300 before swiping is enabled, so the first drag is measured
        // from there.
        Host.SetMouse(new Vector3(300, 0, 0), false);
        panel.SetActiveSwipe(true);
        // One frame of a 50 pixel drag moves the panel 50/60 of a unit.
        Assert.Equal(100 + 50f / 60, Drag(panel, 350, 1), 3);
        Assert.Equal(50f, panel.transform.position.y);

        // Long drags far past either side stop exactly at 540 and -100. A single frame back toward
        // the inside then moves the panel one unit off the border.
        Assert.Equal(540f, Drag(panel, 5000, 100));
        Assert.Equal(539f, Drag(panel, 680, 1), 3);
        Assert.Equal(-100f, Drag(panel, -5000, 100));
        Assert.Equal(-99f, Drag(panel, 160, 1), 3);

        panel.SetActiveSwipe(false);
        // With swiping disabled, dragging no longer moves the panel.
        Assert.Equal(-99f, Drag(panel, 5000, 1), 3);
    }
}
