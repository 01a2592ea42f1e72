/*
 * Lets the player drag a new copy of a prefab into the scene and drop it snapped to whole units.
 * test1 spawns the copy under the pointer if the count for its tag in ManagerNbEngrenageUi is
 * above zero, test2 moves it with the pointer, and test3 places or discards it. They run in that
 * order, linked by ObjectRecup, DragNew and the pointer offsets, and test2 and test3 do nothing
 * until test1 has succeeded. SC_RotateCamera.side picks the depth a placed single copy snaps to.
 */
using UnityEngine;



public class ManagerTouchScript : MonoBehaviour
{

    /// <summary>
    /// The copy being dragged, set by test1 and then placed or destroyed by test3.
    /// </summary>
    private GameObject DragNew;
    private Vector3 dist;
    private float posX;
    private float posY;
    private float posXObjet;
    private float posYObjet;

    public GameObject ManagerTouchEng;
    public GameObject CameraMove;
    public GameObject ManagerNbEngrenag;
    private Vector3 RealPos;
    /// <summary>
    /// Prefab to copy; its tag decides which counter must be positive.
    /// </summary>
    public GameObject test;

    private Vector3 _launchPosition;

    /// <summary>
    /// True from a successful test1 until test3 places or discards the copy.
    /// </summary>
    private bool ObjectRecup = false;

    private Transform AppearsFX;


    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {


    }


    public void test1()
    {
        // Since && binds tighter than ||, each tag passes only with its own counter above zero
        // (PetitE with LvlManager1 through DoubleMixG with LvlManager6); an unlisted tag never
        // spawns.
        if (test.gameObject.tag == "PetitE" && ManagerNbEngrenag.GetComponent<ManagerNbEngrenageUi>().LvlManager1 > 0 || test.gameObject.tag == "GrandE" && ManagerNbEngrenag.GetComponent<ManagerNbEngrenageUi>().LvlManager2 > 0 || test.gameObject.tag == "DoublePetitE" && ManagerNbEngrenag.GetComponent<ManagerNbEngrenageUi>().LvlManager3 > 0 || test.gameObject.tag == "DoubleGrandE" && ManagerNbEngrenag.GetComponent<ManagerNbEngrenageUi>().LvlManager4 > 0 || test.gameObject.tag == "DoubleMixP" && ManagerNbEngrenag.GetComponent<ManagerNbEngrenageUi>().LvlManager5 > 0 || test.gameObject.tag == "DoubleMixG" && ManagerNbEngrenag.GetComponent<ManagerNbEngrenageUi>().LvlManager6 > 0)
        {
            if (CameraMove.GetComponent<SC_RotateCamera>().side)
            {
                // The pointer position 2 units in front of the camera, turned into world space, so
                // the copy appears under the pointer.
                _launchPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 2.0f));

                DragNew = Instantiate(test, _launchPosition, test.transform.rotation) as GameObject;
            }
            else if (!CameraMove.GetComponent<SC_RotateCamera>().side)
            {
                _launchPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 2.0f));

                DragNew = Instantiate(test, _launchPosition, test.transform.rotation) as GameObject;
            }


            // Keeps the gap between pointer and copy on screen so test2 holds that gap while
            // dragging; dist.z is the copy's depth from the camera.
            dist = Camera.main.WorldToScreenPoint(DragNew.transform.position);
            posX = Input.mousePosition.x - dist.x;
            posY = Input.mousePosition.y - dist.y;


            ObjectRecup = true;
        }
    }

    public void test2()
    {

        if (ObjectRecup)
        {
            // Saved before this move, so test3 snaps from where the copy was before the latest
            // drag step, not where it ends up.
            posXObjet = DragNew.transform.position.x;

            posYObjet = DragNew.transform.position.y;

            // Depth dist.z + 20 puts the dragged copy 20 units farther from the camera than where
            // it spawned.
            Vector3 curPos = new Vector3(Input.mousePosition.x - posX, Input.mousePosition.y - posY, dist.z + 20);

            Vector3 worldPos = Camera.main.ScreenToWorldPoint(curPos);


            DragNew.transform.position = worldPos;
        }
    }

    public void test3()
    {

        if (ObjectRecup)
        {

            if (CameraMove.GetComponent<SC_RotateCamera>().side)
            {


                if (DragNew.transform.tag == "DoublePetitE" || DragNew.transform.tag == "DoubleGrandE" || DragNew.transform.tag == "DoubleMixG" || DragNew.transform.tag == "DoubleMixP")
                {
                    // Doubles snap to z 0, singles to z 2 on this side; x and y round to whole
                    // units, so (3.4, -1.6) becomes (3, -2).
                    RealPos = new Vector3(Mathf.Round(posXObjet), Mathf.Round(posYObjet), 0);
                }
                else
                {
                    RealPos = new Vector3(Mathf.Round(posXObjet), Mathf.Round(posYObjet), 2);
                }





                // Drops below y -7 or outside x -7 to 7 are refused: the copy is destroyed with a
                // sound and the drag ends.
                if (DragNew.transform.position.y < -7 || DragNew.transform.position.x < -7 || DragNew.transform.position.x > 7)
                {
                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWallSound();
                    Destroy(DragNew.gameObject);
                    ObjectRecup = false;
                }
                else
                {
                    DragNew.transform.position = RealPos;

                    // Strips the copy's own ManagerTouchScript, if it has one, before parenting it
                    // under ManagerTouchEng.
                    Destroy(DragNew.GetComponent<ManagerTouchScript>());

                    DragNew.transform.parent = ManagerTouchEng.transform;
                    SC_GameManager.instance.GetrotateCameraRef().PlayWheelSound();
                    ObjectRecup = false;

                }
            }
            else if (!CameraMove.GetComponent<SC_RotateCamera>().side)
            {


                if (DragNew.transform.tag == "DoublePetitE" || DragNew.transform.tag == "DoubleGrandE" || DragNew.transform.tag == "DoubleMixG" || DragNew.transform.tag == "DoubleMixP")
                {
                    RealPos = new Vector3(Mathf.Round(posXObjet), Mathf.Round(posYObjet), 0);
                }
                else
                {
                    // Singles snap to z -2 on this side, the mirror of z 2 on the other.
                    RealPos = new Vector3(Mathf.Round(posXObjet), Mathf.Round(posYObjet), -2f);
                }



                // Same bounds as the other side; the check uses the current position, while the
                // snap uses the saved one.
                if (DragNew.transform.position.y < -7 || DragNew.transform.position.x < -7 || DragNew.transform.position.x > 7)
                {
                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWallSound();
                    Destroy(DragNew.gameObject);
                    ObjectRecup = false;
                }
                else
                {
                    DragNew.transform.position = RealPos;
                    Destroy(DragNew.GetComponent<ManagerTouchScript>());

                    DragNew.transform.parent = ManagerTouchEng.transform;
                    SC_GameManager.instance.GetrotateCameraRef().PlayWheelSound();
                    ObjectRecup = false;

                }
            }
        }
    }
}
