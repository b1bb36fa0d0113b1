/*
 * Shows a sword or a fire object at the sprite's position and rotation, hides each on request, and
 * hides fire each frame once it strays far along x.
 */
using Unity.VisualScripting;
using UnityEngine;

public class Attack : MonoBehaviour
{

    [SerializeField] private GameObject sprite;
    [SerializeField] private GameObject sword;
    [SerializeField] private GameObject fire;



    private void Update()
    {
        // Both signs count: x = -120 or 120 hides fire.
        if (Mathf.Abs(fire.transform.position.x) > 100)
        {
            deactivateFire();
        }
    }
    public void swordattack(bool attack)
    {
        if (!attack)
        {
            return;
        }
        sword.SetActive(true);
        sword.transform.position = sprite.transform.position;
        sword.transform.rotation = sprite.transform.rotation;
    }
    public void deactivateSword()
    {
        sword.SetActive(false);
    }
    private void gunfire()
    {
        fire.SetActive(true);
        fire.transform.position = sprite.transform.position;
        fire.transform.rotation = sprite.transform.rotation;
        // Local-space move: fire lands 10 units along the sprite's facing x axis.
        fire.transform.Translate(new Vector3(10, 0, 0));
    }
    private void deactivateFire()
    {
        fire.SetActive(false);
    }
}
