/*
 * Picks the enemy's face sprite each frame. While the animator is in its WizardHover state, the
 * sprite follows the card controller's _enemyState, with one sprite per strategy. The crying
 * sprite shows in any other animator state, and also whenever health is zero or below.
 */
using UnityEngine;

public class EyeBehavior : MonoBehaviour
{
    public CardBehavior _cardController;
    public HealthBar _hp;
    private SpriteRenderer _face;
    public Animator _anim;
    public Animator _faceAnim;
    public Sprite _normal;
    public Sprite _green;
    public Sprite _red;
    public Sprite _blue;
    public Sprite _orange;
    public Sprite _cry;





    void Start()
    {
        _face = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

        if (_hp._health > 0)
        {
            if (_anim.GetCurrentAnimatorStateInfo(0).IsName("WizardHover"))
            {
                // An _enemyState outside 0 to 4 leaves the current sprite as it is.
                switch (_cardController._enemyState)
                {
                    case 0:
                        _face.sprite = _normal;
                        break;
                    case 1:
                        _face.sprite = _orange;
                        break;
                    case 2:
                        _face.sprite = _red;
                        break;
                    case 3:
                        _face.sprite = _green;
                        break;
                    case 4:
                        _face.sprite = _blue;
                        break;
                }
            }
            else
            {
                _face.sprite = _cry;
            }
        }
        else
        {
            _face.sprite = _cry;
        }
    }

    /// <summary>
    /// HealthBar.dmg calls this to play the face's hit animation.
    /// </summary>
    public void lol()
    {
        _faceAnim.SetTrigger("lol");
    }
}
