using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Update is empty, so nothing here reads the serialized player.
/// </summary>
public class enemybehaviour : MonoBehaviour
{
    [SerializeField] private GameObject player;




    // Update is called once per frame
    void Update()
    {
       

    }
}
