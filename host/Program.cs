// The host example: starts the build's first scene, runs the frames, turns typed commands into the
// touches and clicks a player makes, and prints the screen. See the README for the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns console lines into the same handler calls a player's taps would make. Main, Command and
/// PrintScreen share no state of their own and reach the game only through its singletons and the
/// active scene.
/// </summary>
public static class Program
{
    /// <summary>
    /// Command reading starts after the Game scene is active, or after the frame cap is reached
    /// even if it never becomes active.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        // The frame counter runs from 1 to 899 and the loop stops at 900 (30 * 30). A screen is
        // printed on frames 10, 20 and so on up to 890, so at most 89 times while loading.
        for (int frame = 1; SceneManager.GetActiveScene().name != "Game" && frame < 30 * 30; frame++)
        {
            Engine.Frame();
            if (frame % 10 == 0) PrintScreen();
        }
        // One more frame runs whichever way the loop ended, so the scene gets one frame before the
        // first command is read.
        Engine.Frame();
        Console.WriteLine("Game scene is running. Type commands (see README), 'quit' to stop.");
        string line;
        // A null from ReadLine means the input has ended, and it stops the host just as "quit"
        // does.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            // The command is echoed so that later screen prints in the output follow the line that
            // caused them.
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            // An exception from a handler is printed and the loop reads the next line. The frame
            // at the end of Command is then skipped for that line.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("[host] " + e.Message); }
        }
    }

    /// <summary>
    /// Both properties look up UIManager.Instance on every use, so they follow whatever the current
    /// UIManager holds.
    /// </summary>
    static UILobby Lobby => UIManager.Instance.Lobby;
    static Controller Controller => UIManager.Instance.Stage.Controller;

    /// <summary>Runs the handler that the scene's button, toggle or touch calls, if it is on screen, then one frame.</summary>
    public static void Command(string line)
    {
        // The line splits only at the first space, so "touch 100 200" gives the command "touch"
        // and the argument "100 200".
        var words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // n is 0 when the argument is missing or not an integer. Frame numbers are 1-based: "buy
        // 3" uses Frames[2], and an index outside the array throws into Main's catch.
        int n = int.TryParse(arg, out int v) ? v : 0;
        // The parse runs only when xy() is called, so a bad number fails only for touch, drag and
        // release. The invariant culture keeps "1.5" reading the same under any locale.
        float[] xy() => arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        var stage = UIManager.Instance.Stage;
        // Cases that return skip the closing Engine.Frame; cases that break, including a failed On
        // check, run one frame.
        switch (words[0])
        {
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return;
            case "screen": PrintScreen(); return;
            // The text is written into the input field before the handler runs, as if the player
            // typed it and confirmed.
            case "name": if (On(Lobby.TitlePage)) { Lobby.TitlePage.InputName.text = arg; Lobby.TitlePage.OnNickName(); } break;
            case "start": if (On(Lobby.TitlePage)) Lobby.TitlePage.OnStartClick(); break;
            case "bigstart": if (On(Lobby.TitlePage)) Lobby.TitlePage.OnAdsClick(); break;
            case "leaderboard": if (On(Lobby.TitlePage)) GameCenter.Instance.OnShowLoaderBoardUI(); break;
            case "rate": if (On(Lobby.GoRate)) Lobby.OnRateClick(); break;
            case "share": if (On(Lobby.TitlePage)) Lobby.OnShareClick(); break;
            case "facebook": if (On(Lobby.TitlePage)) Lobby.OnFacebookClick(); break;
            case "skins": if (On(Lobby)) Lobby.OnSkinClick(); break;
            case "gold": if (On(Lobby)) Lobby.OnGoldClick(); break;
            case "options": if (On(Lobby)) Lobby.OnOptionClick(); break;
            // Escape is sent without an On check, since it does not depend on any element being
            // visible.
            case "back": Input.PressKey(KeyCode.Escape); break;
            case "buy": if (On(Lobby.SkinPage.Frames[n - 1].GoButtonBuy)) Lobby.SkinPage.Frames[n - 1].OnBuyClick(); break;
            case "equip": if (On(Lobby.SkinPage.Frames[n - 1].GoButtonEquip)) Lobby.SkinPage.Frames[n - 1].OnEquipClick(); break;
            case "adskin": if (On(Lobby.SkinPage.Frames[n - 1].GoButtonAds)) Lobby.SkinPage.Frames[n - 1].OnAdsClick(); break;
            // With the three gold frames, n can only be 1 to 3 once the On check passes. Packs 1
            // and 2 map to consumables 1 and 2, and pack 3 falls to consumable 3.
            case "pack":
                if (On(Lobby.GoldPage.Frames[n - 1]))
                {
                    var purchaser = IAPManager.Instance.purchaser;
                    if (n == 1) purchaser.BuyConsumable1(); else if (n == 2) purchaser.BuyConsumable2(); else purchaser.BuyConsumable3();
                }
                break;
            case "noads": if (On(Lobby.GoldPage)) IAPManager.Instance.purchaser.BuyNonConsumable1(); break;
            case "restore": if (On(Lobby.GoldPage)) IAPManager.Instance.purchaser.RestorePurchases(); break;
            // Any argument other than "on" counts as off. The On and Off toggles of the chosen
            // pair are set to opposite values before the handler gets the same value.
            case "bgm":
            case "sfx":
                if (On(Lobby.OptionPage))
                {
                    var page = Lobby.OptionPage;
                    bool on = arg == "on";
                    (words[0] == "bgm" ? page.ToggleBGMOn : page.ToggleSFXOn).isOn = on;
                    (words[0] == "bgm" ? page.ToggleBGMOff : page.ToggleSFXOff).isOn = !on;
                    if (words[0] == "bgm") page.OnToggleBGM(on); else page.OnToggleSFX(on);
                }
                break;
            case "cloudsave": if (On(Lobby.OptionPage.ImageSaveFrame)) Lobby.OptionPage.OnCloudSave(); break;
            case "cloudload": if (On(Lobby.OptionPage.ImageLoadFrame)) Lobby.OptionPage.OnCloudLoad(); break;
            // The pointer event is built from the typed screen coordinates and passed straight to
            // the stage controller's pointer handlers.
            case "touch": if (On(stage)) Controller.OnPointerDown(Pointer(xy())); break;
            case "drag": if (On(stage)) Controller.OnDrag(Pointer(xy())); break;
            case "release": if (On(stage)) Controller.OnPointerUp(Pointer(xy())); break;
            // "boost on" selects the booster; any other argument, including none, deselects it.
            case "boost": if (On(stage)) { if (arg == "on") Controller.OnBoosterSelect(); else Controller.OnBoosterDeselect(); } break;
            case "throw": if (On(stage)) Controller.OnThrowDiscus(); break;
            case "close": if (On(UIManager.Instance.End)) UIManager.Instance.End.OnCloseClick(); break;
            case "double": if (On(UIManager.Instance.End)) UIManager.Instance.End.OnDoubleCoinAdsClick(); break;
            // An unknown command returns without running a frame.
            default: Console.WriteLine("[host] unknown command: " + words[0]); return;
        }
        // This frame lets the handler's effects show up in the next screen print.
        Engine.Frame();
    }

    static bool On(Component c) => On(c.gameObject);
    static bool On(GameObject go)
    {
        // An element counts as on screen when it is active in the hierarchy and has no disabled
        // Image. An active object with no Image at all passes.
        if (go.activeInHierarchy && !(go.GetComponent<Image>() is Image i && !i.enabled)) return true;
        Console.WriteLine("[host] that is not on the screen now");
        return false;
    }

    /// <summary>
    /// Fewer than two numbers put the pointer at (0, 0), and any numbers after the second are
    /// ignored.
    /// </summary>
    static PointerEventData Pointer(float[] xy) => new PointerEventData(EventSystem.current) { position = xy.Length >= 2 ? new Vector2(xy[0], xy[1]) : Vector2.zero };

    /// <summary>Prints the active UI (texts, images' sprites, toggles, sliders, input fields) and, in a round, the units and the food.</summary>
    public static void PrintScreen()
    {
        var sb = new StringBuilder();
        // The header carries the game time to one decimal and the active scene's name.
        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "--- screen at {0:F1}s ({1}) ---", Time.time, SceneManager.GetActiveScene().name));
        // Only parentless RectTransforms are roots, so each canvas is printed once with PrintUi
        // walking its children.
        foreach (var canvas in UnityEngine.Object.FindObjectsOfType(typeof(RectTransform)).Cast<RectTransform>().Where(t => t.parent == null))
            PrintUi(canvas, "", sb);
        // The game part is printed only while a GameManager exists, which the Game scene builder
        // creates.
        var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (gm != null)
        {
            var cam = Camera.main;
            // The BGM clip shows "-" when the source or its clip is missing, and each mute flag is
            // read only when its source is not null.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "state: {0}  camera fov {1:F1}  bgm {2}{3}  sfx{4}",
                gm.GameState, cam.fieldOfView, SoundManager.audioSourceBGM?.clip?.name ?? "-",
                SoundManager.audioSourceBGM != null && SoundManager.audioSourceBGM.mute ? " (muted)" : "",
                SoundManager.audioSourceOneShot != null && SoundManager.audioSourceOneShot.mute ? " muted" : " on"));
            var stageManager = StageManager.Instance;
            // Units are listed in any state other than Lobby, and in Lobby only while the
            // character object is active.
            if (gm.GameState != GameState.Lobby || stageManager.Character.gameObject.activeSelf)
            {
                foreach (var unit in stageManager.UnitList)
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0,-14} {1,-20} at ({2,6:F1},{3,6:F1}) score {4,4} kills {5} disc {6} {7} size {8:F2}",
                        unit.NickName, unit.TeamType + " " + unit.CurrentStateID(), unit.position.x, unit.position.y, unit.CurScore, unit.Kill,
                        unit.Discus.State, unit.Discus.SpriteRenderer.sprite?.name, unit.Discus.DiscusSize.x));
            }
            // Distances are measured from the character while it is active, otherwise from the
            // origin.
            var eater = stageManager.Character.gameObject.activeSelf ? stageManager.Character.position : Vector3.zero;
            // FirstOrDefault gives null when there is no food, and the "nearest" part is then left
            // out.
            var nearest = stageManager.FoodList.OrderBy(f => Vector3.Distance(f.transform.position, eater)).FirstOrDefault();
            sb.AppendLine("food: " + stageManager.FoodList.Count + (nearest == null ? "" : "  nearest at " + nearest.transform.position) + "  units: " + stageManager.UnitList.Count);
        }
        Console.Write(sb.ToString());
    }

    /// <summary>
    /// An inactive object is skipped with its whole subtree, and each printed line carries the
    /// slash-joined path from the root.
    /// </summary>
    static void PrintUi(Transform t, string path, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        path = path.Length == 0 ? t.name : path + "/" + t.name;
        foreach (var c in t.GetComponents<Component>())
        {
            // Alpha is shown only below 0.999, so fully opaque graphics print without it.
            string alpha = c is Graphic g && g.color.a < 0.999f ? string.Format(CultureInfo.InvariantCulture, " alpha {0:F2}", g.color.a) : "";
            // A text is flagged green only when its colour equals Color.green exactly.
            if (c is Text text) sb.AppendLine(path + ": \"" + text.text + "\"" + (text.color == Color.green ? " (green)" : "") + alpha);
            else if (c is Image image) sb.AppendLine(path + ": image " + (image.sprite == null ? "-" : image.sprite.name) + (image.enabled ? "" : " (off)") + alpha);
            else if (c is InputField input) sb.AppendLine(path + ": [" + input.text + "]");
            else if (c is Toggle toggle) sb.AppendLine(path + ": toggle " + (toggle.isOn ? "on" : "off"));
            else if (c is Slider slider) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: slider {1:F2}", path, slider.value));
        }
        // Children are visited in transform order, each under its parent's path.
        foreach (Transform child in t) PrintUi(child, path, sb);
    }
}
