using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Windows.Speech;
using UnityStandIn;
using Xunit;

// The engine stand-in is one static frame loop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example program's scenes through its own typed input.
/// </summary>
public class GameTests
{
    private static void Play(params string[] lines)
    {
        // Each line is one step of typed input, taken in order: a key, "click", "say", "wait" with
        // seconds, or an empty line.
        foreach (var line in lines) Game.Step(line);
    }

    /// <summary>
    /// Vector3.ToString gives two decimals in the invariant culture, so a card reads as text such
    /// as "s5(Clone) (-5.00, -3.50, 0.00)" and string comparisons stay exact.
    /// </summary>
    private static string[] Shown() => Game.Shown().Select(o => o.name + " " + o.transform.position).ToArray();

    private static void Menu()
    {
        // One frame follows the load so that the menu's behaviours get Start before the test's
        // first input.
        Game.Register();
        Host.Load(Game.MenuScene);
        Host.Frame(Game.FrameTime);
    }

    /// <summary>
    /// The duel before its first frame, with both hands set so that dealing is skipped.
    /// </summary>
    private static CardBehavior Duel(string[] player, string[] enemy)
    {
        Game.Register();
        Host.Load(Game.DuelScene);
        // No frame has run yet, so Start has not been sent and the preset hands are in place
        // before it is.
        var cards = Host.Get<CardBehavior>();
        cards._playerHand = new List<string>(player);
        cards._enemyHand = new List<string>(enemy);
        return cards;
    }

    /// <summary>
    /// In ARoundByKey the first cards meet as s5 against s1, and the enemy's health falls from 6 to
    /// 5.
    /// </summary>
    private static readonly string[] strong = { "s5", "r2", "p3" };
    private static readonly string[] weak = { "s1", "s1", "s1" };

    [Theory]
    [InlineData("click start")]
    [InlineData("say Play")]
    public void MenuStartsADealtDuel(string input)
    {
        Menu();
        var menuSpeech = Host.Get<SpeechRecognitionEngine>();
        Play(input);
        Host.Hear("Exit");
        // The menu's recognizer went with the menu scene, so a phrase heard after the load must
        // leave its word unchanged.
        Assert.NotEqual("Exit", menuSpeech._word);
        var cards = Host.Get<CardBehavior>();
        Assert.Equal(Game.DuelScene, Host.Scene);
        Assert.Equal(1, cards._gameState);
        Assert.Equal(3, cards._playerHand.Count);
        Assert.Equal(3, cards._enemyHand.Count);
        Assert.Equal(3, Shown().Length);
    }

