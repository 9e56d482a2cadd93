/*
 * Menu buttons that open scenes by build index rather than by name, so these numbers must match
 * the order of scenes in the build settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainMenu : MonoBehaviour
{
    public void LoadSelection()
    {
        SceneManager.LoadScene(1);
    }

    public void LoadGame()
    {
        SceneManager.LoadScene(2);
    }

    public void LoadHouse()
    {
        SceneManager.LoadScene(3);
    }

    public void LoadShop()
    {
        SceneManager.LoadScene(4);
    }

    public void LoadUpgrade()
    {
        SceneManager.LoadScene(5);
    }

    public void LoadRainbow()
    {
        SceneManager.LoadScene(8);
    }

    public void LoadUtility()
    {
        SceneManager.LoadScene(12);
    }
}
