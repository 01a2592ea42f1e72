using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Turns the board view between two sides and plays the manager's sounds.
/// </summary>
public class SC_RotateCamera : MonoBehaviour
{
    public bool side;

    //You can adjust the rotation duration easily throug the editor with this variable
    public float tweenDuration = 1f;


    public AudioListener listener;

    // Use this for initialization
    void Start()
    {
        //Give the link of this script to the GameManager for the buttons
        SC_GameManager.instance.SetRotateCameraReference(this);

        // Volume is applied from the sound flag only here, once per scene start.
        if (SC_GameManager.instance.soundsStatus == true)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        AudioListener.pause = false;
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// side flips at once while the tween runs, so ManagerTouchScript sees the new side before the
    /// turn ends.
    /// </summary>
    public void Rotate()
    {
        //If we are on the other side, we go back to the default position
        if (side == true)
        {
            // RotateMode.Fast takes the shortest path; from 0 to 180 degrees both ways are equal.
            transform.DOLocalRotate(new Vector3(0, 0, 0), tweenDuration, RotateMode.Fast);
        }
        //Else it does a rotation on the y axis of 180 degrees
        else
        {
            transform.DOLocalRotate(new Vector3(0, 180, 0), tweenDuration, RotateMode.Fast);
        }

        //Invert the value of the bool
        side = !side;
    }

    public void PlayButtonSound()
    {
        // Each call fetches the source from the manager again, so it always uses the manager's
        // current source.
        SC_GameManager.instance.buttonSound.Play();
    }
    public void PlayCancelSound()
    {
        SC_GameManager.instance.cancelSound.Play();
    }

    public void PlayResetSound()
    {
        SC_GameManager.instance.resetSound.Play();
    }

    public void PlayObjectiveSound()
    {
        SC_GameManager.instance.objectiveSound.Play();
    }

    public void PlayWheelSound()
    {
        SC_GameManager.instance.wheelSound.Play();
    }

    public void PlayImpossibleWallSound()
    {
        SC_GameManager.instance.impossibleWallSound.Play();
    }

    public void PlayImpossibleWheelSound()
    {
        SC_GameManager.instance.impossibleWheelSound.Play();
    }

    public void PlayLvlCompleteSound()
    {
        SC_GameManager.instance.lvlCompleteSound.Play();
    }

}
