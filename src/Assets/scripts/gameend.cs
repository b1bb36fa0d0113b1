using UnityEngine;
using UnityEngine.SceneManagement;

public class gameend : MonoBehaviour
{
    [SerializeField] private GameObject end_menu;
    private int end;
    private float timer;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        end = PlayerPrefs.GetInt("end",0);
    }

    // Update is called once per frame
    void Update()
    {
        // Health sets end to 1 when a player's health runs out. The end menu then shows for just
        // over 2 seconds before scene 0 reloads.
        end = PlayerPrefs.GetInt("end"); //get value from health
        if(end==1)
        {
            end_menu.SetActive(true);
            timer += Time.deltaTime;
            if (timer>2)
            {
                SceneManager.LoadScene(0); //restart game
            }
        }
        
    }
}
