/*
 * Ends the match when either health bar reaches zero: it shows the win or lose screen, tints the
 * end text and sets _gameState to 7, which no CardBehavior branch handles, so the rounds stop. It
 * checks every frame, and if both sides reach zero the lose block runs last, so its colour is the
 * one shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinLoseUI : MonoBehaviour
{
    public CardBehavior _cardSystem;
    public HealthBar _enemyhp;
    public HealthBar _playerhp;
    public GameObject _winlose;
    public GameObject _win;
    public GameObject _lose;
    public GameObject _redScreen;
    public Image _endText;

    void Update()
    {
        if (_enemyhp._health <= 0)
        {
            _win.SetActive(true);
            _winlose.SetActive(true);
            _cardSystem._gameState = 7;
            _endText.color = new Color32 (255, 178, 52, 255);

        }
        if (_playerhp._health <= 0)
        {
            _lose.SetActive(true);
            _winlose.SetActive(true);
            _redScreen.SetActive(true);
            _cardSystem._gameState = 7;
            _endText.color = new Color32(210, 52, 47, 255);

        }
    }
}
