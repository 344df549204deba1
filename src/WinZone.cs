/*
 * When the player enters the trigger, starts a HUD fade with a value of 5 and quits the
 * application after 5 seconds; Unity runs this IEnumerator trigger handler as a coroutine.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class WinZone : UnityEngine.MonoBehaviour
{
    public WinZone()
    {
    }
    
    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            MyHud gui = ((MyHud)(FindObjectOfType(typeof(MyHud))));
            gui.StartFade(5);
            yield return new WaitForSeconds(5);
            Application.Quit();
        }
    }
    
    public virtual void Main()
    {
    }
}
