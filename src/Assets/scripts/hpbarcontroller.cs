/*
 * Exposes a health slider and sets its value to 100 in Awake, before any frame's Update runs.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;


public class hpbarcontroller : MonoBehaviour
{
    [SerializeField] public Slider hpbar;
    [SerializeField]private int p;
    private void Awake()
    {
        hpbar.value = 100.0f;

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
