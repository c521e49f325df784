/*
 * Drains the health or power bar while touching mud, and ends the level when health reaches zero.
 * Each physics step in contact with a Mud-tagged collider shows the fire object and removes 0.0015
 * from health, or 0.0025 from the power bar instead while boost is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MudScript : MonoBehaviour
{
    public Image filling;

    public Image p_filling;

    public GameObject fire;

    public GameObject shield;

    bool onetime;

    bool first_time;

    bool once;

    private void Start()
    {
        once = false;
        onetime = first_time = false; 
    }

    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.tag == "Mud")
        {
            fire.SetActive(true);
            if (GameManager.Instance.boost_isdone)
            {
                getDamage_forboost();
            }
            else
            {
                getDamage();
            }
        }
        else
            fire.SetActive(false);

        // The once flag makes LevelFail run a single time, even though continued contact keeps
        // calling this.
        if (getHealth() == 0 && !once)
        {
            GamePlayScript.Static.LevelFail();
            once = true;
        }
        // An empty power bar turns the shield off and ends boost, so damage goes back to health.
        if (getpower() == 0 && GameManager.Instance.take_power)
        {
            shield.SetActive(false);
            GameManager.Instance.boost_isdone = false;
        }
    }

    void getDamage()
    {
        filling.fillAmount = filling.fillAmount - 0.0015f;
    }

    void getDamage_forboost()
    {
        p_filling.fillAmount = p_filling.fillAmount - 0.0025f;
    }

    float getHealth()
    {
        return filling.fillAmount;
    }

    float getpower()
    {
        return p_filling.fillAmount;
    }

    private void Update()
    {
        // Adds the saved Boost amount to the power bar once, on the first frame that take_power is
        // set.
        if (!first_time && GameManager.Instance.take_power)
        {
            p_filling.fillAmount = p_filling.fillAmount + PlayerPrefs.GetFloat("Boost");
            first_time = true;
        }

    }
}
