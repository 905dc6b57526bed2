/*
 * Click handlers for three UI buttons that log the click and forward it to CardBehavior's s1 to
 * s3, which ignore clicks outside the selection state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseFunctionality : MonoBehaviour
{
    public CardBehavior CardController;
  public void Selection1()
    {
        Debug.Log("Click1");
        CardController.s1();
    }

    public void Selection2()
    {
        Debug.Log("Click2");
        CardController.s2();
    }

    public void Selection3()
    {
        Debug.Log("Click3");
        CardController.s3();
    }
}
