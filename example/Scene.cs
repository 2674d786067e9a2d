// The scenes, the sign-in one and the game's, as Unity scene files would hold them: the objects,
// their serialized fields and the buttons' persistent listeners; and the commands that the example
// reads.
using System;
using System.Globalization;
using System.Linq;
using Belranix.Store;
using Belranix.Store.Paypal;
using Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Sets the web page's stand-in and loads the sign-in scene; once the frame in which the page
    /// answers has run, loads the game's scene, its URL fields pointed at the services.
    /// </summary>
    public static void Load(LocalServices services, string userName = null, string userId = null)
    {
        // The picture URL is appended to services.Url with no separator, so that URL must end in a
        // slash.
        EngineHost.Page = new WebPage("Facebook", userName, userId, services.Url + "picture.png").Call;
        EngineHost.Load(BuildSignIn);
        // Without this frame the game's scene would replace the sign-in one before the frame in
        // which the page answers has run.
        EngineHost.Frame();
        EngineHost.Load(() => Build(services.Url));
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // RectTransform goes first so the GameObject is built with a RectTransform instead of a
        // plain Transform; every object made here is a UI rect.
        GameObject go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        // A null parent leaves the object at the scene's root; false keeps its local values
        // instead of adjusting them for the new parent.
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static Text Label(string name, Transform parent, string text, bool translate = false)
    {
        Text t = Make(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        if (translate)
            t.gameObject.AddComponent<bl_TranslateText>();
        return t;
    }

    /// <summary>
    /// A null onClick lets the caller bind a component that is attached only after the button
    /// exists, as Invite and Share do. Labels here are translated unless told otherwise, unlike
    /// Label.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick, string label = null, bool translate = true)
    {
        Button b = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null)
            b.onClick.AddListener(onClick);
        if (label != null)
            Label("Text", b.transform, label, translate);
        return b;
    }

    /// <summary>
    /// Fields are set by name, so each name must match the component's field letter for letter. The
    /// target is returned so a call can go on from it, as Share's does.
    /// </summary>
    static T Set<T>(T target, params (string Field, object Value)[] fields)
    {
        foreach ((string Field, object Value) f in fields)
            EngineHost.Set(target, f.Field, f.Value);
        return target;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The first scene: Facebook, kept across scenes, with the UI that shows who signed in.
    /// </summary>
    static void BuildSignIn()
    {
        Transform canvas = Make("Canvas", null, typeof(Canvas)).transform;
        GameObject facebook = Make("Facebook", canvas, typeof(bl_Facebook));
        Set(facebook.GetComponent<bl_Facebook>(), ("m_Text", Label("Name", facebook.transform, "")));
        Make("FacebookName", canvas, typeof(Text), typeof(bl_FacebookUI)).GetComponent<bl_FacebookUI>().m_Type = bl_FacebookUI.Type.UserName;
        Make("FacebookPicture", canvas, typeof(RawImage), typeof(bl_FacebookUI)).GetComponent<bl_FacebookUI>().m_Type = bl_FacebookUI.Type.Picture;
        GameObject welcome = Make("Welcome", canvas, typeof(bl_FacebookWelcome));
        GameObject welcomeUI = Make("WelcomeUI", welcome.transform, typeof(Animator));
        Set(welcome.GetComponent<bl_FacebookWelcome>(), ("m_Text", Label("Text", welcomeUI.transform, "")), ("WelcomeUI", welcomeUI));
    }

    static void Build(string url)
    {
        Make("Main Camera", null, typeof(Camera));
        Transform canvas = Make("Canvas", null, typeof(Canvas)).transform;
        // The menu stays hidden until the splash's finish listener activates it.
        GameObject menu = Hidden(Make("Menu", canvas));
        Label("Title", menu.transform, "PLAY", true);

        // The store, with its prefabs held outside the scene as assets.
        Transform prefabs = Hidden(Make("Prefabs", null)).transform;
        GameObject store = Make("Store", canvas, typeof(bl_Store), typeof(bl_PaypalIPN));
        bl_Store s = store.GetComponent<bl_Store>();
        Transform content = Make("Content", store.transform, typeof(Animator)).transform;
        Btn("Close", content, s.Close, "CLOSE");
        Text coins = Label("Coins", content, "0");
        Button buyCoins = Btn("BuyCoins", content, () => s.SetBuyCoinsWindow(true), "BUY COINS", false);
        // The numbers passed to ShowWindow index into Windows: 0 is the items window, 1 the info
        // window.
        Btn("ItemsTab", content, () => s.ShowWindow(0), "ITEMS", false);
        Btn("InfoTab", content, () => s.ShowWindow(1), "INFO", false);
        GameObject itemsWindow = Make("ItemsWindow", content);
        Transform categories = Make("Categories", itemsWindow.transform).transform;
        Transform items = Make("Items", itemsWindow.transform).transform;
        string[] sorts = { "PriceSort", "PriceSortReverse", "StatusSort", "StatusSortReverse" };
        for (int i = 0; i < sorts.Length; i++)
        {
            // A copy per pass, since the lambdas would otherwise share i and all call OrderBy(4),
            // its value after the loop. The ids follow the array, from 0 for PriceSort to 3 for
            // StatusSortReverse.
            int id = i;
            Btn(sorts[i], itemsWindow.transform, () => s.OrderBy(id));
        }
        GameObject infoWindow = Hidden(Make("InfoWindow", content));
        Btn("Terms", infoWindow.transform, s.TermsOfUse, "TERMS OF USE", false);
        GameObject coinsWindow = Hidden(Make("BuyCoinsWindow", store.transform, typeof(Animator)));
        Transform packs = Make("Packs", coinsWindow.transform).transform;
        Btn("CloseCoins", coinsWindow.transform, () => s.SetBuyCoinsWindow(false), "CLOSE");
        GameObject waitingUI = Hidden(Make("WaitingUI", store.transform));
        GameObject waiting = Make("WaitingWindow", waitingUI.transform);
        Label("Text", waiting.transform, "WAITING FOR PAYMENT...");
        Btn("Check", waiting.transform, s.CheckPurchase, "CHECK", false);
        GameObject checking = Hidden(Make("CheckingWindow", waitingUI.transform));
        Label("Text", checking.transform, "CHECKING PAYMENT...");
        GameObject finish = Hidden(Make("FinishWindow", waitingUI.transform));
        Text finalText = Label("FinalText", finish.transform, "");
        InputField txn = Make("Txn", finish.transform, typeof(InputField)).GetComponent<InputField>();

        // Made under the hidden Prefabs root, so this template and its children are inactive in
        // the hierarchy; it is only handed to the store as ItemPrefab.
        GameObject item = Make("ItemPrefab", prefabs, typeof(bl_StoreProductUI), typeof(CanvasGroup), typeof(Image), typeof(Button));
        bl_StoreProductUI product = item.GetComponent<bl_StoreProductUI>();
        item.GetComponent<Button>().onClick.AddListener(product.OnPurchase);
        product.NameText = Label("Name", item.transform, "");
        product.PriceText = Label("Price", item.transform, "");
        product.ButtonText = Label("Select", item.transform, "");
        product.PreviewImage = Make("Preview", item.transform, typeof(Image)).GetComponent<Image>();
        Set(product, ("InUseUI", Hidden(Make("InUse", item.transform, typeof(Image)))));
        GameObject category = Make("CategoryPrefab", prefabs, typeof(bl_CategoryButton), typeof(Image), typeof(Button));
        category.GetComponent<Button>().onClick.AddListener(category.GetComponent<bl_CategoryButton>().OnSelect);
        Set(category.GetComponent<bl_CategoryButton>(), ("m_Text", Label("Text", category.transform, "")));
        GameObject pack = Make("CoinsPrefab", prefabs, typeof(bl_CoinsOptionUI), typeof(Image), typeof(Button));
        pack.GetComponent<Button>().onClick.AddListener(pack.GetComponent<bl_CoinsOptionUI>().OnPurchase);
        Set(pack.GetComponent<bl_CoinsOptionUI>(), ("NameText", Label("Name", pack.transform, "")), ("USDText", Label("Price", pack.transform, "")),
            ("TypeUI", new[] { "NORMAL", "HOT", "PREMIUM" }.Select(t => Hidden(Label(t, pack.transform, t).gameObject)).ToArray()));

        Set(s, ("Content", content.GetComponent<Animator>()), ("BuyCoinsWindow", coinsWindow.GetComponent<Animator>()), ("WaitingUI", waitingUI),
            ("WaitingWindow", waiting), ("ChekingWindow", checking), ("FinishWindow", finish), ("ItemPrefab", item), ("CategoryPrefab", category),
            ("CoinsPrefab", pack), ("CoinsPanel", packs), ("ItemsPanel", items), ("CategoryPanel", categories), ("CoinsText", coins),
            ("FinalText", finalText), ("TxnInput", txn), ("PurchaseCoinsButton", buyCoins), ("Windows", new[] { itemsWindow, infoWindow }));
        // Paths are appended to url directly, so url must end in a slash.
        Set(store.GetComponent<bl_PaypalIPN>(), ("BussinesEmail", "payments@example.com"), ("ListenerUrl", url + "listener"),
            ("ReturnUrl", url + "return"), ("CheckerUrl", url + "checker"));

        // Languages.
        bl_Translate languages = Make("Languages", canvas, typeof(bl_Translate), typeof(Animator)).GetComponent<bl_Translate>();
        // Select's index is a fresh parameter for each element, so no copy is needed; the n-th
        // name in the enum's order passes n, the second passing 1.
        Button[] languageButtons = Enum.GetNames(typeof(Languages)).Select((name, i) => Btn(name, languages.transform, () => languages.SwitchLanguage(i), name, false)).ToArray();
        Set(languages, ("m_Buttons", languageButtons), ("Anim", languages.GetComponent<Animator>()));
        Btn("OpenStore", canvas, s.Show, "STORE").gameObject.AddComponent<bl_TooltipUI>().Text = "Spend your coins on colors, skins and avatars";
        bl_TooltipUI lightTip = Btn("OpenLanguages", canvas, languages.Show, "LANGUAGES").gameObject.AddComponent<bl_TooltipUI>();
        lightTip.Text = "Pick your language";
        lightTip.BackgroundColor = new Color(0.95f, 0.95f, 0.9f, 0.92f);
        Set(Make("Translator", null, typeof(bl_TranslateScene)).GetComponent<bl_TranslateScene>(), ("APIUrl", url + "translate"), ("BarText", new Texture2D { name = "Bar" }));
        Set(Make("TranslateManager", null, typeof(bl_TranslateManager)).GetComponent<bl_TranslateManager>(), ("APIUrl", url + "translate"),
            ("From", Languages.English), ("To", Languages.Russo), ("TextToTranslate", "HELLO WORLD"));

        // Facebook.
        Button invite = Btn("Invite", canvas, null, "INVITE");
        // The component is added first so that its Invite method can be bound as the listener.
        invite.onClick.AddListener(invite.gameObject.AddComponent<bl_FacebookInvite>().Invite);
        Button share = Btn("Share", canvas, null, "SHARE");
        // Set returns the same component, so Share is bound to the instance whose Name was just
        // set.
        share.onClick.AddListener(Set(share.gameObject.AddComponent<bl_FacebookShare>(), ("Name", "Come play")).Share);

        // Tooltip, floating text, splash.
        GameObject floating = Make("FloatingText", canvas, typeof(bl_FloatingToDirectionText), typeof(CanvasGroup));
        Set(floating.GetComponent<bl_FloatingToDirectionText>(), ("m_Text", Label("Text", floating.transform, "")), ("m_Alpha", floating.GetComponent<CanvasGroup>()));
        GameObject tooltip = Make("Tooltip", canvas, typeof(bl_Tooltip), typeof(CanvasGroup), typeof(Image));
        Label("Text", tooltip.transform, "");
        GameObject splash = Make("Splash", canvas, typeof(bl_Splash));
        GameObject splashContent = Make("Content", splash.transform);
        bl_Splash.OnFinish onFinish = new bl_Splash.OnFinish();
        onFinish.AddListener(() => menu.SetActive(true));
        Set(splash.GetComponent<bl_Splash>(), ("BackgroundRect", Make("Background", splashContent.transform, typeof(CanvasGroup), typeof(Image)).transform),
            ("LogoRect", Make("Logo", splashContent.transform, typeof(CanvasGroup), typeof(Image)).transform),
            ("Vignette", Make("Vignette", splashContent.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>()), ("Content", splashContent),
            ("Duration", 4f), ("FadeLogoWhenTimeIn", 2f), ("m_OnFinish", onFinish));

        // Objects that wear the equipped products.
        GameObject cube = Make("Cube", null, typeof(Renderer), typeof(bl_StoreApplicator));
        cube.GetComponent<Renderer>().materials = new[] { new Material { name = "Default" } };
        bl_StoreApplicator applicator = cube.GetComponent<bl_StoreApplicator>();
        applicator.m_Render = cube.GetComponent<Renderer>();
        GameObject skin = Make("Skin", null, typeof(Renderer), typeof(bl_StoreApplicator));
        Material skinMaterial = new Material { name = "SkinMaterial" };
        skin.GetComponent<Renderer>().materials = new[] { skinMaterial };
        applicator = skin.GetComponent<bl_StoreApplicator>();
        applicator.Category = 1;
        applicator.Type = StoreItemsType.Textures;
        // The same material instance placed in the renderer's array, so changes made through the
        // applicator show on the renderer.
        applicator.m_Material = skinMaterial;
        GameObject avatar = Make("Avatar", null, typeof(SpriteRenderer), typeof(bl_StoreApplicator));
        applicator = avatar.GetComponent<bl_StoreApplicator>();
        applicator.Category = 2;
        applicator.Type = StoreItemsType.Sprite;
        applicator.m_Sprite = avatar.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// The N-th (from 0) active object of that name, in hierarchy order.
    /// </summary>
    public static GameObject Find(string name, int index = 0)
    {
        // Null when fewer than index + 1 objects have the name; index 2 gives the third.
        return EngineHost.Objects().Where(g => g.name == name).Skip(index).FirstOrDefault();
    }

    /// <summary>
    /// Runs one command line; false for quit. Each action is followed by a frame.
    /// </summary>
    public static bool Command(string line)
    {
        // At most two parts, so the argument keeps its spaces, as mouse needs for "x y"; a blank
        // line gives no words and so the empty verb.
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : "";
        // "Name#2" picks the third object named Name; text after '#' that is not a number makes
        // int.Parse throw.
        string[] target = arg.Split('#');
        // Looked up before the switch, and only for the verbs that act on an object.
        GameObject go = verb == "click" || verb == "enter" || verb == "exit" ? Find(target[0], target.Length > 1 ? int.Parse(target[1]) : 0) : null;
        switch (verb)
        {
            case "quit":
                return false;
            case "show":
                // No frame follows show, so reading the state does not advance it.
                Console.Write(EngineHost.Show());
                return true;
            case "wait":
                // The invariant culture makes "0.5" parse the same whatever the machine's locale.
                EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "mouse":
                // Fewer than two numbers make the indexing throw.
                string[] xy = arg.Split(' ');
                EngineHost.SetMouse(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                break;
            case "gui":
                EngineHost.PressGui(arg);
                break;
            case "click":
            case "enter":
            case "exit":
                // A missing object is reported and no frame runs.
                if (go == null)
                {
                    Console.WriteLine("No active object named " + arg);
                    return true;
                }
                if (verb == "click")
                    go.GetComponent<Button>()?.OnPointerClick(new PointerEventData());
                else if (verb == "enter")
                    Array.ForEach(go.GetComponents<IPointerEnterHandler>(), h => h.OnPointerEnter(new PointerEventData()));
                else
                    Array.ForEach(go.GetComponents<IPointerExitHandler>(), h => h.OnPointerExit(new PointerEventData()));
                break;
            // A blank line does nothing and runs no frame.
            case "":
                return true;
            default:
                Console.WriteLine("Unknown command: " + line);
                return true;
        }
        // Only mouse, gui, click, enter and exit reach this frame.
        EngineHost.Frame();
        return true;
    }
}
