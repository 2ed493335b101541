/*
 * Loads the credits scene by name as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndingLoadCredits : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene("credits");
    }
}
