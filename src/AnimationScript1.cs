/*
 * Swings this object along its local x axis forever, using two iTween moves whose completion
 * callbacks call each other by name.
 */
using UnityEngine;

public class AnimationScript1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Starts with the leftward leg, so the object travels between its start and 100 units to
        // its left.
        move_left();
    }



    void move_left()
    {

        // A fixed time of 3 seconds makes each 100-unit leg run at about 33 units per second,
        // measured from the current x at the moment of the call.
        iTween.MoveTo(gameObject, iTween.Hash("x", (gameObject.transform.localPosition.x - 100f),
                                                "time", 3f,
                                                "islocal", true,
                                                "easetype", iTween.EaseType.linear,
                                                "oncomplete", "move_right",
                                                "oncompletetarget", gameObject));

    }


    void move_right()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", (gameObject.transform.localPosition.x + 100f),
                                                "time", 3f,
                                                "islocal", true,
                                                "easetype", iTween.EaseType.linear,
                                                "oncomplete", "move_left",
                                                "oncompletetarget", gameObject));
        
    }
}