    [Theory]
    [InlineData("click exit")]
    [InlineData("say Exit")]
    public void ExitQuitsAndStopsTheRecognizer(string input)
    {
        Menu();
        Play(input);
        Assert.True(Host.HasQuit);
        var speech = Host.Get<SpeechRecognitionEngine>();
        // The recognizer field is private, so it is read through reflection to check that it
        // stopped running on quit.
        var recognizer = typeof(SpeechRecognitionEngine).GetField("_recognizer", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.False(((PhraseRecognizer)recognizer.GetValue(speech)).IsRunning);
        Host.Hear("Start");
        Assert.NotEqual("Start", speech._word);
    }

    [Fact]
    public void MenuCardsFallAndVanishBelowTheView()
    {
        Menu();
        var first = Game.Shown().Single();
        // Under gravity 9.81 a body falls about 4.9 units in its first second, so a card that
        // starts near y 10 is below 5 after "wait 1".
        Assert.Equal(10f, first.transform.position.y, 0.5f);
        Play("wait 1");
        Assert.True(first.transform.position.y < 5f);
        Play("wait 2");
        // The card is destroyed by then, and a destroyed Object compares equal to null.
        Assert.True(first == null);
        // The menu keeps spawning cards, so only a range of counts is checked.
        Assert.InRange(Game.Shown().Count(), 5, 30);
        Assert.NotNull(GameObject.Find("s1"));
    }

    [Fact]
    public void ARoundByKey()
    {
        var cards = Duel(strong, weak);
        Play("1");
        Assert.Equal(new[] { "s5(Clone) (-5.00, -3.50, 0.00)" }, Shown());
        Assert.Equal(5, cards._enemyHealth._health);
        Assert.Equal(6, cards._playerHealth._health);
        // The enemy's card is not shown after 0.4 seconds but is shown after 0.6.
        Play("wait 0.4");
        Assert.Single(Shown());
        Play("wait 0.2");
        Assert.Contains("s1(Clone) (5.00, -3.50, 0.00)", Shown());
        Play("wait 3");
        Assert.Equal(1, cards._gameState);
        // The played s5 has left the hand, r2 and p3 have moved up, and the hand is back to three
        // cards.
        Assert.Equal(new[] { "r2", "p3" }, cards._playerHand.Take(2));
        Assert.Equal(3, cards._playerHand.Count);
        Assert.Equal(3, cards._enemyHand.Count);
    }

    [Theory]
    [InlineData("click 2", "r2")]
    [InlineData("say card three", "p3")]
    public void APickByClickOrVoice(string input, string card)
    {
        Duel(strong, weak);
        Play("", input);
        Assert.Equal(new[] { card + "(Clone) (-5.00, -3.50, 0.00)" }, Shown());
    }

    [Fact]
    public void AColourWordSteersTheWizard()
    {
        // With the enemy holding s1, p2, r3, the word "red" is expected to make the enemy play p2.
        var cards = Duel(weak, new[] { "s1", "p2", "r3" });
        var face = Host.Get<EyeBehavior>().GetComponent<SpriteRenderer>();
        Play("", "say red");
        Assert.Equal("Red", face.sprite.name);
        Play("1", "", "wait 0.6");
        Assert.Contains("p2(Clone) (5.00, -3.50, 0.00)", Shown());
        Assert.Equal(0, cards._enemyState);
        Assert.Equal("Normal", face.sprite.name);
    }

    [Fact]
    public void HeartsGoAfterEachHit()
    {
        var cards = Duel(strong, weak);
        var bar = cards._enemyHealth;
        // The enemy's first heart still shows a full heart at 1.1 seconds and a half heart at 1.3.
        Play("1", "wait 1.1");
        Assert.Equal("Heart", bar._h1.sprite.name);
        Play("wait 0.2");
        Assert.Equal("HalfHeart", bar._h1.sprite.name);
        Play("wait 3");
        cards._playerHand = new List<string>(strong);
        cards._enemyHand = new List<string>(weak);
        // A second win takes the enemy's health from 5 to 4, which hides the first heart and
        // leaves the second.
        Play("1", "wait 1.3");
        Assert.False(bar._h1.gameObject.activeInHierarchy);
        Assert.True(bar._h2.gameObject.activeInHierarchy);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheLastPointEndsTheGame(bool playerWins)
    {
        var cards = playerWins ? Duel(strong, weak) : Duel(weak, strong);
        (playerWins ? cards._enemyHealth : cards._playerHealth)._health = 1;
        var ui = Host.Get<WinLoseUI>();
        Play("1");
        Assert.Equal(playerWins, ui._win.activeInHierarchy);
        Assert.Equal(!playerWins, ui._lose.activeInHierarchy);
        Assert.Equal(!playerWins, ui._redScreen.activeInHierarchy);
        Assert.True(ui._winlose.activeInHierarchy);
        // The text's green channel is 178/255 on a win and 52/255 on a loss, with a small
        // tolerance for the float division.
        Assert.Equal(playerWins ? 178 / 255f : 52 / 255f, ui._endText.color.g, 0.001f);
        Play("wait 5");
        Assert.Equal(7, cards._gameState);
    }

    [Fact]
    public void DebugKillsOnlyAfterD()
    {
        var cards = Duel(strong, weak);
        var ui = Host.Get<WinLoseUI>();
        // "kill you" on its own changes nothing; only after the d key does the same phrase end the
        // game.
        Play("", "say kill you", "");
        Assert.Equal(6, cards._enemyHealth._health);
        Assert.False(ui._winlose.activeInHierarchy);
        Play("d", "");
        Assert.True(ui._win.activeInHierarchy);
        Assert.Equal(7, cards._gameState);
    }

    [Fact]
    public void PShowsAndHidesThePositionText()
    {
        var cards = Duel(strong, weak);
        var text = cards._tester._postext;
        Play("p", "");
        Assert.True(text.activeInHierarchy);
        Assert.Equal("Pos 1: ( -5, -3.5, 0) Card 1:(-5.00, -3.50, 0.00)<br>Pos 2:( 0, -3.5, 0) Card 2:(0.00, -3.50, 0.00)"
            + "<br>Pos 3: ( 5, -3.5, 0)Card 3:(5.00, -3.50, 0.00)", text.GetComponent<TMPro.TMP_Text>().text);
        Play("p");
        Assert.False(text.activeInHierarchy);
    }

    /// <summary>
    /// s beats p, r beats s, p beats r for +1; equal types give nothing; equal values hurt nobody.
    /// </summary>
    [Theory]
    [InlineData("s3", "p3", 6, 5)]
    [InlineData("r3", "s3", 6, 5)]
    [InlineData("p3", "r3", 6, 5)]
    [InlineData("p3", "s3", 5, 6)]
    [InlineData("s3", "r3", 5, 6)]
    [InlineData("r3", "p3", 5, 6)]
    [InlineData("s3", "s4", 5, 6)]
    [InlineData("r3", "r3", 6, 6)]
    public void TheTypeTable(string player, string enemy, int playerHealth, int enemyHealth)
    {
        // Three copies of each card give the same pairing whichever card is picked.
        var cards = Duel(new[] { player, player, player }, new[] { enemy, enemy, enemy });
        Play("1");
        Assert.Equal(playerHealth, cards._playerHealth._health);
        Assert.Equal(enemyHealth, cards._enemyHealth._health);
    }

    [Fact]
    public void PicksOutsideThePickStateAreIgnored()
    {
        var cards = Duel(strong, weak);
        // Once the first card is played, later keys, clicks and words do not change the round.
        Play("1", "2", "click 3", "say card two", "wait 0.6");
        Assert.Equal(new[] { "s5(Clone) (-5.00, -3.50, 0.00)", "s1(Clone) (5.00, -3.50, 0.00)" }, Shown());
        Assert.Equal(5, cards._enemyHealth._health);
        Assert.Equal(4, cards._gameState);
    }

    [Fact]
    public void OnlyKeywordsSpelledExactlyAreHeard()
    {
        Menu();
        // Keywords are matched by exact, case-sensitive text, so "start" and "Exitt" are not
        // heard.
        Play("say start", "say Exitt");
        Assert.Equal(Game.MenuScene, Host.Scene);
        Assert.False(Host.HasQuit);
        Duel(strong, weak);
        Play("", "say card four");
        // "card four" is not a keyword, so the recorded word stays empty.
        Assert.Equal("", Host.Get<SpeechRecognitionEngine>()._word);
    }
}
