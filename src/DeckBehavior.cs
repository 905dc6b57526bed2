/*
 * Plays the deck's draw animations by watching the card controller's state: the Draw trigger is
 * set every frame in state 0, and the Draw1 trigger every frame in state 4.
 */
using UnityEngine;

public class DeckBehavior : MonoBehaviour
{
    public CardBehavior CardController;
    private Animator anim; 

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(CardController._gameState == 0)
        {
            anim.SetTrigger("Draw");
        }

        if(CardController._gameState == 4)
        {
            anim.SetTrigger("Draw1");
        }
    }
}
