/*
 * Turns spoken keywords into game commands. A KeywordRecognizer built from _keywords stores each
 * recognized phrase in _word, and Update acts on that word every frame until a new phrase replaces
 * it. With a CardBehavior attached, phrases choose a card during selection, set the enemy's
 * strategy, or, with debug on, set a health bar to zero. With a Menu attached, phrases start or
 * quit the game. The recognizer only hears phrases listed in _keywords, so each case string below
 * needs a matching entry.
 */
using UnityEngine;
using UnityEngine.Windows.Speech;

public class SpeechRecognitionEngine : MonoBehaviour
{
    public CardBehavior _cardSystem;
    public Menu _menu;
    public HealthBar _ehp;
    public HealthBar _php;
    protected PhraseRecognizer _recognizer;
    public string[] _keywords = new string[] {};
    public ConfidenceLevel _confidence = ConfidenceLevel.Medium;
    public float _speed = 1f;
    public string _word = "";

    void Start()
    {
        // The recognizer is created only when the keyword array is set, and Start begins
        // listening.
        if(_keywords != null)
        {
            _recognizer = new KeywordRecognizer(_keywords, _confidence);
            _recognizer.OnPhraseRecognized += Recognizer_OnPhraseRecognized;
            _recognizer.Start();
        }
    }

    /// <summary>
    /// Only records the text; the commands themselves run in Update.
    /// </summary>
    private void Recognizer_OnPhraseRecognized(PhraseRecognizedEventArgs args)
    {
        _word = args.text;
    }

    // Update is called once per frame
    void Update()
    {


        // Host Game
        if (_cardSystem != null)
        {
            // These phrases work only after "d" has been pressed in CardBehavior. They set health
            // directly and skip dmg, so no animation plays, but WinLoseUI still sees the zero.
            if(_cardSystem._debugON == true)
            {
                switch (_word)
                {
                    case "kill me":
                    _php._health = 0;
                    break;
                    case "kill you":
                    _ehp._health = 0;
                    break;
                }
            }
            // After a pick, _word is overwritten with "blank" so that the old selection phrase is
            // not replayed in the next turn's state 1. This must run before the selection switch,
            // and "blank" also sets _enemyState back to 0 below.
            if (_cardSystem._hasPicked == true)
            {
                _word = "blank";
                _cardSystem._hasPicked = false;
            }
           
            
            // Card phrases act only in state 1. The s methods move the state on, so one phrase
            // makes only one selection.
            if (_cardSystem._gameState == 1 && _cardSystem._hasPicked == false)
            {
    
                switch (_word)
                {
                    case "card one":
                        _cardSystem.s1();
                        break;
                    case "play first":
                        _cardSystem.s1();
                        break;
                    case "first card":
                        _cardSystem.s1();
                        break;
                    case "first":
                        _cardSystem.s1();
                        break;
                    case "card two":
                        _cardSystem.s2();
                        break;
                    case "play second":
                        _cardSystem.s2();
                        break;
                    case "second card":
                        _cardSystem.s2();
                        break;
                    case "second":
                        _cardSystem.s2();
                        break;
                    case "card three":
                        _cardSystem.s3();
                        break;
                    case "play third":
                        _cardSystem.s3();
                        break;
                    case "third card":
                        _cardSystem.s3();
                        break;
                    case "third":
                        _cardSystem.s3();
                        break;
                }
            }

            // Outside state 2, colour phrases set the enemy strategy: red gives 2 (a card with p),
            // green gives 3 (r) and blue gives 4 (s). Because _word lingers, the choice is written
            // again every frame until another phrase is heard.
            if (_cardSystem._gameState != 2)
            {
                switch (_word)
                {
                    case "red":
                        _cardSystem._enemyState = 2;
                        break;
                    case "play red":
                        _cardSystem._enemyState = 2;
                        break;
                    case "red one":
                        _cardSystem._enemyState = 2;
                        break;
                    case "red card":
                        _cardSystem._enemyState = 2;
                        break;
                    case "red cards":
                        _cardSystem._enemyState = 2;
                        break;
                    case "play the red":
                        _cardSystem._enemyState = 2;
                        break;
                    case "play the red card":
                        _cardSystem._enemyState = 2;
                        break;
                    case "play the red one":
                        _cardSystem._enemyState = 2;
                        break;
                    case "green":
                        _cardSystem._enemyState = 3;
                        break;
                    case "green one":
                        _cardSystem._enemyState = 3;
                        break;
                    case "green card":
                        _cardSystem._enemyState = 3;
                        break;
                    case "green cards":
                        _cardSystem._enemyState = 3;
                        break;
                    case "play the green":
                        _cardSystem._enemyState = 3;
                        break;
                    case "play the green one":
                        _cardSystem._enemyState = 3;
                        break;
                    case "play the green card":
                        _cardSystem._enemyState = 3;
                        break;
                    case "blue":
                        _cardSystem._enemyState = 4;
                        break;
                    case "blue one":
                        _cardSystem._enemyState = 4;
                        break;
                    case "blue card":
                        _cardSystem._enemyState = 4;
                        break;
                    case "blue cards":
                        _cardSystem._enemyState = 4;
                        break;
                    case "play the blue":
                        _cardSystem._enemyState = 4;
                        break;
                    case "play the blue one":
                        _cardSystem._enemyState = 4;
                        break;
                    case "play the blue card":
                        _cardSystem._enemyState = 4;
                        break;
                    // Sets the enemy back to picking at random.
                    case "blank":
                        _cardSystem._enemyState = 0;
                        break;
                }
            }
        }

        // Menus
        if (_menu != null)
        {
            // These phrases are capitalized, and the switch is case-sensitive, so the recognized
            // text must match exactly.
            switch (_word)
            {
                case "Start":
                    _menu.StartGame();
                    break;
                case "Play":
                    _menu.StartGame();
                    break;
                case "Restart":
                    _menu.StartGame();
                    break;
                case "Close":
                    _menu.ExitGame();
                    break;
                case "Exit":
                    _menu.ExitGame();
                    break;
            }
        }




    }

   /// <summary>
   /// Unsubscribes and stops listening, but only while the recognizer is running.
   /// </summary>
   private void OnApplicationQuit()
    {
        if(_recognizer != null && _recognizer.IsRunning) 
        {
            _recognizer.OnPhraseRecognized -= Recognizer_OnPhraseRecognized;
            _recognizer.Stop();
        }
    } 

    private void OnDestroy()
    {
        // A scene load destroys this object without quitting, so the recognizer is released here too.
        OnApplicationQuit();
        // Releases the recognizer once it has been stopped.
        if(_recognizer != null)
        {
            _recognizer.Dispose();
        }
    }
}
