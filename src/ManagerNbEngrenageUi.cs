/*
 * Each frame, works out six remaining counts by subtracting a value from ManagerEngrenage from a
 * level total in GameManagerLvl. It shows each count as two-digit text and turns off the matching
 * button once that count is zero or below. The six LvlManager values are public and
 * ManagerTouchScript reads them before spawning a copy, so these numbers gate placement as well as
 * display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerNbEngrenageUi : MonoBehaviour
{

    /// <summary>
    /// Typed as MonoBehaviour, so Update reaches GameManagerLvl and ManagerEngrenage through
    /// GetComponent on these objects every frame.
    /// </summary>
    public MonoBehaviour LvLManagerEngrenage;
    public MonoBehaviour ManagerTouchEngrenage;

    public float LvlManager1;
    public float LvlManager2;
    public float LvlManager3;
    public float LvlManager4;
    public float LvlManager5;
    public float LvlManager6;


    public Text TLvlManager1;
    public Text TLvlManager2;
    public Text TLvlManager3;
    public Text TLvlManager4;
    public Text TLvlManager5;
    public Text TLvlManager6;

    public Button BLvlManager1;
    public Button BLvlManager2;
    public Button BLvlManager3;
    public Button BLvlManager4;
    public Button BLvlManager5;
    public Button BLvlManager6;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Remainder is the level total minus what Mnbpe(0) returns; for example, a total of 3 with
        // 1 returned gives 2.
        LvlManager1 = LvLManagerEngrenage.GetComponent<GameManagerLvl>().NbPetitE - ManagerTouchEngrenage.GetComponent<ManagerEngrenage>().Mnbpe(0);
        LvlManager2 = LvLManagerEngrenage.GetComponent<GameManagerLvl>().NbGrandE - ManagerTouchEngrenage.GetComponent<ManagerEngrenage>().Mnbge(0);
        LvlManager3 = LvLManagerEngrenage.GetComponent<GameManagerLvl>().NbDoublePetitE - ManagerTouchEngrenage.GetComponent<ManagerEngrenage>().Mnbdpe(0);
        LvlManager4 = LvLManagerEngrenage.GetComponent<GameManagerLvl>().NbDoubleGrandE - ManagerTouchEngrenage.GetComponent<ManagerEngrenage>().Mnbdge(0);
        LvlManager5 = LvLManagerEngrenage.GetComponent<GameManagerLvl>().NbDoubleGP - ManagerTouchEngrenage.GetComponent<ManagerEngrenage>().Mnbdgpe(0);
        LvlManager6 = LvLManagerEngrenage.GetComponent<GameManagerLvl>().NbDoublePG - ManagerTouchEngrenage.GetComponent<ManagerEngrenage>().Mnbdpge(0);


        // The "00" format pads to two digits: 2 shows as "02", 12 as "12", and -1 as "-01".
        TLvlManager1.text = LvlManager1.ToString("00");
        TLvlManager2.text = LvlManager2.ToString("00");
        TLvlManager3.text = LvlManager3.ToString("00");
        TLvlManager4.text = LvlManager4.ToString("00");
        TLvlManager5.text = LvlManager5.ToString("00");
        TLvlManager6.text = LvlManager6.ToString("00");


        // Zero or negative counts lock the button; since this runs every frame, the button unlocks
        // again as soon as the count rises above zero.
        if (LvlManager1 <= 0)
        {
            BLvlManager1.interactable = false;
        }
        else
        {
            BLvlManager1.interactable = true;
        }

        if (LvlManager2 <= 0)
        {
            BLvlManager2.interactable = false;
        }
        else
        {
            BLvlManager2.interactable = true;
        }

        if (LvlManager3 <= 0)
        {
            BLvlManager3.interactable = false;
        }
        else
        {
            BLvlManager3.interactable = true;
        }

        if (LvlManager4 <= 0)
        {
            BLvlManager4.interactable = false;
        }
        else
        {
            BLvlManager4.interactable = true;
        }

        if (LvlManager5 <= 0)
        {
            BLvlManager5.interactable = false;
        }
        else
        {
            BLvlManager5.interactable = true;
        }

        // Same rule for the sixth counter; each button follows only its own count.
        if (LvlManager6 <= 0)
        {
            BLvlManager6.interactable = false;
        }
        else
        {
            BLvlManager6.interactable = true;
        }


    }
}
