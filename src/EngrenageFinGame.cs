using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the level's objective gears and the end panel. The level is won once every objective
/// gear turns; GameManagerLvl then starts the results through GoScreenScore.
/// </summary>
public class EngrenageFinGame : MonoBehaviour
{
    public GameObject[] EngrenageObjectif;

    public bool GoScreenScore;

    /// <summary>
    /// Objectives that already played their sound, so each plays it once.
    /// </summary>
    private List<GameObject> ObjectifAtteint = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        //Give the end panel to the GameManager as the victory screen
        SC_GameManager.instance.SetVictoryScreen(GetComponent<Canvas>());
    }

    // Update is called once per frame
    void Update()
    {
        if (GoScreenScore == false)
        {
            int NbTourne = 0;
            for (int i = 0; i < EngrenageObjectif.Length; i++)
            {
                // An objective's RotateEngrenage stays disabled until a turning neighbour enables it.
                if (EngrenageObjectif[i].GetComponent<RotateEngrenage>().enabled)
                {
                    NbTourne += 1;
                    if (!ObjectifAtteint.Contains(EngrenageObjectif[i]))
                    {
                        ObjectifAtteint.Add(EngrenageObjectif[i]);
                        SC_GameManager.instance.GetrotateCameraRef().PlayObjectiveSound();
                    }
                }
            }

            if (NbTourne == EngrenageObjectif.Length)
            {
                SC_GameManager.instance.GetrotateCameraRef().PlayLvlCompleteSound();
                SC_GameManager.instance.Victory();
                GoScreenScore = true;
            }
        }
    }
}
