/*
 * Spawns copies of randomly chosen card objects, found by name, at x from -8 to 7 and y 10, one
 * every 0.05 to 0.2 seconds. Integer Random.Range excludes its maximum, so card indices run from 0
 * to 13.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuBackground : MonoBehaviour
{
    public List<string> Cards = new List<string>();
    private float _t1;
   
    void Update()
    {
        // _t1 starts at 0, so the first frame spawns a card.
        _t1 -= Time.deltaTime;
        if( _t1 <= 0)
        {
            Instantiate(GameObject.Find(Cards[Random.Range(0, 14)]), new Vector2(Random.Range(-8, 8), 10), Quaternion.identity);
            _t1 += Random.Range(.05f, .2f);
        }
        
    }
}
