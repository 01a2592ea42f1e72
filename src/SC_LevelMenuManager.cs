using UnityEngine;

/// <summary>
/// Holds the level-end buttons, hidden until the results are over.
/// </summary>
public class SC_LevelMenuManager : MonoBehaviour
{
    public GameObject nextLevelButton;
    public GameObject retryButton;
    public GameObject menuButton;

    // Use this for initialization
    void Start()
    {
        //Give the link of this script to the GameManager
        SC_GameManager.instance.SetLevelMenuManager(this);

        nextLevelButton.SetActive(false);
        retryButton.SetActive(false);
        menuButton.SetActive(false);
    }

    //Called by GameManagerLvl at the end of the results
    public void ShowButtons()
    {
        nextLevelButton.SetActive(true);
        retryButton.SetActive(true);
        menuButton.SetActive(true);
    }
}
