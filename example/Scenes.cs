// The scene contents and prefabs a Unity project would hold in its scene files and Resources folder,
// built in code: the "Loading" and "Game" scenes, the ball, line, gold, rank item, skin item and
// level prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Children and fields built here carry the names that the game's code, Program, and Nest look up
/// later, so renaming one breaks those lookups.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set uses these flags alone, which finds inherited public fields but not private ones in base
    /// classes. Get and Fill add DeclaredOnly and walk the base types themselves to reach those.
    /// </summary>
    private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// This must run before any scene loads, because BuildPage and the game read these prefabs back
    /// through Resources.Load.
    /// </summary>
    public static void RegisterAll()
    {
        UnityEngine.SceneManagement.SceneManager.RegisterScene("Loading", BuildLoading);
        UnityEngine.SceneManagement.SceneManager.RegisterScene("Game", BuildGame);
        Resources.Register("Prefabs/Ball", BuildBall());
        GameObject line = new GameObject("Line");
        line.AddComponent<LineRenderer>();
        Resources.Register("Prefabs/Line", line);
        GameObject gold = new GameObject("Gold");
        gold.AddComponent<ParticleSystem>();
        Resources.Register("Particle/Prefabs/Gold", gold);
        GameObject rank = Ui("RankItem", null);
        Ui("ItemBg", rank.transform).AddComponent<Image>();
        Ui("Crown", rank.transform).AddComponent<Image>();
        Ui("NameTxt", rank.transform).AddComponent<Text>();
        Ui("GoldTxt", rank.transform).AddComponent<Text>();
        Ui("ExtraImg", rank.transform).AddComponent<Image>();
        Resources.Register("Prefabs/RankItem", rank);
        GameObject select = Ui("BallSelect", null);
        Ui("BallSkinImg", select.transform).AddComponent<RawImage>();
        Resources.Register("Prefabs/BallSelect", select);
        // One level prefab is registered per RoadData.json entry, under the road's name. Every
        // level gets the same geometry from BuildLevel.
        string json = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "RoadData.json"));
        foreach (RoadData road in JsonUtility.FromJson<RoadModel>(json).infoList)
        {
            Resources.Register("Prefabs/Level/" + road.name, BuildLevel(road.name));
        }
    }

    // ---------------------------------------------------------------- scenes

    private static void BuildLoading()
    {
        // BuildLoading creates only a camera, the Loading component with its Image in m_Heath, and
        // the SdkManager that Program.Launch messages.
        Camera(new GameObject("Main Camera"));
        GameObject loading = Ui("Loading", null);
        Set(loading.AddComponent<Loading>(), "m_Heath", Ui("Heath", loading.transform).AddComponent<Image>());
        new GameObject("SdkManager").AddComponent<SdkManager>();
    }

    private static void BuildGame()
    {
        Camera(new GameObject("Main Camera"));
        // GamePoint, UIPoint, SkinLockPoint, RoadPar, BallPar, EffectPar and RoadBg are root
        // objects that GameFacade.InitScene finds by name, so they must stay at the root.
        Point("GamePoint", new Vector3(2.5f, 5f, -2.5f), new Vector3(50f, -45f, 0f));
        Point("UIPoint", new Vector3(1.5f, 1.5f, -1.5f), new Vector3(30f, -45f, 0f));
        Point("SkinLockPoint", new Vector3(0f, 10.5f, -1.5f), new Vector3(20f, 0f, 0f));
        new GameObject("RoadPar");
        new GameObject("BallPar");
        new GameObject("EffectPar");
        Ui("RoadBg", null).AddComponent<Image>();
        BuildUIManager();
        GameObject sound = new GameObject("SoundHelper");
        Child("sourceAudio", sound.transform).AddComponent<AudioSource>();
        sound.AddComponent<SoundHelper>();
        GameObject test = Ui("TestUI", null);
        // TestUI is added and filled while its object is inactive, then activated, so it becomes
        // active with its fields already set. BuildUIManager treats the pages the same way.
        test.SetActive(false);
        Fill(test.AddComponent<TestUI>());
        test.SetActive(true);
        new GameObject("TestFPX").AddComponent<TestFPX>();
        // GameLoop is added last, after every object built above exists.
        new GameObject("GameLoop").AddComponent<GameLoop>();
    }

    private static void BuildUIManager()
    {
        GameObject root = Ui("UIManager", null);
        // The root stays inactive until every page has its component, fields, listeners, nesting
        // and manager reference. It is activated below.
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        Assembly game = typeof(UIManager).Assembly;
        foreach (string name in Enum.GetNames(typeof(UIType)))
        {
            GameObject page = Ui(name, root.transform);
            page.SetActive(false);
            // Two UIType names map to classes of other names: GameTurntableUI to UITurntablesSkin
            // and GameSignUI to UISignSkin. Every other name is a class of the same name in the
            // game's assembly.
            string cls = name == "GameTurntableUI" ? "UITurntablesSkin" : name == "GameSignUI" ? "UISignSkin" : name;
            Component ui = page.AddComponent(game.GetType(cls));
            // The order matters. BuildPage sets the fields it knows first, because Fill fills only
            // fields that are still null. Wire then reads the filled button fields, and Nest moves
            // children that Fill named after their fields.
            BuildPage(name, page, ui);
            Fill(ui);
            Wire(ui);
            Nest(page);
            // The manager field is "m" + name + "Page"; for example, StartUI goes into
            // mStartUIPage. CoinAniUi is the exception, with the field CoinAniPage.
            Set(manager, name == "CoinAniUi" ? "CoinAniPage" : "m" + name + "Page", page);
        }
        root.SetActive(true);
    }

    // What the helper can't guess: prefabs, configs and named children each page expects.
    private static void BuildPage(string name, GameObject page, Component ui)
    {
        Transform t = page.transform;
        switch (name)
        {
            case "GameTurntableUI":
                // Eight prizes get Ids 1 to 8, diamond amounts taken in order from the list, and
                // Order equal to Id. Each of the five rows gives one weight per Id, and every row
                // sums to 100; for example, 30+25+20+10+8+4+2+1.
                TurntableConfig config = ScriptableObject.CreateInstance<TurntableConfig>();
                int[] diamonds = { 1, 2, 3, 5, 8, 10, 15, 20 };
                int[][] rows =
                {
                    new[] { 30, 25, 20, 10, 8, 4, 2, 1 }, new[] { 25, 25, 20, 15, 8, 4, 2, 1 },
                    new[] { 20, 20, 20, 20, 10, 5, 3, 2 }, new[] { 10, 20, 30, 20, 10, 5, 3, 2 },
                    new[] { 40, 20, 15, 10, 8, 4, 2, 1 }
                };
                for (int i = 0; i < 8; i++)
                {
                    config.m_DiamondList.Add(new TurntableConfig.DiamondClass { Id = i + 1, Diamond = diamonds[i], Order = i + 1 });
                }
                foreach (int[] row in rows)
                {
                    TurntableConfig.Probability p = new TurntableConfig.Probability { ProbabilityList = new List<TurntableConfig.ProbabilityItem>() };
                    for (int i = 0; i < 8; i++)
                    {
                        p.ProbabilityList.Add(new TurntableConfig.ProbabilityItem { Id = i + 1, Probability = row[i] });
                    }
                    config.m_ProbabilityList.Add(p);
                }
                Set(ui, "m_Config", config);
                GameObject item = Ui("TurntableItem", t);
                Fill(item.AddComponent<TurntableItem>());
                // The TurntableItem template is filled, then deactivated. It stays under the page
                // and is handed over as a Transform.
                item.SetActive(false);
                Set(ui, "m_ItemPrefab", item.transform);
                break;
            case "CoinAniUi":
                // CoinAniUi expects a CoinRoot child holding one Image child named "0".
                Ui("0", Ui("CoinRoot", t).transform).AddComponent<Image>();
                break;
            case "LockNewSkinUI":
                // The preview holds SkinLockBall, with Wheel and Mid meshes, plus a SkinLockBase
                // mesh. Each object's name also selects its Materials/ resource through Mesh.
                GameObject par = new GameObject("mNewBallPar");
                par.transform.SetParent(t, false);
                GameObject ball = new GameObject("SkinLockBall");
                ball.transform.SetParent(par.transform, false);
                Mesh(new GameObject("Wheel"), ball.transform);
                Mesh(new GameObject("Mid"), ball.transform);
                Mesh(new GameObject("SkinLockBase"), par.transform);
                Set(ui, "mNewBallPar", par);
                break;
            case "GameSuccessUI":
                // This prefab and BallSelect below come from RegisterAll, which builds them before
                // it registers the scenes' contents.
                Set(ui, "mRankItem", Resources.Load<GameObject>("Prefabs/RankItem"));
                break;
            case "SelectSkinUI":
                Set(ui, "mBallSelect", Resources.Load<GameObject>("Prefabs/BallSelect"));
                GameObject view = Ui("ScrollView", t);
                RectTransform content = (RectTransform)Ui("Content", view.transform).transform;
                ScrollRect scroll = view.AddComponent<ScrollRect>();
                scroll.content = content;
                // Because the view is horizontal, Program.Drag moves Content along x.
                scroll.horizontal = true;
                view.AddComponent<ScrollRectCenter>();
                Set(ui, "Content", content);
                break;
        }
    }

    // The scene's buttons wired to the page's methods, as "Class.field:Method"; a GameObject field is
    // the button's own object, which the page shows and hides.
    private static readonly string[][] Buttons = Array.ConvertAll(new[]
    {
        "StartUI.mSpeedBtn:OnClickSpeedBtn", "StartUI.mSpeedUpBtn:OnClickSpeedUpBtn", "StartUI.mOfflineAwardBtn:OnClickOfflineAwardBtn",
        "LockNewSkinUI.mCollectBtn:BtnClickCollect", "SelectSkinUI.mSelectSKinTran:OnClickSelectBtn",
        "SelectSkinUI.mLookVideoTran:OnClickResidueBtn", "GameOffLineUI.mDoubleBtn:OnClickDoubleCollectBtn",
        "GameOffLineUI.mCollectBtn:OnClickCollectBtn", "GameFailUI.mDoubleBtn:OnClickDoubleBtn",
        "GameFailUI.mContinueBtn:OnClickContinueBtn", "GameSuccessUI.mDoubleBtn:OnClickDoubleBtn",
        "GameSuccessUI.mContinueBtn:OnClickGatherBtn"
    }, b => b.Split('.', ':'));

    // The button field the scene wires to a page's method, or null.
    public static string WiredButton(Component ui, string method)
    {
        // The match uses the component's runtime class name and the method name. For example, a
        // StartUI page with "OnClickSpeedBtn" gives "mSpeedBtn"; with no match, ?. yields null.
        return Array.Find(Buttons, b => b[0] == ui.GetType().Name && b[2] == method)?[1];
    }

    // The scene's persistent listeners: buttons and the name field wired to the page's methods.
    private static void Wire(Component ui)
    {
        foreach (string[] p in Buttons)
        {
            if (p[0] == ui.GetType().Name)
            {
                object field = Get(ui, p[1]);
                // A field that already holds a Button is used as it is. Otherwise the field is
                // taken as a GameObject and given a new Button, which is the Button Program.Click
                // finds on a GameObject field.
                Button b = field as Button ?? ((GameObject)field).AddComponent<Button>();
                // CreateDelegate binds by method name to this page instance. The named method must
                // exist on the page with no parameters and a void return, or scene building throws
                // here.
                b.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), ui, p[2]));
            }
        }
        // Any page with an InputField field named mInput gets both name-edit handlers, so those
        // two methods must exist on that page.
        InputField input = Get(ui, "mInput") as InputField;
        if (input != null)
        {
            input.onValueChanged.AddListener((UnityAction<string>)Delegate.CreateDelegate(typeof(UnityAction<string>), ui, "OnValueChangeKeyName"));
            input.onEndEdit.AddListener((UnityAction<string>)Delegate.CreateDelegate(typeof(UnityAction<string>), ui, "OnEndEditKeyName"));
        }
    }

    // Objects that sit inside another in the scene, so they show and hide with it.
    private static readonly string[] Nesting =
    {
        "mSpeedGoldTxt>mSpeedGoldPar", "mSpeedUpGoldTxt>mSpeedUpGoldPar", "mRankTxt>mOkGo", "mChampionImg>mOkGo",
        "mOkImg>mOkGo", "mCountDownTxt>mCountDownGo", "mGoTxt>mCountDownGo", "mCountDownGoBg>mCountDownGo",
        "mBookTxt>mBookBg", "mResidueTxt>mLookVideoTran"
    };

    /// <summary>
    /// A pair applies only when both objects are direct children of this page; pairs belonging to
    /// other pages find nothing and are skipped. For example, "mRankTxt&gt;mOkGo" moves mRankTxt
    /// under mOkGo, so hiding mOkGo also hides the rank text.
    /// </summary>
    private static void Nest(GameObject page)
    {
        foreach (string pair in Nesting)
        {
            string[] p = pair.Split('>');
            Transform child = page.transform.Find(p[0]);
            Transform parent = page.transform.Find(p[1]);
            if (child != null && parent != null)
            {
                child.SetParent(parent, false);
            }
        }
    }

    // ---------------------------------------------------------------- the reflection helper

    // Fills a component's null serialized fields with child objects of the field's type.
    public static void Fill(Component c)
    {
        // The walk stops at MonoBehaviour, so only fields declared in the game's own classes are
        // filled.
        for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo f in type.GetFields(All | BindingFlags.DeclaredOnly))
            {
                // Only fields the engine would serialize count: public fields, or fields marked
                // with SerializeField.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                object value = f.GetValue(c);
                // An existing array keeps its length, and only its null slots are filled, each
                // with a child named after the field plus the index; for example, slot 2 of mIcons
                // becomes child mIcons2.
                if (ft.IsArray && value != null)
                {
                    Array arr = (Array)value;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        arr.SetValue(arr.GetValue(i) ?? Make(ft.GetElementType(), f.Name + i, c.transform), i);
                    }
                }
                else if (value == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = ft.GetGenericArguments()[0];
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < 7; i++)
                    {
                        list.Add(et == typeof(string) ? "第" + (i + 1) + "天" : et == typeof(int) ? i + 1 : Make(et, f.Name + i, c.transform));
                    }
                    f.SetValue(c, list);
                }
                else if (value == null)
                {
                    // Make returns null for types it cannot build, which leaves those fields null.
                    object made = Make(ft, f.Name, c.transform);
                    if (made != null)
                    {
                        f.SetValue(c, made);
                    }
                }
            }
        }
    }

    private static object Make(Type type, string name, Transform parent)
    {
        if (type == typeof(AudioClip))
        {
            // An AudioClip is loaded from sound/<field name> rather than created.
            return Resources.Load<AudioClip>("sound/" + name);
        }
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return null;
        }
        GameObject go = Ui(name, parent);
        // GameObject, Transform and RectTransform fields get a UI child carrying an Image, so Show
        // lists them as images.
        if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
        {
            go.AddComponent<Image>();
            return type == typeof(GameObject) ? go : go.transform;
        }
        Component comp = go.AddComponent(type);
        // Components from the game's assembly are filled recursively. Engine components such as
        // Button or Text are not, because they come from the UnityEngine assembly.
        if (type.Assembly != typeof(GameObject).Assembly)
        {
            Fill(comp);
        }
        return comp;
    }

    // ---------------------------------------------------------------- prefabs

    private static GameObject BuildBall()
    {
        GameObject ball = new GameObject("Ball");
        // FreezeRotation stops the body from rolling. The Wheel's capsule below has the same
        // radius and a height of 0.24, twice the radius.
        ball.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        ball.AddComponent<SphereCollider>().radius = BallRadius;
        ball.AddComponent<AudioSource>();
        GameObject wheel = Mesh(new GameObject("Wheel"), ball.transform);
        wheel.tag = "Ball";
        CapsuleCollider capsule = wheel.AddComponent<CapsuleCollider>();
        capsule.radius = BallRadius;
        capsule.height = BallRadius * 2;
        Mesh(new GameObject("Mid"), ball.transform);
        GameObject canvas = Ui("NameCanvas", ball.transform);
        canvas.AddComponent<NameCanvasMono>();
        Ui("Your", canvas.transform).AddComponent<Image>();
        Ui("nameTxt", canvas.transform).AddComponent<Text>();
        // Crown_R, NameCanvas/nameTxt and the particle children are found by these names
        // elsewhere; Program.Ball reads the first two.
        Child("Crown_R", ball.transform).AddComponent<CrownMono>();
        foreach (string name in new[] { "SpeedUp", "SpeedUpLight", "SpeedDown", "Drift" })
        {
            Child(name, ball.transform).AddComponent<ParticleSystem>();
        }
        return ball;
    }

    // Small enough that balls spawned 0.25 apart don't land on each other; resting y = -0.13.
    private const float BallRadius = 0.12f;

    // The road: leg 1 toward -x from x=+1, leg 2 toward +z along x=-9, leg 3 toward -x along z=10.
    // Tops at y=-0.25, width 1.6. A ball turning takes 27 steps and moves about 1.06*speed/100
    // forward and 0.7*speed/100 sideways, so it starts turning that far before the next leg's centre
    // line. A computer ball turns 0.55-0.6 before a turn point; the points suit speeds 90-170.
    private static GameObject BuildLevel(string name)
    {
        GameObject level = new GameObject(name);
        Transform t = level.transform;
        // The box spans follow from centre plus or minus half the size. Leg 1 covers x from +1.0
        // to -9.8, leg 2 covers z from -0.8 to 10.8, and leg 3 covers x from -8.2 to -22.0.
        Box("Leg1", t, "Road", new Vector3(-4.4f, -0.5f, 0f), new Vector3(10.8f, 0.5f, 1.6f), false);
        Box("Leg2", t, "Road", new Vector3(-9f, -0.5f, 5f), new Vector3(1.6f, 0.5f, 11.6f), false);
        Box("Leg3", t, "Road", new Vector3(-15.1f, -0.5f, 10f), new Vector3(13.8f, 0.5f, 1.6f), false);
        Transform road = Child("Road", t).transform;
        // The turn points sit at the ball's resting height. Turn1 is 0.8 short of leg 2's centre
        // line (x=-9), and Turn2 is 0.85 short of leg 3's (z=10).
        Child("Turn1", road).transform.position = new Vector3(-8.2f, -0.13f, 0f);
        Child("Turn2", road).transform.position = new Vector3(-9f, -0.13f, 9.15f);
        // The four trigger boxes, tagged by their role, carry no mesh. The End box sits at
        // x=-18.5, inside leg 3's span.
        Box("End", t, "End", new Vector3(-18.5f, 0f, 10f), new Vector3(0.4f, 1f, 2f), true);
        Box("Jump", t, "Jump", new Vector3(-3f, 0f, 0f), new Vector3(0.4f, 0.6f, 1.6f), true);
        Box("SpeedUp", t, "SpeedUp", new Vector3(-9f, 0f, 3.5f), new Vector3(1.6f, 0.6f, 0.4f), true);
        Box("SpeedDown", t, "SpeedDown", new Vector3(-13f, 0f, 10f), new Vector3(0.4f, 0.6f, 1.6f), true);
        Vector3[] coins =
        {
            new Vector3(-2f, 0f, 0f), new Vector3(-4.5f, 0f, 0f), new Vector3(-6f, 0f, 0f),
            new Vector3(-9f, 0f, 2.5f), new Vector3(-9f, 0f, 5f), new Vector3(-9f, 0f, 6.5f),
            new Vector3(-12f, 0f, 10f), new Vector3(-14.5f, 0f, 10f), new Vector3(-16f, 0f, 10f)
        };
        foreach (Vector3 pos in coins)
        {
            // Each coin is a Gold object with GoldMono, plus a 0.6-unit trigger child tagged
            // "Gold" at the same world position. There are three coins per leg.
            GameObject coin = Child("Gold", t);
            coin.transform.position = pos;
            coin.AddComponent<GoldMono>();
            Box("Coin", coin.transform, "Gold", pos, new Vector3(0.6f, 0.6f, 0.6f), true);
        }
        return level;
    }

    // ---------------------------------------------------------------- small builders

    private static GameObject Box(string name, Transform parent, string tag, Vector3 pos, Vector3 size, bool trigger)
    {
        // Only solid boxes get a MeshRenderer. Mesh re-parents them to the same parent, so the
        // only effect is the renderer with Materials/<name>, for example Materials/Leg1.
        GameObject go = trigger ? Child(name, parent) : Mesh(Child(name, parent), parent);
        go.tag = tag;
        // The position is set in world space after parenting.
        go.transform.position = pos;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    private static GameObject Mesh(GameObject go, Transform parent)
    {
        go.transform.SetParent(parent, false);
        // The material is chosen by the object's name, so renaming an object changes which
        // material it loads.
        go.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/" + go.name);
        return go;
    }

    private static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    private static GameObject Ui(string name, Transform parent)
    {
        // UI objects get a RectTransform from creation. With a parent, SetParent keeps local
        // values rather than world placement.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    private static void Point(string name, Vector3 pos, Vector3 euler)
    {
        // These anchors carry only a position and a rotation, no components.
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.transform.eulerAngles = euler;
    }

    private static void Camera(GameObject go)
    {
        go.tag = "MainCamera";
        go.AddComponent<UnityEngine.Camera>();
        go.AddComponent<AudioListener>();
    }

    public static object Get(object o, string field)
    {
        // The search runs from the most derived class upward and returns the first field of that
        // name. It returns null when none exists, the same result as a field that holds null.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, All | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f.GetValue(o);
            }
        }
        return null;
    }

    private static void Set(object o, string field, object value)
    {
        // A field name that does not exist makes GetField return null, so SetValue throws
        // NullReferenceException.
        o.GetType().GetField(field, All).SetValue(o, value);
    }
}
