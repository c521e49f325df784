/*
 * Moves a platform back and forth along x or z by 15 or 22 units, as chosen by the movement field,
 * and carries colliding objects along by parenting them to it. move_back and move_target start
 * each other through iTween's oncomplete callback. Each leg waits 2 seconds, then moves at speed
 * 2.5. Start begins with move_back, so the first leg goes in the positive direction.
 */
using UnityEngine;

public class MoveTarget2 : MonoBehaviour
{
    /// <summary>
    /// Picks the axis (x or z) and the leg length: the plain values travel 15 units, the long ones
    /// 22.
    /// </summary>
    public enum moveType
    {
        x_move,
        z_move,
        x_move_long,
        z_move_long
    };

    public moveType movement;

    void Start()
    {
       move_back();
    }

    /// <summary>
    /// Moves in the negative direction from the current position. Because each leg is relative to
    /// where the platform stands, it swings between its start and start plus the distance, e.g. x
    /// from 0 to 15 and back to 0.
    /// </summary>
    void move_target()
    {
        if (movement == moveType.x_move)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", this.gameObject.transform.position.x - 15, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_back", "oncompletetarget", this.gameObject));
        }
        else if (movement == moveType.x_move_long)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", this.gameObject.transform.position.x - 22, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_back", "oncompletetarget", this.gameObject));
        }
        else if (movement == moveType.z_move)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("z", this.gameObject.transform.position.z - 15, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_back", "oncompletetarget", this.gameObject));
        }
        else if (movement == moveType.z_move_long)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("z", this.gameObject.transform.position.z - 22, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_back", "oncompletetarget", this.gameObject));
        }
    }

    /// <summary>
    /// Moves in the positive direction, and when done iTween calls move_target by name on this
    /// object.
    /// </summary>
    void move_back()
    {
        if (movement == moveType.x_move)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", this.gameObject.transform.position.x + 15, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_target", "oncompletetarget", this.gameObject));
        }
        else if (movement == moveType.x_move_long)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", this.gameObject.transform.position.x + 22, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_target", "oncompletetarget", this.gameObject));
        }
        else if (movement == moveType.z_move)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("z", this.gameObject.transform.position.z + 15, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_target", "oncompletetarget", this.gameObject));
        }
        else if (movement == moveType.z_move_long)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("z", this.gameObject.transform.position.z + 22, "speed", 2.5f, "delay", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "move_target", "oncompletetarget", this.gameObject));
        }            
    }

    void OnCollisionStay(Collision other)
    {
        // The touching object's root rides along as a child of the platform, unless it already
        // shares the platform's root, as a rider does once parented.
        if (other.gameObject.transform.root != this.gameObject.transform.root)
            other.gameObject.transform.root.parent = this.gameObject.transform;
    }

    /// <summary>
    /// When a touching object leaves and the platform has exactly one child, that child is
    /// unparented; with two or more children, none are released.
    /// </summary>
    void OnCollisionExit(Collision other)
    {
        if (this.gameObject.transform.childCount == 1)
        {
            this.gameObject.transform.GetChild(0).parent = null;
        }
    }
}
