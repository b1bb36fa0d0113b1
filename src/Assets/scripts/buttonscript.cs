using UnityEngine;
using UnityEngine.SceneManagement;

public class buttonscript : MonoBehaviour
{
    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void retry()
    {
        Debug.Log("ok");
        // Reloads build scene index 0, restarting from the first scene.
        SceneManager.LoadScene(0);
    }
}
