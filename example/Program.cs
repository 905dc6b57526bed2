// The example host: it does the Unity engine's part for the scripts in src/, on the stand-in in
// stubs/. It builds both scenes in code, wiring what the Unity inspector would set, turns typed
// lines into key presses, button clicks and heard phrases, runs frames and prints a text view of
// what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

// Builds both scenes in code and drives them from standard input. Register maps each scene name to
// its builder, Load builds the menu, and one frame runs its Start and first Update before the
// first text view is printed. Each typed line then goes through Step, which turns it into keys,
// clicks, heard phrases or waits and runs frames on Host, and the view is printed again. The
// builders assign the fields the scripts read, and the order in which they create objects is the
// order in which Host runs their Start and Update.
Game.Register();
Host.Load(Game.MenuScene);
Host.Frame(Game.FrameTime);
Console.WriteLine(Game.View());
string line;
// HasQuit is checked before ReadLine, so no further line is read once a frame has quit; a null
// line means input has run out.
while (!Host.HasQuit && (line = Console.ReadLine()) != null)
{
    Game.Step(line);
    Console.WriteLine(Game.View());
}

public static class Game
{
    public const string MenuScene = "MainMenu";
    public const string DuelScene = "SampleScene";
    /// <summary>
    /// Every frame is 0.1 seconds long, and Step's wait divides by it, so "wait 2" runs 20 frames.
    /// </summary>
    public const float FrameTime = 0.1f;

    private static readonly string[] menuWords = { "Start", "Play", "Restart", "Close", "Exit" };
    /// <summary>
    /// The duel's phrase list holds all five menu words, followed by the card phrases.
    /// </summary>
    private static readonly string[] duelWords = menuWords.Concat(new[]
    {
        "card one", "play first", "first card", "first", "card two", "play second", "second card", "second",
        "card three", "play third", "third card", "third", "red", "play red", "red one", "red card", "red cards",
        "play the red", "play the red card", "play the red one", "green", "green one", "green card", "green cards",
        "play the green", "play the green one", "play the green card", "blue", "blue one", "blue card", "blue cards",
        "play the blue", "play the blue one", "play the blue card", "blank", "kill me", "kill you",
    }).ToArray();

    /// <summary>
    /// s1 r1 p1 s2 r2 p2 ... p5: a letter and a whole number each.
    /// </summary>
    private static List<string> CardNames(int count) =>
        Enumerable.Range(0, count).Select(i => "srp"[i % 3] + (i / 3 + 1).ToString()).ToList();

    public static void Register()
    {
        Host.Scenes[MenuScene] = BuildMenu;
        Host.Scenes[DuelScene] = BuildDuel;
    }

