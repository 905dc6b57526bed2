/*
 * Tracks one side's health: six points shown as three hearts, with each lost point turning a heart
 * to half and then hiding it. dmg plays the hit animations, subtracts a point and starts a 1.25
 * second timer. When that timer runs out, Update calls updateHealth, so the hearts change only
 * after the animation.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{

    public int _health = 6;
    public CardBehavior CardController;
    public EyeBehavior _wizFace;
    private Animator anim;
    public Animator _wizAnim;
    public SpriteRenderer _h1;
    public SpriteRenderer _h2;
    public SpriteRenderer _h3;
    public Sprite _half;
    private float _animTimer = 1.25f;
    private bool _timeron;

    void Start()
    {
        anim = GetComponent<Animator>();
        
    }

    void Update()
    {
        if(_timeron == true)
        {
            _animTimer -= Time.deltaTime;
        }
        // Runs once per countdown, because the timer is set back to 1.25 here.
        if(_animTimer <= 0)
        {
            updateHealth();
            _timeron = false;
            _animTimer = 1.25f;
        }
        
    }

    public void dmg()
    {
        if (_wizFace != null)
        {
            _wizFace.lol();
        }
        if(_wizAnim != null)
        {
            _wizAnim.SetTrigger("dmg");
        }
        anim.SetTrigger("dmg");
        _health = _health -1;
        _timeron = true;
        
    }

    /// <summary>
    /// Applies only the step for the current value; for example, going from 6 to 5 halves the first
    /// heart, and going from 5 to 4 hides it.
    /// </summary>
    private void updateHealth()
    {
        if(_health == 5)
        {
            _h1.sprite = _half;
        }
        if(_health == 4)
        {
            _h1.gameObject.SetActive(false);
        }
        if(_health == 3)
        {
            _h2.sprite = _half;
        }
        if(_health ==2)
        {
            _h2.gameObject.SetActive(false);
        }
        if(_health == 1)
        {
            _h3.sprite = _half;
        }
        if(_health == 0)
        {
            _h3.gameObject.SetActive(false);
        }
    }
}
