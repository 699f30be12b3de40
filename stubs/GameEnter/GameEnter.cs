// Stand-in for the game's code DLL: the class the launcher hands over to. It says so and quits.
using UnityEngine;

public class GameEnter : MonoBehaviour
{
    void Start()
    {
        Debug.Log("GameEnter: the game is entered");
        Application.Quit();
    }
}
