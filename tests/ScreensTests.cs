/*
 * Builds small stand-alone scenes with Engine.Load and checks the menu screens and single-purpose
 * components. These are level selection with locks, sound, ads and rewarded videos, the Global
 * progress and sound store, typed text, the message bubble, indicators and warnings, and a set of
 * small helpers. New creates a GameObject with any extra components, parents it with local values
 * kept, and adds the wanted component; Off deactivates a GameObject and returns it. Selection
 * stores chosen completed-level, volume and remove-ads values before building a selection screen.
 * Locks then reads its level buttons back as a short string.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
    /// <summary>
    /// SetParent with false keeps the local transform, so a new object sits at its parent's origin.
    /// </summary>
    static T New<T>(string name, Transform parent = null, params Type[] more) where T : Component
    {
        var g = new GameObject(name, more);
        g.transform.SetParent(parent, false);
        return g.AddComponent<T>();
    }

    static GameObject Off(GameObject g) { g.SetActive(false); return g; }

    /// <summary>
    /// The three values are written to PlayerPrefs before the screen loads, so that its start-up
    /// reads them.
    /// </summary>
    static EnvoirnmentSelection Selection(int completed, int volume, int removeAds)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("CompletedLevels", completed);
        PlayerPrefs.SetInt("Volume", volume);
        PlayerPrefs.SetInt("RemoveAds", removeAds);
        ConsoliAds.Instance = new ConsoliAds();
        EnvoirnmentSelection s = null;
        Engine.Load(() => {
            New<Global>("Global");
            s = New<EnvoirnmentSelection>("Selection", null, typeof(AudioSource));
            s.bgm = new AudioClip(); s.volOn = new Sprite(); s.volOff = new Sprite();
            s.Volume = New<Button>("Volume", null, typeof(Image));
            s.PlayBtn = Off(new GameObject("PlayBtn"));
            s.loading = Off(new GameObject("Loading"));
            s.lodingBar = New<Image>("Bar");
            s.lodingBar.fillAmount = 0;
            s.WathBtn = new GameObject("Watch");
            s.positionTweenObjects = new TweenPosition[0];
            // Four level buttons start non-interactable, each with a Lock child; the screen's
            // start-up decides which locks stay and which buttons open.
            s.locks = Enumerable.Range(0, 4).Select(i => {
                Button b = New<Button>("Level" + i);
                b.interactable = false;
                return new GameObject("Lock") { transform = { parent = b.transform } };
            }).ToArray();
        });
        Engine.Step();
        return s;
    }

    // Per level: L lock shown or - hidden, then i interactable or x not.
    static string Locks(EnvoirnmentSelection s) =>
        string.Concat(s.locks.Select(l => (l.activeSelf ? "L" : "-") + (l.GetComponentInParent<Button>().interactable ? "i" : "x")));

    [Fact]
    public void LevelSelectionStartsWithLocksSoundAndAds()
    {
        // With 2 levels completed and volume 0, the first two levels open and the music plays
        // muted with the off sprite. One interstitial is shown and the watch button is active.
        EnvoirnmentSelection s = Selection(2, 0, 0);
        AudioSource source = s.GetComponent<AudioSource>();
        Assert.Equal("-i-iLxLx", Locks(s));
        Assert.Equal((true, s.volOff, true, s.bgm), (source.mute, s.Volume.GetComponent<Image>().sprite, source.isPlaying, source.clip));
        Assert.Equal((1, true), (ConsoliAds.Instance.interstitialsShown, s.WathBtn.activeSelf));

        // With 4 completed, volume 1 and ads removed, all levels open, sound is on, no
        // interstitial shows and the watch button is hidden.
        s = Selection(4, 1, 1);
        Assert.Equal("-i-i-i-i", Locks(s));
        Assert.Equal((false, 0, false), (s.GetComponent<AudioSource>().mute, ConsoliAds.Instance.interstitialsShown, s.WathBtn.activeSelf));
    }

    [Fact]
    public void LevelSelectionUnlocksByVideoTogglesSoundGoesBackAndPlays()
    {
        EnvoirnmentSelection s = Selection(2, 1, 0);
        // Sets video availability, taps watch twice, finishes the video, and then checks the saved
        // progress and the locks.
        void Watch(bool available, int completed, string locks)
        {
            ConsoliAds.Instance.rewardedVideoAvailable = available;
            // Tapped twice, the video still unlocks one level.
            s.WatchVideoToUnlockLevel();
            s.WatchVideoToUnlockLevel();
            ConsoliAds.Instance.FinishVideo();
            Assert.Equal(completed, PlayerPrefs.GetInt("CompletedLevels"));
            Assert.Equal(locks, Locks(s));
        }
        // With no video available, nothing unlocks.
        Watch(false, 2, "-i-iLxLx");
        // A screen left while its video plays unlocks nothing when a later video ends.
        ConsoliAds.Instance.rewardedVideoAvailable = true;
        s.WatchVideoToUnlockLevel();
        s = Selection(2, 1, 0);
        AudioSource source = s.GetComponent<AudioSource>();
        // Each finished video raises CompletedLevels by one and opens the next lock, up to 4,
        // where it stays.
        Watch(true, 3, "-i-i-iLx");
        Watch(true, 4, "-i-i-i-i");
        Watch(true, 4, "-i-i-i-i");

        Image vol = s.Volume.GetComponent<Image>();
        // VolumeOffOn toggles mute, the button sprite and the saved Volume together.
        s.VolumeOffOn();
        Assert.Equal((true, s.volOff, 0), (source.mute, vol.sprite, PlayerPrefs.GetInt("Volume")));
        s.VolumeOffOn();
        Assert.Equal((false, s.volOn, 1), (source.mute, vol.sprite, PlayerPrefs.GetInt("Volume")));

        // Escape and Back each request MainMenu, and the request is cleared between checks.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal("MainMenu", Engine.SceneRequested);
        Engine.SceneRequested = null;
        s.Back();
        Assert.Equal("MainMenu", Engine.SceneRequested);
        Engine.SceneRequested = null;

        // Choosing level 3 shows Play and sets Global.Level. Play stops the music, and the
        // following Escape requests nothing. Within a second the Envoirnment scene is requested
        // and the loading bar fills past half.
        s.Level(3);
        Engine.Step();
        Assert.Equal((true, 3), (s.PlayBtn.activeSelf, Global.Level));
        s.Play();
        Assert.False(source.isPlaying);
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Null(Engine.SceneRequested);
        Assert.True(Engine.RunUntil(() => Engine.SceneRequested == "Envoirnment", 1));
        Engine.Run(0.1f);
        Assert.True(s.lodingBar.fillAmount > 0.5f);
    }

    [Fact]
    public void GlobalKeepsProgressSoundAndOpenPanels()
    {
        PlayerPrefs.DeleteAll();
        // Global's start-up reloads compLevels from PlayerPrefs. With no key it stores one and
        // reads 0, overriding the 5 set here; with the key set to 3 it reads 3.
        Global.compLevels = 5;
        AudioSource a = null, b = null;
        Action build = () => { a = New<AudioSource>("A", null, typeof(Global)); b = New<AudioSource>("B"); };
        Engine.Load(build);
        Assert.Equal(0, Global.compLevels);
        Assert.True(PlayerPrefs.HasKey("CompletedLevels"));
        PlayerPrefs.SetInt("CompletedLevels", 3);
        Engine.Load(build);
        Assert.Equal(3, Global.compLevels);

        // VolumeONOFF flips the saved Volume between 1 and 0. SoundOff and SoundOn mute and unmute
        // both sources, including B, which has no Global.
        Global.VolumeONOFF();
        Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
        Global.VolumeONOFF();
        Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
        Global.SoundOff();
        Assert.True(a.mute && b.mute);
        Global.SoundOn();
        Assert.False(a.mute || b.mute);

        // UIClicked counts clicks minus releases but stops at 0: two clicks and one release leave
        // 1, and two more releases leave 0 rather than −1.
        Global.UIClicked = 0;
        Global g = a.GetComponent<Global>();
        g.UIClick(); g.UIClick(); g.UIRelease();
        Assert.Equal(1, Global.UIClicked);
        g.UIRelease(); g.UIRelease();
        Assert.Equal(0, Global.UIClicked);
    }

    [Fact]
    public void DialogueAndObjectiveTypeLetterByLetter()
    {
        // Global.Level selects the objective text. After 0.1 s it has typed A Flig, and
        // deactivating the object fills in the whole text at once.
        Global.Level = 2;
        Dialogue d = null;
        Text objective = null;
        Engine.Load(() => {
            d = New<Dialogue>("Dialogue");
            d.dlgTxt = New<Text>("Line");
            objective = New<Text>("Objective");
            objective.text = "O";
            objective.gameObject.AddComponent<ObjectiveTextPrint>();
        });
        Engine.Run(0.1f);
        Assert.Equal("A Flig", objective.text);
        objective.gameObject.SetActive(false);
        Assert.StartsWith("A Flight Needs Refill. Provide", objective.text);
        Assert.EndsWith("Shown In Map.", objective.text);

        // UpdateDlg types its line letter by letter, so after 0.5 s only Pick up the, 11
        // characters, shows. A new line replaces the old one and is complete within a second.
        d.UpdateDlg("Pick up the knife and chop the apple now.");
        Engine.Run(0.5f);
        Assert.Equal("Pick up the", d.dlgTxt.text);
        d.UpdateDlg("Bake it.");
        Engine.Run(1);
        Assert.Equal("Bake it.", d.dlgTxt.text);
    }

    [Fact]
    public void MessageBubbleFollowsItsTargetOnScreen()
    {
        Camera cam = null;
        HumanMsgController m = null;
        Transform target = null;
        Engine.Load(() => {
            cam = New<Camera>("Camera");
            cam.tag = "MainCamera";
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
            m = New<HumanMsgController>("Bubble", canvas.transform, typeof(RectTransform));
            m.myCanvas = canvas;
            m.Msg = New<Text>("Msg", m.transform);
            target = new GameObject("Customer") { transform = { position = new Vector3(0.5f, 1, 4) } }.transform;
        });
        Engine.Step();
        // The bubble starts hidden.
        Assert.False(m.gameObject.activeSelf);
        m.gameObject.SetActive(true);
        // The offset's x and y, 10 and 20, are added to the target's screen point each frame while
        // z is dropped, and the bubble keeps following after the target moves.
        m.setTarget(target, new Vector3(10, 20, 30));
        m.SetText("Two burgers");
        Assert.Equal("Two burgers", m.Msg.text);
        for (int i = 0; i < 2; i++) {
            Engine.Step();
            Vector3 p = cam.WorldToScreenPoint(target.position);
            Assert.True(Vector3.Distance(new Vector3(p.x + 10, p.y + 20, 0), m.transform.position) < 0.01f);
            target.position = new Vector3(-1, 2, 6);
        }
        // OffAfter hides the bubble after its 0.5 s delay: it is still shown at 0.4 s and hidden
        // by 0.6 s.
        m.StartCoroutine(m.OffAfter(0.5f));
        Engine.Run(0.4f);
        Assert.True(m.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(m.gameObject.activeSelf);
    }

    [Fact]
    public void IndicatorsMarkTargetsAndWarningsShowForTheirTime()
    {
        LevelIndicatorManager ind = null;
        WarningText w = null;
        Transform[] t = null;
        Engine.Load(() => {
            ind = New<LevelIndicatorManager>("Indicators");
            // Arrows come from a prefab and sit height 1 above their targets.
            ind.indicator = Engine.MakePrefab(new GameObject("Arrow"));
            ind.height = 1;
            New<Manager>("Manager");
            t = Enumerable.Range(0, 6).Select(i => new GameObject("T" + i) { transform = { position = new Vector3(i, 0, 2) } }.transform).ToArray();
            // Two Testing components add T0 and T1, and the plate-stand indicator adds T4, not T3.
            for (int i = 0; i < 2; i++) { Testing test = New<Testing>("Testing"); test.ind = i; test.parent = t[i]; }
            var plate = New<ManualPlateStandIndicatorOn>("Plate");
            plate.levelIndMgr = ind; plate.target1Ind = t[3]; plate.target2Ind = t[4];
            w = New<WarningText>("Warning");
            w.warningTxt = New<Text>("WarningText");
        });
        string Targets() => string.Join(" ", ind.targets.Select(x => x.name));
        Engine.Step();
        Assert.Equal("T0 T1 T4", Targets());
        // A later Testing with index 2 puts T2 in third place instead of T4. T1, moved to (5, 5,
        // 5), stays listed and its arrow follows it.
        Testing late = New<Testing>("Testing");
        late.ind = 2; late.parent = t[2];
        t[1].position = new Vector3(5, 5, 5);
        Engine.Step();
        Assert.Equal("T0 T1 T2", Targets());
        for (int i = 0; i < 3; i++)
            Assert.Equal((true, t[i].position + Vector3.up), (ind.indicators[i].activeSelf, ind.indicators[i].transform.position));
        // AddToList appends T5, and UpdateIndicator places the fourth arrow over it.
        ind.AddToList(t[5]);
        ind.UpdateIndicator();
        Assert.Equal(t[5].position + Vector3.up, ind.indicators[3].transform.position);
        // RemoveAllIndicators empties the targets and hides every arrow. AddOneReplacingIndicator
        // then shows only the second arrow, over T3.
        Manager.manager.RemoveAllIndicators();
        Assert.Empty(ind.targets);
        Assert.All(ind.indicators, g => Assert.False(g.activeSelf));
        ind.AddOneReplacingIndicator(t[3]);
        Assert.Equal(new[] { false, true, false, false }, ind.indicators.Select(g => g.activeSelf));
        Assert.Equal(t[3].position + Vector3.up, ind.indicators[1].transform.position);

        // A second warning within the first one's time replaces the text and restarts the timer.
        // It is still shown 1.2 s after the first call and hidden by 1.6 s, one second after the
        // second call.
        w.ShowWarning("Pick up a knife", 1);
        Engine.Run(0.5f);
        w.ShowWarning("Chop it", 1);
        Assert.Equal("Chop it", w.warningTxt.text);
        Engine.Run(0.7f);
        Assert.True(w.warningTxt.gameObject.activeSelf);
        Engine.Run(0.4f);
        Assert.False(w.warningTxt.gameObject.activeSelf);
    }

    [Fact]
    public void SmallPartsDoTheirJobs()
    {
        // The log is cleared so that only messages from this scene count.
        Debug.Logged.Clear();
        DummyParent dummy = null;
        TurnOnObjectIndexwise turn = null;
        ShaderAlhaAnimation alpha = null;
        RandomClothes clothes = null;
        SkinnedMeshRenderer skin = null;
        Engine.Load(() => {
            dummy = New<DummyParent>("Hand");
            dummy.transform.position = new Vector3(1, 2, 3);
            dummy.transform.rotation = Quaternion.Euler(0, 90, 0);
            turn = New<TurnOnObjectIndexwise>("Group");
            for (int i = 0; i < 2; i++) Off(new GameObject("Item" + i)).transform.SetParent(turn.transform, false);
            alpha = New<ShaderAlhaAnimation>("Glow", null, typeof(MeshRenderer));
            alpha.min = 0.2f; alpha.max = 0.6f;
            clothes = New<RandomClothes>("Customer");
            skin = New<SkinnedMeshRenderer>("Body", clothes.transform);
            skin.materials = new[] { new Material(), new Material() };
            clothes.matInd = 1;
            clothes.textures = new[] { new Texture(), new Texture() };
            New<ExampleClass>("Example");
        });
        Material glow = alpha.GetComponent<MeshRenderer>().material;
        // Ninety frames sample the glow's alpha, which must swing between min 0.2 and max 0.6 and
        // come within 0.05 of each.
        var alphas = Enumerable.Range(0, 90).Select(i => { Engine.Step(); return glow.GetColor("_Color").a; }).ToList();
        Assert.InRange(alphas.Min(), 0.2f, 0.25f);
        Assert.InRange(alphas.Max(), 0.55f, 0.6f);

        // DummyParent builds a child and a grandchild that share the hand's position and rotation.
        Assert.Same(dummy.dummyParent.transform, dummy.transform.GetChild(0));
        Assert.Same(dummy.nextParent.transform, dummy.dummyParent.transform.GetChild(0));
        foreach (GameObject g in new[] { dummy.dummyParent, dummy.nextParent }) {
            Assert.Equal(dummy.transform.position, g.transform.position);
            Assert.True(Quaternion.Angle(dummy.transform.rotation, g.transform.rotation) < 0.01f);
        }

        GameObject item = turn.transform.GetChild(1).gameObject;
        // On(1) turns on child 1 only, and On(5), past the two children, leaves child 0 off.
        turn.On(1);
        turn.On(5);
        Assert.Equal((false, true), (turn.transform.GetChild(0).gameObject.activeSelf, item.activeSelf));
        turn.Off(1);
        Assert.False(item.activeSelf);
        // ObjectOnOff switches its own GameObject's active state.
        ObjectOnOff onOff = turn.gameObject.AddComponent<ObjectOnOff>();
        onOff.TurnOnOff(false);
        Assert.False(turn.gameObject.activeSelf);
        onOff.TurnOnOff(true);
        Assert.True(turn.gameObject.activeSelf);

        // RandomClothes gives the material at matInd one of its textures, as both the main map and
        // the emission map.
        Assert.Contains(skin.materials[1].GetTexture("_MainTex"), clothes.textures);
        Assert.Contains(skin.materials[1].GetTexture("_EmissionMap"), clothes.textures);

        Assert.Empty(Debug.Logged);
        // The Example object logs Ping once Return is pressed.
        Engine.PressKey(KeyCode.Return);
        Engine.Step();
        Assert.Equal(new[] { "Ping" }, Debug.Logged);
    }

    [Fact]
    public void EditorShiftPurchasesAndLayerChange()
    {
        Dish dish = null;
        EditorTime editor = null;
        MyIAP iap = null;
        GameObject[] g = null;
        Engine.Load(() => {
            g = new[] { "Root", "Child", "Leaf", "Deep" }.Select(n => new GameObject(n)).ToArray();
            // Child and Leaf go under Root and Deep under Child, because i / 3 is 0 for 1 and 2
            // and is 1 for 3.
            for (int i = 1; i < 4; i++) g[i].transform.SetParent(g[i / 3].transform, false);
            dish = New<Dish>("Plate");
            dish.Recipee = Enumerable.Range(0, 3).Select(i => new RequiredIngredients { Hint = g[i], RecipeIng = "I" + i }).ToArray();
            editor = dish.gameObject.AddComponent<EditorTime>();
            editor.dish = dish;
            iap = New<MyIAP>("Shop");
        });
        // The private Add is reached through reflection. Afterwards the recipe reads I0, I0, I1:
        // the entries shift one place toward the end, the first is duplicated and the last drops
        // off, with hints moving along with their names.
        typeof(EditorTime).GetMethod("Add", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null);
        Assert.Equal(new[] { "I0", "I0", "I1" }, dish.Recipee.Select(r => r.RecipeIng));
        Assert.Equal(new[] { g[0], g[0], g[1] }, dish.Recipee.Select(r => r.Hint));

        PlayerPrefs.DeleteAll();
        IAPPlugin.Requests.Clear();
        // Buying and restoring each send one request to IAPPlugin, and neither one saves RemoveAds
        // by itself.
        iap.MyBuyProduct("removeads");
        iap.Restore();
        Assert.Equal(new[] { "buy removeads", "restore" }, IAPPlugin.Requests);
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));

        // With true, the named layer is set on the root and all its descendants. With false, only
        // the root changes, so Child keeps 9.
        GeneralMethods.ChangeLayer(g[0], "Camera2", true);
        Assert.All(g, o => Assert.Equal(9, o.layer));
        GeneralMethods.ChangeLayer(g[0], "Camera1", false);
        Assert.Equal(new[] { 8, 9 }, new[] { g[0].layer, g[1].layer });
    }
}
