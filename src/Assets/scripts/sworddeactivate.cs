using UnityEngine;

/// <summary>
/// This only hides the sword. Nothing here turns it back on.
/// </summary>
public class sworddeactivate : MonoBehaviour
{
    [SerializeField] private GameObject sword;

    public void deactivateSword() //function to deactivete the sword after the attack
    {
        sword.SetActive(false);
    }
}
