/*
 * Spins pieces about their local z axis from a shared clock, and passes motion on to touching
 * pieces that are still idle. In Start, a piece's tag sets its speed, with small ones three times
 * faster. It also marks the piece as a single, a double whose two children share one speed, or a
 * mixed double with one fast and one slow child. An enabled piece probes its neighbours with
 * overlap spheres on its first Update. Each disabled RotateEngrenage found there is enabled with
 * the opposite direction, so motion spreads from piece to piece one frame at a time.
 */
using UnityEngine;

public class RotateEngrenage : MonoBehaviour
{

    /// <summary>
    /// 20 degrees per second for large pieces, which makes LittleSpeed 60.
    /// </summary>
    private static float BigSpeed = 20f;
    private static float LittleSpeed = 3 * BigSpeed;


    /// <summary>
    /// 1 turns one way, 2 the other; any other value leaves rotation untouched, and
    /// StartTouchingGears then passes nothing on.
    /// </summary>
    public int MovementRotate;


    public bool ActiveBoolRotate = true;
    private bool SingleDouble = true;

    private bool BigOrSmall;
    private bool Mix;

    private float speed;

    /// <summary>
    /// Static, so every piece uses the start time taken by the first Start; angles come from
    /// Time.time - StartTime, not from when each piece was enabled.
    /// </summary>
    public static float StartTime = 0.0f;
    public static bool Init = false;

    // Use this for initialization
    void Start()
    {
        if (!Init)
        {
            StartTime = Time.time;
            Init = true;
        }





        if (transform.tag == "PetitE" || transform.tag == "DoublePetitE" || transform.tag == "DoubleMixP")
        {
            BigOrSmall = true;
            speed = LittleSpeed;
        }
        else
        {
            BigOrSmall = false;
            speed = BigSpeed;
        }


        // Any Double tag marks a piece whose two parts are read through GetChild(0) and
        // GetChild(1).
        if (transform.tag == "DoublePetitE" || transform.tag == "DoubleGrandE" || transform.tag == "DoubleMixP" || transform.tag == "DoubleMixG")
        {
            SingleDouble = false;
        }


        if (transform.tag == "DoubleMixP" || transform.tag == "DoubleMixG")
        {
            Mix = true;
        }





    }

    // Update is called once per frame
    void Update()
    {




        if (Mix)
        {
            if (MovementRotate == 1)
            {
                // Direction 1 adds half a second of phase: 2 s after start the fast child is at
                // 2.5 × 60 = 150 degrees and the slow one at 50.
                transform.GetChild(0).localRotation = Quaternion.AngleAxis((Time.time - StartTime + 0.5f) * LittleSpeed, Vector3.forward);
                transform.GetChild(1).localRotation = Quaternion.AngleAxis((Time.time - StartTime + 0.5f) * BigSpeed, Vector3.forward);
            }
            else if (MovementRotate == 2)
            {
                // Direction 2 has no offset and runs backwards: at 2 s, -120 and -40 degrees.
                transform.GetChild(0).localRotation = Quaternion.AngleAxis(-(Time.time - StartTime) * LittleSpeed, Vector3.forward);
                transform.GetChild(1).localRotation = Quaternion.AngleAxis(-(Time.time - StartTime) * BigSpeed, Vector3.forward);
            }
        }
        else
        {
            if (MovementRotate == 1)
            {
                transform.localRotation = Quaternion.AngleAxis((Time.time - StartTime + 0.5f) * speed, Vector3.forward);
            }
            else if (MovementRotate == 2)
            {
                transform.localRotation = Quaternion.AngleAxis(-(Time.time - StartTime) * speed, Vector3.forward);
            }
        }




        // Spreads motion only once, because StartTouchingGears clears this flag. Both children of
        // a double are still checked, since the flag is read before either call.
        if (ActiveBoolRotate)
        {

            if (BigOrSmall)
            {


                if (SingleDouble)
                {
                    // Contact radius is 0.5 for small pieces and 1.5 for large; a mixed double
                    // always probes 0.5 around child 0, its fast child, and 1.5 around child 1.
                    StartTouchingGears(gameObject.transform.position, 0.5f);
                }
                else if (Mix)
                {
                    StartTouchingGears(gameObject.transform.GetChild(0).position, 0.5f);
                    StartTouchingGears(gameObject.transform.GetChild(1).position, 1.5f);
                }
                else
                {
                    StartTouchingGears(gameObject.transform.GetChild(0).position, 0.5f);
                    StartTouchingGears(gameObject.transform.GetChild(1).position, 0.5f);
                }


            }
            else
            {
                if (SingleDouble)
                {
                    StartTouchingGears(gameObject.transform.position, 1.5f);
                }
                else if (Mix)
                {
                    StartTouchingGears(gameObject.transform.GetChild(0).position, 0.5f);
                    StartTouchingGears(gameObject.transform.GetChild(1).position, 1.5f);
                }
                else
                {
                    StartTouchingGears(gameObject.transform.GetChild(0).position, 1.5f);
                    StartTouchingGears(gameObject.transform.GetChild(1).position, 1.5f);
                }

            }




        }

    }




    void StartTouchingGears(Vector3 center, float radius)
    {


        // Collects every collider whose bounds reach within radius of center.
        Collider[] hitColliders = Physics.OverlapSphere(center, radius);
        for (int i = 0; i < hitColliders.Length; i++)
        {


            // Only idle pieces are taken. Objects tagged Block or lacking RotateEngrenage are
            // ignored, and already enabled ones, this piece included, are left alone.
            if (hitColliders[i].gameObject.tag != "Block" && hitColliders[i].transform.GetComponent<RotateEngrenage>() != null && !hitColliders[i].transform.GetComponent<RotateEngrenage>().enabled)
            {
                if (MovementRotate == 1)
                {
                    // The neighbour gets the opposite direction, 1 to 2 and 2 to 1, and enabling
                    // it lets it spin and probe on its next Update.
                    hitColliders[i].transform.GetComponent<RotateEngrenage>().MovementRotate = 2;
                    hitColliders[i].transform.GetComponent<RotateEngrenage>().enabled = true;
                }
                else if (MovementRotate == 2)
                {
                    hitColliders[i].transform.GetComponent<RotateEngrenage>().MovementRotate = 1;
                    hitColliders[i].transform.GetComponent<RotateEngrenage>().enabled = true;
                }



            }

        }
        // Cleared even when nothing was found, so pieces that arrive near this one later are not
        // picked up from it.
        ActiveBoolRotate = false;
    }





}
