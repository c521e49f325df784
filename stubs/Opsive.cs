// Stand-in for the Opsive Third Person Controller: the health component and the input switch these scripts use.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class Health : MonoBehaviour
    {
        public float CurrentHealth;
        public float max_Health;
    }
}

namespace Opsive.ThirdPersonController.Input
{
    public class UnityInput
    {
        /// <summary>Whether the player's controls take input.</summary>
        public static bool controls;
    }
}
