/*
 * closeBtn destroys the GameObject that carries this component, at the end of the frame.
 */
using UnityEngine;

public class CloseBtn : MonoBehaviour {
    public GameObject CloseBtns;
    public void closeBtn()
    {

        Destroy(this.gameObject);
    }
   
}
