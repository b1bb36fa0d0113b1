using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public class inputhandeler : MonoBehaviour
{
    private PlayerInput playerInput;
    private Movement movement;
    private void Awake()
    {
        playerInput = GetComponent<PlayerInput>(); //get all player inputs
        Movement[] players = FindObjectsByType<Movement>(FindObjectsSortMode.None); //list of players
        
        var index = playerInput.playerIndex; //player index for input control
        movement = GetComponent<Movement>();
        // This replaces the GetComponent result above. It pairs this PlayerInput with the Movement
        // whose serialized playerIndex matches. Search order is unsorted, and if nothing matches,
        // movement is null.
        movement = players.FirstOrDefault(x => x.GetPlayerIndex() == index); // give player who is connect with player index the input control

    }
    void Update()
    {

    }

    public void OnInput(InputAction.CallbackContext context) //calls the movement script to move
    {
        movement.Move(context.ReadValue<Vector2>());

    }
    public void OnLook(InputAction.CallbackContext context) //calls the movement script to rotate
    {

        movement.Rotateindirection(context.ReadValue<Vector2>());
        
    }
    public void OnDash() //calls the movement script to let the player dash
    {

        movement.LetDash();
        
    }
    public void OnAttack(InputAction.CallbackContext context) //calls the movement script to attack
    {
        // Index 0 swings the sword. Any other index fires the gun, which keeps shooting for as
        // long as OnFire holds the pressed state.
        if(movement.GetPlayerIndex() == 0)                                 //different attacks based on the player
        { //attack with a sword
            movement.Attack(context.ReadValueAsButton());
        }
        else        //attack with a gun
        {
            movement.OnFire(context.ReadValueAsButton());
        }
    }
    
   
}
