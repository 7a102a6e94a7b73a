// The console host: does the engine's and the phone's part. It builds the scenes, starts the game
// as the phone does, then reads one command a line from stdin (see README) and runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// DeclaredOnly limits each GetMethods call to one class. Click walks BaseType itself, so a
    /// method on the page's own class wins over a same-named one in a base class, and private
    /// base-class methods are still reached.
    /// </summary>
    private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    /// <summary>
    /// Invariant culture keeps parsing and printing independent of the host locale, so "wait 0.5"
    /// parses the same everywhere and slider values print with a dot.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // The first command-line argument becomes the channel field of the init string sent in
        // Launch; without one, "default" is used.
        Launch(args.Length > 0 ? args[0] : "default");
        string line;
        // ReadLine returns null at end of input, which ends the loop and the program, so a script
        // needs no quit command.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are dropped before the frame step below, so
            // comments in a script do not advance time.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                // RemoveEmptyEntries lets several spaces separate words. w[0] is never empty here
                // because blank lines were skipped above.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Methods called through reflection (Click's m.Invoke) wrap their exception,
                // possibly several times. Unwrapping prints the game's own exception type and
                // message instead of TargetInvocationException.
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                // The error is printed and the loop goes on, so one bad command does not end the
                // script.
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            // The catch falls through to this test, so a command that failed is still followed by
            // its frame.
            if (!line.StartsWith("wait "))
            {
                Engine.Step();
            }
        }
    }

    // What the engine and the phone do at launch: the first scene, then the SDK's init messages.
    public static void Launch(string channel)
    {
        Scenes.RegisterAll();
        // BuildLoading, registered just above under this name, creates the SdkManager object that
        // the next line looks up by name.
        SceneManager.LoadScene("Loading");
        GameObject sdk = GameObject.Find("SdkManager");
        // The fields are joined with '@', and the channel from the command line is the second
        // field.
        sdk.SendMessage("InitUM", "key@" + channel + "@com.example.ballrace@1100@1.0");
        // SendMessage dispatches by method name, so these strings must match method names on the
        // SdkManager component.
        sdk.SendMessage("InitAD", "com.example.ballrace.AdBridge");
    }

    // One command; every command but `wait` is followed by one frame.
    private static void Run(string[] w)
    {
        // Only w[0] is known to exist. A missing later word raises IndexOutOfRangeException, which
        // Main prints as an error line.
        switch (w[0])
        {
            case "wait":
                // For example, "wait 1.5" parses 1.5 with invariant culture and hands it to
                // Engine.Run; Main steps no extra frame after it.
                Engine.Run(float.Parse(w[1], Inv));
                break;
            case "press":
                // Only mouse button 0 is simulated. Press and release are separate commands, so a
                // script can hold the button across waits.
                Input.SetMouseButtonDown(0);
                break;
            case "release":
                Input.SetMouseButtonUp(0);
                break;
            case "click":
                // Words after the third are joined back with single spaces into one argument. For
                // example, "click P M 3" passes "3"; with only three words, arg is null.
                Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                break;
            case "type":
                // The named field is cast to InputField, so naming a field of any other type
                // throws InvalidCastException.
                InputField field = (InputField)Scenes.Get(Page(w[1]), w[2]);
                field.text = string.Join(" ", w.Skip(3));
                // onEndEdit is raised by hand after the text is set, as finishing an edit on the
                // device would.
                field.onEndEdit.Invoke(field.text);
                break;
            case "drag":
                Drag(Page(w[1]), float.Parse(w[2], Inv));
                break;
            case "ad":
                // Any second word other than "ok" is reported as a failed reward ad.
                GameObject.Find("SdkManager").SendMessage(w[1] == "ok" ? "OnRewardADSuccess" : "OnRewardADFailed");
                break;
            case "show":
                Show();
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
    }

    // ---------------------------------------------------------------- taps

    // PAGE: a scene object of that name (the pages are named after their UIType), else a component class.
    private static MonoBehaviour Page(string name)
    {
        // The array is built once because it is searched twice below.
        GameObject[] all = SceneObjects().ToArray();
        // A name match takes the first MonoBehaviour on the first matching object. Only when no
        // object of that name carries one does the search fall back to a component class name, for
        // example "TestUI".
        MonoBehaviour page = all.Where(g => g.name == name).Select(g => g.GetComponent<MonoBehaviour>()).FirstOrDefault(m => m != null)
            ?? all.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(m => m.GetType().Name == name);
        if (page == null)
        {
            throw new ArgumentException("no page " + name);
        }
        // A page that exists but is hidden, itself or through a parent, throws instead of being
        // tapped silently.
        if (!page.gameObject.activeInHierarchy)
        {
            throw new InvalidOperationException(name + " is not shown");
        }
        return page;
    }

    private static void Click(string pageName, string name, string arg)
    {
        MonoBehaviour page = Page(pageName);
        // A method that the scene wires to a button is clicked through that button.
        name = Scenes.WiredButton(page, name) ?? name;
        // Get returns null when no field has this name. A plain method name therefore falls
        // through to the method search below.
        object member = Scenes.Get(page, name);
        if (member is GameObject go)
        {
            // A GameObject field stands for the Button on that object. If the object has none,
            // member becomes null and the method search below runs instead.
            member = go.GetComponent<Button>();
        }
        if (member is Selectable sel)
        {
            if (!sel.gameObject.activeInHierarchy)
            {
                throw new InvalidOperationException(pageName + "." + name + " is not shown");
            }
            // A disabled control prints a line instead of throwing, so a script can observe that a
            // button is off and go on. A Selectable that is neither a Button nor a Toggle, such as
            // a Slider, returns without any action.
            if (!sel.interactable)
            {
                Console.WriteLine("disabled " + pageName + "." + name);
            }
            else if (sel is Button button)
            {
                button.onClick.Invoke();
            }
            else if (sel is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
            }
            return;
        }
        // The search runs from the page's own class up through its bases. The first class
        // declaring a method of that name with zero or one parameter wins; overloads with more
        // parameters are skipped.
        for (Type t = page.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            if (m != null)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && arg == null)
                {
                    throw new ArgumentException(name + " needs an argument");
                }
                // The argument text is converted to the parameter's type with invariant culture;
                // for example, "3" becomes int 3. A parameterless method ignores any argument
                // given.
                m.Invoke(page, ps.Length == 0 ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType, Inv) });
                return;
            }
        }
        throw new ArgumentException("no button or method " + pageName + "." + name);
    }

    // A finger drag on the page's scroll view: the content follows it, then the drag ends.
    private static void Drag(MonoBehaviour page, float dx)
    {
        // The scroll view is located through its end-drag handler, the first one anywhere under
        // the page. The object carrying that handler is expected to hold the ScrollRect as well.
        IEndDragHandler handler = page.GetComponentsInChildren<MonoBehaviour>().OfType<IEndDragHandler>().FirstOrDefault();
        if (handler == null)
        {
            throw new ArgumentException(page.name + " has no scroll view");
        }
        GameObject view = ((MonoBehaviour)handler).gameObject;
        ScrollRect scroll = view.GetComponent<ScrollRect>();
        // The axis follows the ScrollRect. A horizontal view moves dx along x, any other along y;
        // for example, "drag SelectSkinUI -200" moves the horizontal skin list's content 200 units
        // toward -x.
        Vector2 delta = scroll.horizontal ? new Vector2(dx, 0f) : new Vector2(0f, dx);
        scroll.content.localPosition += new Vector3(delta.x, delta.y, 0f);
        // Every end-drag handler on the view object receives the same event, not just the one
        // found above.
        foreach (IEndDragHandler h in view.GetComponents<MonoBehaviour>().OfType<IEndDragHandler>())
        {
            // Only delta is filled in; handlers reading other PointerEventData fields get their
            // defaults.
            h.OnEndDrag(new PointerEventData { delta = delta });
        }
    }

    // ---------------------------------------------------------------- show

    private static void Show()
    {
        StringBuilder sb = new StringBuilder();
        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
        // Pages are children of the root named "UIManager". With no such root, no page lines are
        // printed.
        GameObject manager = roots.FirstOrDefault(r => r.name == "UIManager");
        // Active pages print in UIType enum order, not hierarchy order.
        foreach (string type in Enum.GetNames(typeof(UIType)))
        {
            Transform page = manager == null ? null : manager.transform.Find(type);
            if (page != null && page.gameObject.activeInHierarchy)
            {
                sb.Append("page ").Append(type).Append('\n');
                foreach (Transform child in page)
                {
                    // The page object itself is not passed to Items. Only its children print, each
                    // line indented by two spaces.
                    Items(child, "  ", sb);
                }
            }
        }
        foreach (GameObject root in roots)
        {
            // UIManager and BallPar are excluded here because they get their own sections above
            // and below. Every other active root prints with the "screen " prefix.
            if (root.activeInHierarchy && root != manager && root.name != "BallPar")
            {
                Items(root.transform, "screen ", sb);
            }
        }
        // Each direct child of an active BallPar is reported through Ball, which skips inactive
        // children and children without data.
        foreach (GameObject root in roots.Where(r => r.name == "BallPar" && r.activeInHierarchy))
        {
            foreach (Transform ball in root.transform)
            {
                Ball(ball, sb);
            }
        }
        foreach (GameObject go in SceneObjects())
        {
            AudioSource source = go.GetComponent<AudioSource>();
            // A sound is listed only while audible: an active object, an enabled source that is
            // playing, a clip, and volume above zero.
            if (go.activeInHierarchy && source != null && source.enabled && source.isPlaying && source.clip != null && source.volume > 0f)
            {
                sb.Append("sound ").Append(source.clip.name).Append('\n');
            }
        }
        if (Camera.main != null)
        {
            sb.Append("camera pos=").Append(Camera.main.transform.position).Append('\n');
        }
        // The whole report is built first and written with one call.
        Console.Write(sb.ToString());
    }

    private static void Items(Transform t, string prefix, StringBuilder sb)
    {
        // The test uses activeSelf because callers only descend into active objects. A zero scale
        // also counts as hidden, and either case skips the whole subtree.
        if (!t.gameObject.activeSelf || t.localScale == Vector3.zero)
        {
            return;
        }
        string name = t.name;
        foreach (Component c in t.GetComponents<Component>())
        {
            // A fully transparent graphic is left out, but the object's other components and its
            // children are still listed.
            if (c is Graphic g && g.color.a <= 0f)
            {
                continue;
            }
            switch (c)
            {
                case Text text:
                    // Newlines inside the text are escaped, so each item stays on one output line.
                    sb.Append(prefix).Append("text ").Append(name).Append(": ").Append(text.text?.Replace("\n", "\\n")).Append('\n');
                    break;
                case Image image:
                    sb.Append(prefix).Append("image ").Append(name).Append(image.sprite != null ? ": " + image.sprite.name : "").Append('\n');
                    break;
                case RawImage raw:
                    // Any color other than pure white marks the raw image " dim"; a partly
                    // transparent one counts too.
                    bool dim = raw.color != Color.white;
                    sb.Append(prefix).Append("raw ").Append(name).Append(": ").Append(raw.texture != null ? raw.texture.name : "").Append(dim ? " dim" : "").Append('\n');
                    break;
                case InputField input:
                    sb.Append(prefix).Append("input ").Append(name).Append(": ").Append(input.text).Append('\n');
                    break;
                case Slider slider:
                    sb.Append(prefix).Append("slider ").Append(name).Append(": ").Append(slider.value.ToString("0.00", Inv)).Append('\n');
                    break;
                case Toggle toggle:
                    sb.Append(prefix).Append("toggle ").Append(name).Append(toggle.isOn ? ": on" : ": off").Append('\n');
                    break;
                case TestFPX fpx:
                    // The FPS counter has no public text here, so its private "label" field is
                    // read through reflection.
                    sb.Append(prefix).Append("fps ").Append(Scenes.Get(fpx, "label")).Append('\n');
                    break;
            }
            // A disabled control gets an extra "disabled" line after its item line.
            if (c is Selectable sel && !sel.interactable)
            {
                sb.Append(prefix).Append("disabled ").Append(name).Append('\n');
            }
        }
        foreach (Transform child in t)
        {
            Items(child, prefix, sb);
        }
    }

    private static void Ball(Transform ball, StringBuilder sb)
    {
        BallMono mono = ball.GetComponent<BallMono>();
        // The ball's data sits in the BallMono field mIBall and is read through reflection. A ball
        // without a BallMono, or whose field is still null, prints nothing.
        IBall data = mono == null ? null : (IBall)Scenes.Get(mono, "mIBall");
        if (!ball.gameObject.activeSelf || data == null)
        {
            return;
        }
        // This relies on the ball prefab's layout from Scenes.BuildBall: the NameCanvas/nameTxt
        // Text and the Crown_R child are looked up by path.
        Text name = ball.Find("NameCanvas/nameTxt").GetComponent<Text>();
        sb.Append("ball ").Append(name.text).Append(" pos=").Append(ball.position)
            .Append(" state=").Append(data.pAttr.ballState)
            .Append(" crown=").Append(ball.Find("Crown_R").gameObject.activeSelf ? "yes" : "no")
            .Append(" speed=").Append(data.pAttr.addSpeed.ToString("0.00", Inv))
            .Append(" gold=").Append(data.pAttr.goldCount)
            .Append(" skin=").Append(data.monoAttr.midMaterial.mainTexture?.name)
            .Append(data.monoAttr.driftPar.isPlaying ? " drift" : "")
            .Append(data.pAttr.ballType == BallType.Player ? " player" : "").Append('\n');
    }

    // Every object in the scene, depth first, in creation order.
    private static IEnumerable<GameObject> SceneObjects()
    {
        Stack<Transform> todo = new Stack<Transform>();
        // Roots are pushed in reverse, and children likewise below, so pops come out in hierarchy
        // order. For example, roots A and B, with A holding a1 and a2, yield A, a1, a2, B.
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects().Reverse())
        {
            todo.Push(root.transform);
        }
        while (todo.Count > 0)
        {
            Transform t = todo.Pop();
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                todo.Push(t.GetChild(i));
            }
        }
    }
}
