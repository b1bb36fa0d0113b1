using Unity.VisualScripting;
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField] public float pl_health = 100.0f;
    private float cooldown  = 1.0f;
    private float cd = 1.0f;
    [SerializeField]public string playerperfsint ;
    public AudioSource hurt_sound;
    public hpbarcontroller barcontroller;

    private void Awake()
    {
        //make end = 0;
        PlayerPrefs.SetInt("end", 0);

    }
    // Update is called once per frame
    void Update()
    {
        // The slider holds the real health value. pl_health is copied from it every frame, so
        // damage must be written to the bar.
        pl_health = barcontroller.hpbar.value;
        cd -= Time.deltaTime;
        //dies

        if (pl_health <= 0) { PlayerPrefs.SetInt("end", 1); gameObject.SetActive(false); }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //lose health if player is hit by an enemy and player is not the one with the sword
        if (cd < 0 && collision.tag == "enemy" && this.gameObject.tag !="player_sword")
        {
            cd = cooldown; pl_health =pl_health - 10.0f; hurt_sound.Play(); barcontroller.hpbar.value = pl_health;
        }
        
    }
}
