using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Movement : MonoBehaviour
{
    private Vector2 direction; //representes the direction in which the player is moving
    [SerializeField] private float speed = 5.0f;
    [SerializeField] private int playerIndex;
    [SerializeField] private float dashSpeed;
    [SerializeField] private float dashcooldown;
    private float dashcool;

    [SerializeField] private float dashDuration;
    private bool isDashing;
    private Rigidbody2D rb;
    [SerializeField] private GameObject sprite;
    [SerializeField] private GameObject sword;
    [SerializeField] private GameObject bulletprefab;
    [SerializeField] private float attackduration = 0.5f;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private float firecd = 0.05f;
    private float firingcooldown = 0.02f;
    private bool firing;
    public AudioSource sword_sound;
    public AudioSource bullet_sound;
    public AudioSource dash_sound;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>(); //player rigidbody 
    }
    // Update is called once per frame
    void Update()
    {
        //to align the sprite/hitbox with the player
        Vector2 newspritepos = new Vector2(transform.position.x, transform.position.y) + new Vector2(-0.063f, 0);
        // The sprite is a separate object and is moved every frame to a fixed -0.063 x offset from
        // the player.
        sprite.transform.position = newspritepos;
        if (isDashing) //dash system
        {
            transform.Translate( direction * dashSpeed * Time.deltaTime);
        }
        else
        {
            transform.Translate(direction * speed * Time.deltaTime); //simple movement
            // The dash cooldown only counts down while not dashing, so the total time between
            // dashes is dashDuration plus dashcooldown.
            dashcool -= Time.deltaTime;
        }
        if (firing)
        {
            // firingcooldown keeps falling while the button is up, so the first shot after a press
            // comes at once. While the button is held, shots come every firecd seconds, at most
            // one per frame.
            if(firingcooldown < 0) //fire only after cooldown
            {
                bullet_sound.Play();
                bulletfire();
                firingcooldown = firecd;
            }
        }
        firingcooldown -= Time.deltaTime;


    }

    public int GetPlayerIndex() { return playerIndex;} //gets the current player

    public void Move(Vector2 context) //allows movement
    {
        direction = context; //context -> from the inputhandler script

    }
    public void Rotateindirection(Vector2 context) // Function to rotate the player
    {
        if (context != Vector2.zero) //only when not still
        {
            // With z as forward, the sprite's up axis points along the input. bulletfire relies on
            // this through sprite.transform.up.
            Quaternion rotateto = Quaternion.LookRotation(Vector3.forward, context); // Look at the direction of movement, hence this is calculated with coordinates
            sprite.transform.rotation = rotateto;
        }
    }
    public void LetDash() //let the character "dash"
    {
        // While dashcooldown is positive, a dash request during a dash is ignored because Dash has
        // already reset dashcool.
        if(dashcool <= 0) //only if valid
        {
            StartCoroutine(Dash()); 

        }
    }
    public IEnumerator Dash() //deals with the dash 
    {
        dashcool = dashcooldown;
        dash_sound.Play();
        isDashing = true; //we are currently dashing
        //wait for some time in case of multiple dashes
        yield return new WaitForSeconds(dashDuration);
        isDashing = false;
    }

    public void Attack(bool attack) //sword attack
    {
        // An active sword blocks new attacks until the Invoke below hides it, attackduration
        // seconds later.
        if (!attack || sword.activeSelf)
        {
            return;
        }
        sword.SetActive(true);         //if valid
        sword_sound.Play();             //play sound for the sword
        sword.transform.position = sprite.transform.position; //set the position and rotation of the sword according to player 
        sword.transform.rotation = sprite.transform.rotation;
        Invoke(nameof(deactivateSword), attackduration);
    }
    public void deactivateSword() //function to deactivete the sword after the attack
    {
        sword.SetActive(false);
    }

    public void OnFire(bool fire) //checks for the fire button if being pressed 
    {
        firing = fire;
    }
    private void bulletfire() //shoots a bullet 
    {
        // Each shot creates a new instance. The bullet script destroys it when it touches walls or
        // enemies.
        GameObject bullet = Instantiate(bulletprefab, sprite.transform.position, sprite.transform.rotation);
        Rigidbody2D rb2 = bullet.GetComponent<Rigidbody2D>();
        rb2.linearVelocity = sprite.transform.up * bulletSpeed; //set the direction of the bullet and set its speed
    }
}