    private static GameObject Place(string name, float x, float y)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0f);
        return gameObject;
    }

    private static GameObject Card(string name, float x, float y)
    {
        var card = Place(name, x, y);
        card.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return card;
    }

    /// <summary>
    /// A hidden object is inactive: Host sends it no Start or Update, and Get and Find pass over
    /// it.
    /// </summary>
    private static GameObject Hidden(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    private static SpeechRecognitionEngine Speech(string[] keywords, Menu menu)
    {
        var speech = new GameObject("Speech").AddComponent<SpeechRecognitionEngine>();
        speech._keywords = keywords;
        speech._menu = menu;
        return speech;
    }

    private static void BuildMenu()
    {
        // CardNames cycles the letters s, r and p and raises the number every three names, so
        // index 4 gives "r2" and these 14 names end at "r5".
        var names = CardNames(14);
        // The originals fall beside the view, past the trigger below it, so they stay findable.
        foreach (var name in names)
        {
            var card = Card(name, -100f, 10f);
            card.AddComponent<fallingCard>();
            card.AddComponent<Rigidbody2D>();
        }
        // The trigger box is centred at (0, -8) and is 40 by 4, so its top is at y -6. Only bodies
        // with x between -20 and 20 that fall through that top get OnTriggerEnter2D.
        var floor = Place("Floor", 0f, -8f).AddComponent<Collider2D>();
        floor.isTrigger = true;
        floor.size = new Vector2(40f, 4f);
        // MenuBackground gets the same name list that the originals were created from.
        new GameObject("Background").AddComponent<MenuBackground>().Cards = names;
        Speech(menuWords, new GameObject("Menu").AddComponent<Menu>());
    }

    private static HealthBar Bar(string side)
    {
        var bar = new GameObject(side + "Health").AddComponent<HealthBar>();
        bar.gameObject.AddComponent<Animator>();
        bar._h1 = new GameObject(side + "Heart1").AddComponent<SpriteRenderer>();
        bar._h2 = new GameObject(side + "Heart2").AddComponent<SpriteRenderer>();
        bar._h3 = new GameObject(side + "Heart3").AddComponent<SpriteRenderer>();
        // All three hearts share one full-heart sprite, and _half is a separate sprite.
        foreach (var heart in new[] { bar._h1, bar._h2, bar._h3 }) heart.sprite = new Sprite("Heart");
        bar._half = new Sprite("HalfHeart");
        return bar;
    }

    /// <summary>
    /// Built in update order: speech before the cards, the end screen after them.
    /// </summary>
    private static void BuildDuel()
    {
        // The end screen and its Menu start inactive, so Click cannot reach start or exit until
        // something activates it.
        var endScreen = Hidden("WinLose");
        var speech = Speech(duelWords, endScreen.AddComponent<Menu>());
        var cards = new GameObject("CardSystem").AddComponent<CardBehavior>();
        // Fifteen names, s1 to p5, with one original card for each.
        cards.Cards = CardNames(15);
        // The originals wait above the view.
        foreach (var name in cards.Cards) Card(name, 0f, 20f);
        // "+1" has only its Transform; View finds it by name to report where it is.
        Place("+1", -5f, 10f);
        var deck = new GameObject("Deck");
        deck.AddComponent<Animator>();
        deck.AddComponent<DeckBehavior>().CardController = cards;

        var wizard = new GameObject("Wizard").AddComponent<Animator>();
        wizard.state = "WizardHover";
        var eye = Card("WizardFace", 0f, 3f).AddComponent<EyeBehavior>();
        eye._cardController = cards;
        eye._anim = wizard;
        eye._faceAnim = eye.gameObject.AddComponent<Animator>();
        // The renderer's sprite and _normal are the same Sprite instance.
        eye._normal = eye.GetComponent<SpriteRenderer>().sprite = new Sprite("Normal");
        eye._orange = new Sprite("Orange");
        eye._red = new Sprite("Red");
        eye._green = new Sprite("Green");
        eye._blue = new Sprite("Blue");
        eye._cry = new Sprite("Cry");

        // The speech engine, the eye, both health bars, the end-screen UI, the deck and the card
        // buttons all point at this one CardBehavior. The enemy HealthBar is also a single object,
        // shared by the speech engine, the eye and CardBehavior.
        speech._cardSystem = eye._cardController = cards;
        speech._ehp = eye._hp = cards._enemyHealth = Bar("Enemy");
        speech._php = cards._playerHealth = Bar("Player");
        cards._enemyHealth._wizFace = eye;
        cards._enemyHealth._wizAnim = wizard;
        cards._enemyHealth.CardController = cards._playerHealth.CardController = cards;

        // The position text starts hidden, and View prints it only while its object is active.
        var positionText = Hidden("PositionText");
        positionText.AddComponent<TMP_Text>();
        cards._tester = new GameObject("TextandFix").AddComponent<TextandFix>();
        cards._tester._postext = positionText;

        var ui = new GameObject("WinLoseUI").AddComponent<WinLoseUI>();
        ui._cardSystem = cards;
        ui._enemyhp = cards._enemyHealth;
        ui._playerhp = cards._playerHealth;
        ui._winlose = endScreen;
        ui._win = Hidden("Win");
        ui._lose = Hidden("Lose");
        ui._redScreen = Hidden("RedScreen");
        ui._endText = new GameObject("EndText").AddComponent<Image>();
        new GameObject("CardButtons").AddComponent<MouseFunctionality>().CardController = cards;
    }

    /// <summary>
    /// One typed line: a key, "click BUTTON", "say PHRASE", "wait SECONDS" or nothing, each run as
    /// frames. A scene that loads shows after its first frame, as on screen.
    /// </summary>
    public static void Step(string line)
    {
        var input = line.Trim();
        if (input.StartsWith("wait "))
        {
            // For example, "wait 1.5" divides 1.5 by 0.1 and rounds to 15 frames, and the loop
            // stops early if a frame quits. Text after "wait " that float.Parse cannot read throws
            // out of Step.
            var frames = Math.Round(float.Parse(input.Substring(5), CultureInfo.InvariantCulture) / FrameTime);
            for (var i = 0; i < frames && !Host.HasQuit; i++) Host.Frame(FrameTime);
            return;
        }
        // Phrases and clicks are handled before the frame, so the scripts see their effects in
        // that frame's Update.
        if (input.StartsWith("say ")) Host.Hear(input.Substring(4));
        if (input.StartsWith("click ")) Click(input.Substring(6));
        // A line containing a space is a command and presses no key; any other line, even an empty
        // one, becomes the only key down for this frame. When that frame loads a scene, a second
        // frame runs the new scene's Start and first Update before the view is printed.
        if (Host.Frame(FrameTime, input.Contains(' ') ? new string[0] : new[] { input })) Host.Frame(FrameTime);
    }

    /// <summary>
    /// Buttons can be clicked only while they are shown: the duel's start and exit buttons belong
    /// to the end screen.
    /// </summary>
    private static void Click(string button)
    {
        // Both lookups find components only on active objects. In the menu there are no card
        // buttons, and in the duel the Menu sits on the end screen.
        var cardButtons = Host.Get<MouseFunctionality>();
        var menu = Host.Get<Menu>();
        switch (button)
        {
            case "1" when cardButtons != null: cardButtons.Selection1(); break;
            case "2" when cardButtons != null: cardButtons.Selection2(); break;
            case "3" when cardButtons != null: cardButtons.Selection3(); break;
            case "start" when menu != null: menu.StartGame(); break;
            case "exit" when menu != null: menu.ExitGame(); break;
            // An unknown or unavailable button only prints this message, and Step still runs its
            // frame afterwards.
            default: Console.WriteLine("no button " + button + " on screen"); break;
        }
    }

    /// <summary>
    /// The cards cloned onto the table, with where they are.
    /// </summary>
    public static IEnumerable<GameObject> Shown() => Host.Objects.Where(o => o.name.EndsWith("(Clone)"));

    /// <summary>
    /// Prints the bar's _health, then each heart's sprite name, or "-" for a heart whose object is
    /// inactive.
    /// </summary>
    private static string Hearts(HealthBar bar) =>
        bar._health + " [" + string.Join(" ", new[] { bar._h1, bar._h2, bar._h3 }.Select(h => h.gameObject.activeInHierarchy ? h.sprite.name : "-")) + "]";

    /// <summary>
    /// What the screen shows. The wizard's animators consume the triggers shown.
    /// </summary>
    public static string View()
    {
        if (Host.HasQuit) return "[quit]";
        var view = new StringBuilder("[" + Host.Scene + "]");
        var cards = Host.Get<CardBehavior>();
        // Only the duel builder creates a CardBehavior, so the menu view is just the number of
        // cloned cards.
        if (cards == null) return view.Append(" falling cards: " + Shown().Count()).ToString();
        var eye = Host.Get<EyeBehavior>();
        var ui = Host.Get<WinLoseUI>();
        var positionText = cards._tester._postext;
        view.Append(" state " + cards._gameState + "  you: " + string.Join(" ", cards._playerHand) + "  wizard: " + string.Join(" ", cards._enemyHand));
        view.Append("\n  shown: " + string.Join(", ", Shown().Select(o => o.name + " " + o.transform.position)));
        view.Append("\n  +1 at " + GameObject.Find("+1").transform.position);
        view.Append("\n  health you " + Hearts(cards._playerHealth) + "  wizard " + Hearts(cards._enemyHealth));
        // Triggers are sets, so a trigger set several times between two views shows once. Clearing
        // them after printing means each view lists only the triggers set since the previous one.
        var triggers = eye._anim.triggers.Concat(eye._faceAnim.triggers).ToList();
        view.Append("\n  wizard face " + eye.GetComponent<SpriteRenderer>().sprite.name + (triggers.Count > 0 ? "  triggers " + string.Join(" ", triggers) : ""));
        eye._anim.triggers.Clear();
        eye._faceAnim.triggers.Clear();
        if (ui._winlose.activeInHierarchy)
        {
            var c = ui._endText.color;
            view.Append(string.Format(CultureInfo.InvariantCulture, "\n  {0}{1}, end text colour ({2:F2}, {3:F2}, {4:F2})",
                ui._win.activeInHierarchy ? "YOU WIN" : "YOU LOSE", ui._redScreen.activeInHierarchy ? " (red screen)" : "", c.r, c.g, c.b));
        }
        // The "<br>" tags are replaced so that the text stays on one output line.
        if (positionText.activeInHierarchy) view.Append("\n  position text: " + positionText.GetComponent<TMP_Text>().text.Replace("<br>", " | "));
        return view.ToString();
    }
}
