/*
 * Destroys its own game object on touching a collider tagged walls or enemy.
 */
using Unity.VisualScripting;
using UnityEngine;

public class bullet : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "walls" || collision.tag == "enemy")
        {
            Destroy(this.gameObject);
        }
    }
}
