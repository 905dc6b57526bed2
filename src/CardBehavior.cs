/*
 * Runs a three-card duel as a frame-driven state machine held in _gameState: 0 deals both hands, 1
 * shows the player's three cards and waits for s1, s2 or s3, 2 parses every card's number, 3 has
 * the enemy pick a card and resolves the clash, 4 reveals the enemy card after a short delay, and
 * 5 replaces both played cards and returns to 1. Each card is a string: its letters s, r or p
 * decide who wins the clash, and everything after its first character is its number. The same
 * string names a scene object that is cloned to show the card. Other components read and write the
 * public fields _gameState, _enemyState, _hasPicked and _debugON, and each round's result reaches
 * the health bars through HealthBar.dmg.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CardBehavior : MonoBehaviour
{
    /// <summary>
    /// Deals use indices 1 to 14 only, because integer Random.Range excludes its upper bound of 15,
    /// so Cards[0] is never dealt and the list needs at least 15 entries.
    /// </summary>
    public List<string> Cards = new List<string>();
    public List<string> _playerHand = new List<string>();
    /// <summary>
    /// Rebuilt in state 2 in the same order as _playerHand: _playerTurning holds each card string
    /// minus its first character and _playerValues the parsed numbers, so one index addresses the
    /// same card in all three lists.
    /// </summary>
    public List<string> _playerTurning = new List<string>();
    public List<int> _playerValues = new List<int>();
    public List<string> _enemyHand = new List<string>();
    /// <summary>
    /// Enemy mirror of the player lists, indexed by _enemySelectionIndex.
    /// </summary>
    public List<string> _enemyTurning = new List<string>();
    public List<int> _enemyValues = new List<int>();
    private int _result;
    private int _ehindex;
    private int _elindex;
    private int _eavg;
    private int _eminus;
    private string _scard;

    private int _phindex;
    private int _plindex;
    private int _pavg;
    private int _pminus;
    public int _gameState;
    /// <summary>
    /// Sets how the enemy picks in state 3: 0 and 1 pick at random, while 2, 3 and 4 pick a card
    /// containing p, r or s. SpeechRecognitionEngine writes it and EyeBehavior shows it.
    /// </summary>
    public int _enemyState;
 
    private int _enemySelectionIndex;
    private int _playerSelectionIndex;

    private Vector3 _pos1 = new Vector3(-5f, -3.5f, 0f);
    private Vector3 _pos2 = new Vector3(0f, -3.5f, 0f);
    private Vector3 _pos3 = new Vector3(5f, -3.5f, 0f);

    /// <summary>
    /// Keeps the opening deal to one per scene load; every later card is dealt in state 5.
    /// </summary>
    private bool _hasDrawn;
    /// <summary>
    /// Set by s1 to s3 and cleared again by SpeechRecognitionEngine once it has reset its last
    /// heard phrase.
    /// </summary>
    public bool _hasPicked;

    public bool _debugON;

    private GameObject _card1;
    private GameObject _card2;
    private GameObject _card3;
    /// <summary>
    /// Makes state 1 clone the hand only once per turn; state 2 clears it again.
    /// </summary>
    private bool _cardon; 

    /// <summary>
    /// _e1 and _p1 record which side won the clash, so state 4 can place the "+1" marker over that
    /// side.
    /// </summary>
    private bool _e1;
    private GameObject _e1obj;
    private bool _p1;
    private GameObject _ecard;
    private GameObject _pcard;

    /// <summary>
    /// _vstimer is how long the revealed clash stays on screen, and _draw1 is the delay before the
    /// enemy card appears.
    /// </summary>
    public float _vstimer = 3f;
    public float _rtimer = 3f;
    public float _draw1 = 0.5f;
    private GameObject _rtext;

    /// <summary>
    /// _vson runs the reveal countdown, _vston stops the enemy card from being cloned more than
    /// once per reveal, and _ron ends the reveal and advances the state.
    /// </summary>
    public bool _vson;
    public bool _vston;
    public bool _ron;
    public bool _rton; 

    public DeckBehavior _deck;
    public HealthBar _enemyHealth;
    public HealthBar _playerHealth;
    public TextandFix _tester;
    void Start()
    {
        _e1obj = GameObject.Find("+1");

        _pos1 = new Vector3(-5f, -3.5f, 0f);
        _pos2 = new Vector3(0f, -3.5f, 0f);
        _pos3 = new Vector3(5f, -3.5f, 0f);
        _vson = false;
        _gameState = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
        if(Input.GetKeyDown("d"))
        {
            _debugON = true;  
        }

        // Passes the current card clones to the TextandFix debug readout.
        _tester._card3 = _card3;
        _tester._card2 = _card2;
        _tester._card1 = _card1;
        // While the player is choosing, each card is held in its own slot.
        if (_gameState == 1)
        {
            if (_card1 != null && _card1.transform.position != _pos1)
            {
                _card1.transform.position = _pos1;
            }
            if(_card2 != null && _card2.transform.position != _pos2)
            {
                _card2.transform.position = _pos2;
            }
            if(_card3 != null && _card3.transform.position != _pos3)
            {
                _card3.transform.position = _pos3;
            }

        }
        // In every other state any surviving card is moved to the left slot, so the chosen card
        // shows at _pos1 opposite the enemy card at _pos3.
        if(_gameState != 1)
        {
            if (_card1 != null)
            {
                _card1.transform.position = _pos1;
            }
            if (_card2 != null)
            {
                _card2.transform.position = _pos1;
            }
            if (_card3 != null)
            {
                _card3.transform.position = _pos1;
            }
        }
        

        // Reloads the scene if the player's value list ever holds four entries.
        if(_playerValues.Count >= 4)
        {
            SceneManager.LoadScene("SampleScene");
        }

        if (_vson == true)
        {
            _vstimer -= Time.deltaTime;
        }
        // Runs only once per reveal, because the _ron branch below sets _vstimer back to 3 in the
        // same frame.
        if (_vstimer <= 0 )
        {
            _e1obj.transform.position = new Vector2(_pos3.x, 10);

            //points go off screen
            _e1obj.transform.position = new Vector2(_pos1.x, 10);

            //set bools back to false
            _p1 = false;
            _e1 = false;

            // Clearing both shown cards empties the table before state 5 deals new ones.
            Destroy(_ecard);
            Destroy(_pcard);
           _ron = true;
        }
        if(_ron ==true)
        {
            _vson = false;
            _vstimer = 3f;
        }
       
        // Moves state 4 on to 5. The state 5 branch comes later in this Update, so the hands are
        // refilled and play returns to state 1 within the same frame.
        if (_ron == true)
        {
            _gameState++;
            _ron = false;
        }



        if( _playerHand.Count ==3 && _enemyHand.Count == 3 && _gameState == 0)
        {
            _gameState ++;
        }

        // The opening deal gives each side three random cards. The increment runs whether or not a
        // deal took place.
        if(_gameState == 0)
        {
            if(_hasDrawn == false)
            {
                _playerHand.Clear();
                _playerHand.Add(Cards[Random.Range(1,15)]);
                _playerHand.Add(Cards[Random.Range(1,15)]);
                _playerHand.Add(Cards[Random.Range(1,15)]);
                _enemyHand.Clear();
                _enemyHand.Add(Cards[Random.Range(1,15)]);
                _enemyHand.Add(Cards[Random.Range(1,15)]);
                _enemyHand.Add(Cards[Random.Range(1,15)]);
                _hasDrawn = true;
            }
            
            _gameState++;

        }

        if(_gameState == 1)
        {
            _vston = false;
            if (_cardon == false)
            {
                // Clones scene objects looked up by the card strings, so every card string must
                // match the name of an active object in the scene. GameObject.Find returns null
                // when nothing matches.
                _card1 = Instantiate(GameObject.Find(_playerHand[0]), new Vector2(_pos1.x, _pos1.y), Quaternion.identity);
                _card2 = Instantiate(GameObject.Find(_playerHand[1]), new Vector2(_pos2.x, _pos2.y), Quaternion.identity);
                _card3 = Instantiate(GameObject.Find(_playerHand[2]), new Vector2(_pos3.x, _pos3.y), Quaternion.identity);


            }
            // Keys 1 to 3 choose a card. Each of s1 to s3 moves the state to 2, and _cardon is set
            // afterwards so the hand is not cloned again.
            if (Input.GetKeyDown("1"))
            {
                s1();
            }
            if (Input.GetKeyDown("2"))
            {
                s2();
            }
            if (Input.GetKeyDown("3"))
            {
                s3();
            }
            _cardon = true;
        }
        
        // Rebuilds the parsed lists from scratch each turn, because state 5 removed one entry from
        // each list.
        if(_gameState == 2)
        {
            _enemyTurning.Clear();
            _playerTurning.Clear();
            _playerValues.Clear();
            _enemyValues.Clear();
            _cardon = false;
            _playerTurning.Clear();
            foreach (string scard in _playerHand)
            {
                // Substring(1) drops the first character and int.Parse needs the rest to be a
                // plain integer; for example "r7" gives 7, and any other text throws.
                _playerTurning.Add(scard.Substring(1));
            }

            for (int i = 0; i < _playerTurning.Count; i++)
            {
                _playerValues.Add(int.Parse(_playerTurning[i]));
            }

            _phindex = 0;
            // Compares neighbouring values. For values 3, 5, 4: _phindex becomes 1 (5 > 3, but 4
            // is not > 5) and _plindex becomes 2 (5 is not < 3, but 4 < 5), so _pavg is 3 and
            // _pminus is 0.
            if (_playerValues[1] > _playerValues[0])
            {
                _phindex = 1;
            }
            if (_playerValues[2] > _playerValues[1])
            {
                _phindex = 2;
            }

            _plindex = 0;
            if (_playerValues[1] < _playerValues[0])
            {
                _plindex = 1;
            }
            if (_playerValues[2] < _playerValues[1])
            {
                _plindex = 2;
            }

            _pavg = _plindex + _phindex;
            _pminus = _pavg - 3;

            // Any non-zero _pminus has its sign flipped; for example, an _pavg of 1 gives -2,
            // which becomes 2.
            if (_pminus != 0)
            {
                _pminus = _pminus * -1;
            }

            // Parses the enemy hand the same way as the player's.
            _enemyTurning.Clear();
            foreach (string scard in _enemyHand)
            {
                _enemyTurning.Add(scard.Substring(1));
            }

            for (int i = 0; i < _enemyTurning.Count; i++)
            {
                _enemyValues.Add(int.Parse(_enemyTurning[i]));
            }

            _ehindex = 0;
            if (_enemyValues[1] > _enemyValues[0])
            {
                _ehindex = 1;
            }
            if (_enemyValues[2] > _enemyValues[1])
            {
                _ehindex = 2;
            }

            _elindex = 0;
            if (_enemyValues[1] < _enemyValues[0])
            {
                _elindex = 1;
            }
            if (_enemyValues[2] < _enemyValues[1])
            {
                _elindex = 2;
            }

            _eavg = _elindex + _ehindex;
            _eminus = _eavg - 3;

            if (_eminus != 0)
            {
                _eminus = _eminus * -1;
            }

            _gameState++;

            
        }

        // State 3 picks the enemy card and resolves the clash in a single frame.
        if(_gameState == 3)
        {
            switch(_enemyState)
            {
                case 0:
                    _enemySelectionIndex = Random.Range(0, 3);
                    break;
                case 1:
                    _enemySelectionIndex = Random.Range(0, 3);
                    break;
                case 2:
                    // Cases 2 to 4 check all three cards and keep the last match. If no card
                    // contains the letter, _enemySelectionIndex keeps its value from the turn
                    // before, which starts at 0.
                    if (_enemyHand[0].Contains("p"))
                    {
                        _enemySelectionIndex = 0;
                    }
                    if (_enemyHand[1].Contains("p"))
                    {
                        _enemySelectionIndex = 1;
                    }
                    if (_enemyHand[2].Contains("p"))
                    {
                        _enemySelectionIndex = 2;
                    }
                    break;
                case 3:
                    if (_enemyHand[0].Contains("r"))
                    {
                        _enemySelectionIndex = 0;
                    }
                    if (_enemyHand[1].Contains("r"))
                    {
                        _enemySelectionIndex = 1;
                    }
                    if (_enemyHand[2].Contains("r"))
                    {
                        _enemySelectionIndex = 2;
                    }
                    break;
                case 4:
                    if (_enemyHand[0].Contains("s"))
                    {
                        _enemySelectionIndex = 0;
                    }
                    if (_enemyHand[1].Contains("s"))
                    {
                        _enemySelectionIndex = 1;
                    }
                    if (_enemyHand[2].Contains("s"))
                    {
                        _enemySelectionIndex = 2;
                    }
                    break;
            }

            

            // Damage is applied here, before state 4 shows the enemy card.
            _CalcNewValues();

            _gameState++;
        }

        if(_gameState == 4)
        {
            // Counts down only in state 4 and restarts at 0.7 each time it runs out. Whatever is
            // left over carries into the next round's state 4, so later reveals wait up to 0.7
            // seconds instead of the first 0.5.
            _draw1 -= Time.deltaTime;
            if(_draw1 <= 0)
            {
                _draw1 = .7f;
                _vson = true;
                // Places the marker and clones the enemy card once per reveal; state 1 clears
                // _vston.
                if (_vston == false)
                {
                    if (_e1 == true)
                    {
                        _e1obj.transform.position = new Vector2(_pos3.x, 2f);
                    }
                    if (_p1 == true)
                    {
                        _e1obj.transform.position = new Vector2(_pos1.x, 2f);
                    }

                    // Shows the enemy's chosen card in the right slot.
                    _ecard = Instantiate(GameObject.Find(_enemyHand[_enemySelectionIndex]), _pos3, Quaternion.identity);


                    _vston = true;
                }

            }
            
        }

        if(_gameState == 5)
        {
            // Removes the played card and its parsed entries, then appends a fresh random card, so
            // each hand is back to three cards with the new one last.
            _playerHand.Remove(_playerHand[_playerSelectionIndex]);
            _playerTurning.Remove(_playerTurning[_playerSelectionIndex]);
            _playerValues.Remove(_playerValues[_playerSelectionIndex]);
            _playerHand.Add(Cards[Random.Range(1, 15)]);



            // The same replacement happens for the enemy's played card.
            _enemyHand.Remove(_enemyHand[_enemySelectionIndex]);
            _enemyTurning.Remove(_enemyTurning[_enemySelectionIndex]);
            _enemyValues.Remove(_enemyValues[_enemySelectionIndex]);
            _enemyHand.Add(Cards[Random.Range(1, 15)]);
            // Next Turn statement

            _gameState = 1;
        }



        

    }

    /// <summary>
    /// Resolves the clash as rock-paper-scissors: s beats p, r beats s and p beats r. The winner's
    /// value for this clash goes up by 1 and its _e1 or _p1 flag is set, while matching letters
    /// change nothing. For example, player "s4" against enemy "p5": s beats p, so the player's 4
    /// becomes 5, and _DecideWinner then sees 5 == 5 and logs Tied.
    /// </summary>
    private void _CalcNewValues()
    {
        if (_playerHand[_playerSelectionIndex].Contains("s"))
        {
            if (_enemyHand[_enemySelectionIndex].Contains("r"))
            {
                _e1 = true;
                _enemyValues[_enemySelectionIndex] += 1;

            }
            else if (_enemyHand[_enemySelectionIndex].Contains("p"))
            {
                _p1 = true;
                _playerValues[_playerSelectionIndex] += 1;

            }
            Debug.Log("you used " + _playerHand[_playerSelectionIndex] + " while enemy used " + _enemyHand[_enemySelectionIndex] + " so values become " + _playerValues[_playerSelectionIndex] + " for you and " + _enemyValues[_enemySelectionIndex] + " for the enemy ");

        }
        if (_playerHand[_playerSelectionIndex].Contains("r"))
        {
            if (_enemyHand[_enemySelectionIndex].Contains("p"))
            {
                _e1 = true;
                _enemyValues[_enemySelectionIndex] += 1;

            }
            else if (_enemyHand[_enemySelectionIndex].Contains("s"))
            {
                 _p1 = true;
                _playerValues[_playerSelectionIndex] += 1;

            }
            Debug.Log("you used " + _playerHand[_playerSelectionIndex] + " while enemy used " + _enemyHand[_enemySelectionIndex] + " so values become " + _playerValues[_playerSelectionIndex] + " for you and " + _enemyValues[_enemySelectionIndex] + " for the enemy ");
        }
        if (_playerHand[_playerSelectionIndex].Contains("p"))
        {
            if (_enemyHand[_enemySelectionIndex].Contains("s"))
            {
                _e1 = true;
                _enemyValues[_enemySelectionIndex] += 1;

            }
            else if (_enemyHand[_enemySelectionIndex].Contains("r"))
            {
                _p1 = true;
                _playerValues[_playerSelectionIndex] += 1;

            }
            Debug.Log("you used " + _playerHand[_playerSelectionIndex] + " while enemy used " + _enemyHand[_enemySelectionIndex] + " so values become " + _playerValues[_playerSelectionIndex] + " for you and " + _enemyValues[_enemySelectionIndex] + " for the enemy ");
        }
        _DecideWinner();
    }

    /// <summary>
    /// The side with the lower value loses one health point through its HealthBar; equal values
    /// only log.
    /// </summary>
    private void _DecideWinner()
    {
        if (_playerValues[_playerSelectionIndex] < _enemyValues[_enemySelectionIndex])
        {
            _playerHealth.dmg();
        }
        if (_playerValues[_playerSelectionIndex] == _enemyValues[_enemySelectionIndex])
        {
            Debug.Log("Tied");
        }
        if (_playerValues[_playerSelectionIndex] > _enemyValues[_enemySelectionIndex])
        {
            _enemyHealth.dmg();
        }
    }


    /// <summary>
    /// Acts only in state 1: keeps the first card as _pcard, destroys the other two, records index
    /// 0 for the clash and advances to state 2. The first card already sits at _pos1.
    /// </summary>
    public void s1()
    {
        if(_gameState == 1)
        {
            _hasPicked = true;
            _playerSelectionIndex = 0;
            Destroy(_card2); 
            Destroy(_card3);
            _pcard = _card1;

            _gameState++;
        }
        // picks and goes to next selectioon phase
    }

    /// <summary>
    /// Same as s1 for the second card, which is also moved into the left slot.
    /// </summary>
    public void s2()
    {
        if(_gameState == 1)
        {
            _hasPicked = true;
            _playerSelectionIndex = 1;
            Destroy(_card1); 
            Destroy(_card3);
           _pcard = _card2;

            if (_card2.transform.position != _pos1)
            {
                _card2.transform.position = _pos1;
            }

            _gameState++;
        }
        // picks and goes to next selectioon phase
    }

    /// <summary>
    /// Same as s2 for the third card.
    /// </summary>
    public void s3()
    {
        if(_gameState == 1)
        {
            _hasPicked = true;
            _playerSelectionIndex = 2;
            Destroy(_card1); 
            Destroy(_card2);
            _pcard = _card3;
            if (_card3.transform.position != _pos1)
            {
                _card3.transform.position = _pos1;
            }

            _gameState++;
        }
        // picks and goes to next selectioon phase
    }

}
