/*
 * Debug overlay toggled with the p key. While it is shown and all three card clones exist, it
 * lists each slot's fixed coordinates beside that card's actual position. CardBehavior sets the
 * card fields every frame.
 */
using UnityEngine;
using TMPro;

public class TextandFix : MonoBehaviour
{
    public GameObject _postext;
    public TMP_Text _ptext;
    public GameObject _pos1;
    public GameObject _pos2;
    public GameObject _pos3;
    public GameObject _card1;
    public GameObject _card2;
    public GameObject _card3;

    void Start()
    {
        _ptext = _postext.GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if(_postext.activeInHierarchy)
        {
            if(_card1 != null && _card2 != null && _card3 != null)
            {
                // <br> is TextMeshPro's line-break tag.
                _ptext.SetText("Pos 1: ( -5, -3.5, 0) Card 1:" + _card1.transform.position + "<br>Pos 2:( 0, -3.5, 0) Card 2:" + _card2.transform.position + "<br>Pos 3: ( 5, -3.5, 0)Card 3:" + _card3.transform.position);
            }
            if (Input.GetKeyDown("p"))
            {
                _postext.SetActive(false);
            }
        }  else if ( Input.GetKeyDown("p"))
        {
            _postext.SetActive(true);
        }
    }
}
