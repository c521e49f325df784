/*
 * Reports a level win to the gameplay script the first time an object tagged Player enters this
 * trigger; later entries are ignored.
 */
using UnityEngine;

public class CollisionScript : MonoBehaviour
{
    private bool once;

    private void Start()
    {
        once = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!once)
            {
                complete();
                once = true;
            }
        }
    }

    void complete()
    {
        GamePlayScript.Static.LevelWin();
    }
}
