using Unity.VisualScripting;
using UnityEngine;

public class SpawnEnemy : MonoBehaviour
{
    public GameObject player1;
    public GameObject player2;
    public GameObject cur_player;

    public GameObject enemy;
    [SerializeField] public float spawnnerRadius = 5.0f;
    [SerializeField] public float minDistance = 10.0f;
    [SerializeField] public float maxDistance = 15.0f;
    [SerializeField] public float spawnInterval = 1.0f;
    [SerializeField] public int[] wave_enemies = new int[10]; // 10 --> 15 --> 20 .. 

    public float distance1;
    public float distance2;

    private float spawnTimer;

    private int enemiesToSpawn;
    private int enemiesSpawned;
    public bool cur_level_passed; //whether all the enemies have been killed 

    public int wave;  //current wave number
    public bool is_wave_over;
    public float wave_change_time = 4.0f;
    private float wave_change_timer;

    [SerializeField] public int enemyCount;
    private void Awake()
    {
        // This replaces any value set in the inspector. wave indexes this array, so wave must stay
        // between 0 and 9.
        wave_enemies = new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55 };    //enemy count for each wave

    }
    void Update()
    {
        // No enemies spawn during the break. Spawning resumes after wave_change_time seconds,
        // which is 4 by default.
        if(is_wave_over) //time between each wave
        {
            wave_change_timer += Time.deltaTime;
            if(wave_change_timer >= wave_change_time)
            {
                wave_change_timer = 0f;
                is_wave_over = false;
            }
        }
        enemiesToSpawn = wave_enemies[wave];

        // spawnTimer keeps growing during the break, so the first enemy of a wave appears as soon
        // as the break ends.
        spawnTimer += Time.deltaTime;   //spawn each enemy in intevals of 1 second
       

        //End of Wave
        if (wave < 9 && enemiesToSpawn == enemiesSpawned && enemyCount == 0)
        {
            wave_change();
            
        }

        // Spawn an enemy at each interval until the desired enemy limit is reached
        if (enemiesSpawned < enemiesToSpawn && !is_wave_over && spawnTimer >= spawnInterval) 
        {
            spawnEnemy();
            spawnTimer = 0f;
        }
        enemyCount = GameObject.FindGameObjectsWithTag("enemy").Length;
    }

    void spawnEnemy()
    {
        // Enemies appear on a ring between minDistance and maxDistance from the spawner.
        float distance = Random.Range(minDistance, maxDistance);
        // Mathf.Cos and Mathf.Sin read this value in radians.
        float angle = Random.Range(0f, 360f);
        Vector3 spownercoords = transform.position + new Vector3(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance, 0);
        Instantiate(enemy, spownercoords, Quaternion.identity); //spawn an enemy
        enemiesSpawned += 1;
    }
    void wave_change() //next wave preparation
    {
        wave += 1;
        enemiesSpawned = 0;
        is_wave_over = true;
    }
}
