/*
 * Removes its own object as soon as it enters any 2D trigger collider.
 */
using UnityEngine;

public class fallingCard : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Destroy(this.gameObject);
    }
}
