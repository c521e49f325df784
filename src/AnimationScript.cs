/*
 * Moves this object back and forth along its local z axis forever, using two iTween moves whose
 * completion callbacks call each other by name.
 */
using UnityEngine;

public class AnimationScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Starts the loop with the +z leg; the callbacks keep it going after this.
        move_right();
    }



    void move_left()
    {

        // The target is 5 below the current local z when called, so each leg is relative; at speed
        // 1 a 5-unit leg takes about 5 seconds.
        iTween.MoveTo(gameObject, iTween.Hash("z", (gameObject.transform.localPosition.z - 5f),
                                                "speed", 1f,
                                                "islocal", true,
                                                "easetype", iTween.EaseType.linear,
                                                "oncomplete", "move_right",
                                                "oncompletetarget", gameObject));

    }


    void move_right()
    {
        iTween.MoveTo(gameObject, iTween.Hash("z", (gameObject.transform.localPosition.z + 5f),
                                                "speed", 1f,
                                                "islocal", true,
                                                "easetype", iTween.EaseType.linear,
                                                "oncomplete", "move_left",
                                                "oncompletetarget", gameObject));
        
    }
}
