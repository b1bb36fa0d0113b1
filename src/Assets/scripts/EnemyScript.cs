using Unity.VisualScripting;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public GameObject player1;
    public GameObject player2;
    public GameObject cur_player;
    public float speed = 3.0f;

    public int en_health = 100;

    public int player_bullet_damage = 40;
    public int player_sword_damage = 50;
    [SerializeField] private float stunduration = 0.2f;



    public float distance1;
    public float distance2;
    private float stuncd;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        player1 = GameObject.FindGameObjectWithTag("player1");
        player2 = GameObject.FindGameObjectWithTag("player2");

    }

    // Update is called once per frame
    void Update()
    {
        //move towards the player
        stuncd -= Time.deltaTime;
        // Distances ignore z. On a tie the enemy chases player2.
        distance1 = Vector2.Distance(transform.position, player1.transform.position);
        distance2 = Vector2.Distance(transform.position, player2.transform.position);
        if (distance1 < distance2)
        {
            cur_player = player1;
        }
        else { cur_player = player2; }
         
        // stuncd counts down every frame and each hit resets it, so the enemy stops moving for
        // stunduration seconds after every hit.
        if(stuncd < 0)
        {
            transform.position = Vector2.MoveTowards(transform.position, cur_player.transform.position, speed * Time.deltaTime);
        }

        // Health can go below zero. Any value at or below zero destroys the enemy.
        if (en_health <= 0) //dies
        {
            Destroy(gameObject);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //when hit by bullet
        if (collision.gameObject.CompareTag("player_bullet"))
        {
            // With the defaults, three bullets (120) or two sword hits (100) bring 100 health to
            // zero or below.
            en_health -= player_bullet_damage; // decrease by the bullet damage
            stuncd = stunduration;
            return;
        }
        if (collision.gameObject.CompareTag("player_sword")) // if hit by sword
        {
            en_health -= player_sword_damage;
            stuncd = stunduration;

        }
    }
}
