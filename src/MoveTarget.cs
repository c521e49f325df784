using UnityEngine;

public class MoveTarget : MonoBehaviour
{
    void Start()
    {
        move_target();
    }

    /// <summary>
    /// Each leg moves 15 units at speed 1 after a 2 s pause, then calls the other leg, so the
    /// platform shuttles forever.
    /// </summary>
    void move_target()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("x", this.gameObject.transform.position.x + 15, "speed", 1f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_back", "oncompletetarget", this.gameObject));
    }

    void move_back()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("x", this.gameObject.transform.position.x - 15, "speed", 1f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_target", "oncompletetarget", this.gameObject));
    }

    void OnCollisionStay(Collision other)
    {
        // The touching object's root rides along as a child of the platform, unless it already
        // shares the platform's root, as a rider does once parented.
        if (other.gameObject.transform.root != this.gameObject.transform.root)
            other.gameObject.transform.root.parent = this.gameObject.transform;
    }

    void OnCollisionExit(Collision other)
    {
        // Detaches only when exactly one child exists.
        if (this.gameObject.transform.childCount == 1)
        {
            this.gameObject.transform.GetChild(0).parent = null;
        }
    }
}
