using UnityEngine;
using UnityEngine.UI;

namespace Opsive.ThirdPersonController.UI
{
    public class EnemyHealthController : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            // At zero health the bar stops updating and keeps its last fill.
            if(gameObject.GetComponent<Health>().CurrentHealth > 0)
            {
                // Needs this exact child path. 25 of 100 health gives fill 0.25.
                transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Image>().fillAmount = ((gameObject.GetComponent<Health>().CurrentHealth)/(gameObject.GetComponent<Health>().max_Health));
            }
                
        }
    }
}
