/*
 * Checks each gear piece that appears as a child of this object against the level's per-type
 * limits and against the positions of earlier pieces, and removes the newest child when it breaks
 * a rule; it also undoes the newest piece on request. Update polls the child count every frame and
 * calls GetList on any change. GetList rebuilds the Engrenage list through ReloadList, tallies
 * pieces by tag, runs the overlap tests between the last child and each earlier one, then flags
 * earlier pieces to rotate. The list, the tag counters and childrenM are shared by all methods,
 * and the code relies on list index matching sibling index, so the newest piece sits at index
 * childrenM - 1. LastEngrenage removes the last piece only while there are more children than at
 * Start, and the M-prefixed getters, EngrenageTotal and NbReturnE expose the counts.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ManagerEngrenage : MonoBehaviour
{
    /// <summary>
    /// Mirror of this object's children, rebuilt by ReloadList in sibling order, so an index here
    /// is also a child index and the newest placed piece sits at childrenM - 1. Every removal pairs
    /// Destroy with Remove, so the list drops the piece in the same frame while the hierarchy still
    /// lists it until Unity carries out the deferred Destroy.
    /// </summary>
    List<GameObject> Engrenage = new List<GameObject>();
    /// <summary>
    /// Reset to true at the start of each GetList and cleared when the newest piece breaks a limit
    /// or overlaps another piece. It decides whether the accept effect plays, and it stops the
    /// overlap loop from touching the newest index again once that piece has left the list.
    /// </summary>
    private bool GetChildEngr = true;
    private bool UndoReady = true;
    /// <summary>
    /// Child count read by Update this frame; GetList compares it with childrenM to tell a
    /// placement from a removal.
    /// </summary>
    private int NbChild;
    /// <summary>
    /// Child count seen at the end of the last GetList or LastEngrenage, and the bound for most
    /// loops over Engrenage. Update reruns GetList whenever the live count differs from it.
    /// </summary>
    private int childrenM;

    private int NbDebut;
    /// <summary>
    /// Must carry a GameManagerLvl component: GetList reads the per-type limits from it and
    /// LastEngrenage calls its ReturnUse.
    /// </summary>
    public GameObject LvlManager;
    /// <summary>
    /// Per-tag tallies rebuilt by GetList: nbpe counts PetitE, nbge GrandE, nbdpe DoublePetitE and
    /// nbdge DoubleGrandE, each compared with the matching limit on GameManagerLvl.
    /// </summary>
    private int nbpe;
    private int nbge;
    private int nbdpe;
    private int nbdge;
    
    /// <summary>
    /// nbdgpe counts pieces tagged DoubleMixP and is checked against NbDoubleGP; nbdpge counts
    /// DoubleMixG and is checked against NbDoublePG.
    /// </summary>
    private int nbdgpe;
    private int nbdpge;
    /// <summary>
    /// Child count right after Start. LastEngrenage removes a piece only while the count is above
    /// it, so undo cannot take the count below this floor.
    /// </summary>
    private int InitializeNbChild;
    /// <summary>
    /// Number of undos LastEngrenage has carried out; NbReturnE returns it.
    /// </summary>
    private int ReturnUsed;
    /// <summary>
    /// While true, LastEngrenage does nothing. Nothing in this class sets it, so it is driven
    /// through the public field.
    /// </summary>
    public bool Findeniveau;
    /// <summary>
    /// Position of the last child, read at the start of GetList before any rejection removes that
    /// child from the list; GoodEngrFx is spawned there.
    /// </summary>
    private Vector3 positionLastEngre;

    /// <summary>
    /// Prefab spawned by GetList when a newly added piece passes every check.
    /// </summary>
    public GameObject GoodEngrFx;
    /// <summary>
    /// Prefab spawned by LastEngrenage at the position of the piece it removes.
    /// </summary>
    public GameObject BadEngrFx;

    private float help;

    /// <summary>
    /// The parameter is ignored, so callers get the current small-gear count no matter what they
    /// pass. The five methods below follow the same pattern for the other types.
    /// </summary>
    public float Mnbpe(float a)
    {
        return nbpe;
    }

    public float Mnbge(float a)
    {
        return nbge;
    }

    public float Mnbdpe(float a)
    {
        return nbdpe;
    }

    public float Mnbdge(float a)
    {
        return nbdge;
    }

    public float Mnbdgpe(float a)
    {
        return nbdgpe;
    }

    public float Mnbdpge( float a)
    {
        return nbdpge;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Builds the list and sets childrenM before the first Update, so Update does not rerun
        // GetList until the child count changes. GetList reads the last child by index, so the
        // object needs at least one child here.
        GetList();
        // Records the starting piece count as the undo floor. Destroy is deferred, so if GetList
        // rejected a starting piece just above, this count still includes it.
        InitializeNbChild = transform.childCount;
    }

    // Update is called once per frame
    void Update()
    {
        // Polling the count lets the class notice a piece being added and one going away,
        // including the frame after a deferred Destroy from GetList or LastEngrenage takes effect.
        NbChild = transform.childCount;
        if (NbChild != childrenM)
        {
            GetList();
        }
    }

    public void GetList()
    {
        // Tallies are rebuilt from scratch on every pass, so they reflect only the current
        // children.
        nbpe = 0;
        nbge = 0;
        nbdpe = 0;
        nbdge = 0;
        nbdgpe = 0;
        nbdpge = 0;
        GetChildEngr = true;
        // NbChild is the count Update just read and childrenM the one of the last pass, so a
        // higher count means a piece was just placed. At Start NbChild is still 0.
        bool NouvellePiece = NbChild > childrenM;
        // Rebuilds the list and sets childrenM to the current child count, which every loop below
        // uses as its bound.
        ReloadList();

        // Requires at least one child, since it reads index childCount - 1.
        positionLastEngre = Engrenage[transform.childCount - 1].transform.position;

        // Counts every child by tag; Block and any other tag add to no counter. The limit test
        // sits inside the loop, so it runs after each child is counted.
        for (int i = 0; i < childrenM; i++)
        {

            if (Engrenage[i].gameObject.tag == "PetitE")
            {

                nbpe += 1;
            }
            if (Engrenage[i].gameObject.tag == "GrandE")
            {

                nbge += 1;
            }
            if (Engrenage[i].gameObject.tag == "DoublePetitE")
            {

                nbdpe += 1;
            }
            if (Engrenage[i].gameObject.tag == "DoubleGrandE")
            {

                nbdge += 1;
            }
            if (Engrenage[i].gameObject.tag == "DoubleMixP")
            {

                nbdgpe += 1;
            }
            if (Engrenage[i].gameObject.tag == "DoubleMixG")
            {

                nbdpge += 1;
            }
            // A limit is broken as soon as any tally goes one above the level's allowance.
            // Example: with NbGrandE set to 1 and two GrandE children, nbge reaches 2 and the last
            // child is rejected, whatever its own tag. This rejection plays no sound, unlike the
            // overlap rejections below.
            if (nbpe > LvlManager.GetComponent<GameManagerLvl>().NbPetitE || nbge > LvlManager.GetComponent<GameManagerLvl>().NbGrandE || nbdpe > LvlManager.GetComponent<GameManagerLvl>().NbDoublePetitE || nbdge > LvlManager.GetComponent<GameManagerLvl>().NbDoubleGrandE || nbdgpe > LvlManager.GetComponent<GameManagerLvl>().NbDoubleGP || nbdpge > LvlManager.GetComponent<GameManagerLvl>().NbDoublePG)
            {
                // Destroy takes effect at the end of the frame, so the piece still counts as a
                // child until then. Remove drops it from the list now, and clearing GetChildEngr
                // skips the overlap tests and the accept effect.
                Destroy(Engrenage[childrenM - 1].gameObject);
                Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                GetChildEngr = false;

            }
        }
        // Overlap tests need the newest piece and at least one earlier one.
        if (childrenM >= 2)
        {

            // Compares the newest piece, at index childrenM - 1, with each earlier piece in
            // sibling order; in effect the comparisons stop at the first clash.
            for (int i = 0; i < childrenM - 1; i++)
            {
                // Once a test rejects the newest piece it is no longer in the list, so this guard
                // keeps the remaining iterations from reading or removing index childrenM - 1
                // again.
                if (GetChildEngr == true)
                {
                    // Newest piece tagged PetitE. In this branch and the others, Block pieces are
                    // tested exactly like PetitE pieces.
                    if (Engrenage[childrenM - 1].gameObject.tag == "PetitE") {

                        if (Engrenage[i].gameObject.tag == "PetitE" || Engrenage[i].gameObject.tag == "Block")
                        {
                            // Exact float equality on all three axes, so the new piece clashes
                            // only when it lands on precisely the same point; one unit apart on
                            // any axis is accepted.
                            if ((Engrenage[i].gameObject.transform.position.x == Engrenage[childrenM - 1].gameObject.transform.position.x))
                            {
                                if ((Engrenage[i].gameObject.transform.position.y == Engrenage[childrenM - 1].gameObject.transform.position.y))
                                {
                                    if ((Engrenage[i].gameObject.transform.position.z == Engrenage[childrenM - 1].gameObject.transform.position.z))
                                    {
                                            // Rejection: destroy the newest piece, remove it from
                                            // the list by its child reference and mark the pass as
                                            // failed. The same three steps repeat in every overlap
                                            // branch below.
                                            Destroy(Engrenage[childrenM - 1].gameObject);
                                            Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                            GetChildEngr = false;
                                        // Every overlap rejection plays this sound through the
                                        // camera reference on the shared SC_GameManager instance.
                                        SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                        
                                    }
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "GrandE")
                        {
                            // Each axis must differ by less than 2 for a clash. Example: PetitE at
                            // (1,0,0) against GrandE at (0,0,0) gives gaps 1, 0 and 0, all below
                            // 2, so the new piece is rejected; at (2,0,0) the x gap of 2 is not
                            // below 2 and it stays.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f )
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) < 2f)
                                    {
                                            Destroy(Engrenage[childrenM - 1].gameObject);
                                            Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                            GetChildEngr = false;
                                        SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                        
                                    }
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoublePetitE")
                        {

                            // Only x and y are compared against DoublePetitE, so any z difference
                            // still counts as a clash when x and y match exactly.
                            if (Engrenage[i].gameObject.transform.position.x == Engrenage[childrenM - 1].gameObject.transform.position.x)
                            {
                                if (Engrenage[i].gameObject.transform.position.y == Engrenage[childrenM - 1].gameObject.transform.position.y)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                    
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleGrandE")
                        {

                            // DoubleGrandE uses the below-2 test, again on x and y only.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                    
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixG")
                        {
                            // Against DoubleMixG the test depends on the new piece's z: at exactly
                            // 2 it is matched to the mix piece's child 0, at exactly -2 to its
                            // child 1, and at any other z no test runs.
                            if (Engrenage[childrenM - 1].gameObject.transform.position.z == 2)
                            {
                                // Child 0 is compared by exact equality, the same test used
                                // between two PetitE pieces.
                                if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.position.x)
                                {
                                    if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.position.y)
                                    {
                                        if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.z == Engrenage[childrenM - 1].gameObject.transform.position.z)
                                        {
                                                Destroy(Engrenage[childrenM - 1].gameObject);
                                                Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                                GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                            
                                        }
                                    }
                                }
                            }
                            else if (Engrenage[childrenM - 1].gameObject.transform.position.z == -2)
                            {
                                // Child 1 is compared with the below-2 test used against GrandE.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                    {
                                        if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) < 2f)
                                        {
                                                Destroy(Engrenage[childrenM - 1].gameObject);
                                                Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                                GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                            
                                        }

                                    }
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixP")
                        {

                            // DoubleMixP mirrors DoubleMixG with the z sides swapped: z of -2
                            // checks child 0 exactly, z of 2 checks child 1 within 2.
                            if (Engrenage[childrenM - 1].gameObject.transform.position.z == -2)
                            {
                                if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.position.x)
                                {
                                    if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.position.y)
                                    {
                                        if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.z == Engrenage[childrenM - 1].gameObject.transform.position.z)
                                        {
                                            Destroy(Engrenage[childrenM - 1].gameObject);
                                            Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                            GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                        }
                                    }
                                }
                            }
                            else if (Engrenage[childrenM - 1].gameObject.transform.position.z == 2)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                    {
                                        if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) < 2f)
                                        {
                                            Destroy(Engrenage[childrenM - 1].gameObject);
                                            Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                            GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();

                                        }

                                    }
                                }
                            }
                        }
                    }
                    else if (Engrenage[childrenM - 1].gameObject.tag == "GrandE")
                    {

                        // Newest piece tagged GrandE. Against PetitE or Block every axis must
                        // differ by less than 2 for a clash.
                        if (Engrenage[i].gameObject.tag == "PetitE" || Engrenage[i].gameObject.tag == "Block")
                        {
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x- Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) < 2f)
                                    {
                                            Destroy(Engrenage[childrenM - 1].gameObject);
                                            Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                            GetChildEngr = false;
                                        SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                        
                                    }
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "GrandE")
                        {

                            // Two GrandE pieces need a gap of at least 3 on some axis. Example:
                            // (0,0,0) and (2,0,0) give 2 on x, below 3, so the new one is
                            // rejected; at (3,0,0) it stays.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 3f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 3f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) < 3f)
                                    {
                                            Destroy(Engrenage[childrenM - 1].gameObject);
                                            Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                            GetChildEngr = false;
                                        SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                        
                                    }
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoublePetitE")
                        {

                            // DoublePetitE: x and y each within 2, z ignored.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                    
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleGrandE")
                        {

                            // DoubleGrandE: x and y each within 3, z ignored.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 3f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 3f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                    
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixG")
                        {
                            // As in the PetitE branch, z of exactly 2 selects child 0 of
                            // DoubleMixG and z of exactly -2 selects child 1; here child 0 uses
                            // the below-2 test on every axis.
                            if (Engrenage[childrenM - 1].gameObject.transform.position.z == 2)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                    {
                                        if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) < 2f)
                                        {
                                                Destroy(Engrenage[childrenM - 1].gameObject);
                                                Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                                GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                            
                                        }
                                    }
                                }
                            }
                            else if (Engrenage[childrenM - 1].gameObject.transform.position.z == -2)
                            {
                                // Child 1 uses the below-3 test on x and y.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 3f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 3f)
                                    {
                                        // The z gap must be exactly zero, not merely below 3, so
                                        // the two must share the same z plane.
                                        if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) == 0)
                                        {
                                                Destroy(Engrenage[childrenM - 1].gameObject);
                                                Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                                GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                            
                                        }

                                    }
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixP")
                        {

                            // DoubleMixP swaps the z sides: -2 checks child 0 within 2 on every
                            // axis, 2 checks child 1.
                            if (Engrenage[childrenM - 1].gameObject.transform.position.z == -2)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                    {
                                        if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) < 2f)
                                        {
                                            Destroy(Engrenage[childrenM - 1].gameObject);
                                            Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                            GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                            
                                        }
                                    }
                                }
                            }
                            else if (Engrenage[childrenM - 1].gameObject.transform.position.z == 2)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 3f)
                                {
                                    if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 3f)
                                    {
                                        // As with DoubleMixG, child 1 must share z exactly while x
                                        // and y are tested below 3.
                                        if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.position.z) == 0)
                                        {
                                                Destroy(Engrenage[childrenM - 1].gameObject);
                                                Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                                GetChildEngr = false;
                                            SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                            
                                        }

                                    }
                                }
                            }
                        }
                    }
                    else if (Engrenage[childrenM - 1].gameObject.tag == "DoublePetitE")
                    {

                        // Newest piece tagged DoublePetitE. Tests against single and double pieces
                        // compare only x and y, with an exact match against PetitE or Block.
                        if (Engrenage[i].gameObject.tag == "PetitE" || Engrenage[i].gameObject.tag == "Block")
                        {
                            if (Engrenage[i].gameObject.transform.position.x == Engrenage[childrenM - 1].gameObject.transform.position.x)
                            {
                                if (Engrenage[i].gameObject.transform.position.y == Engrenage[childrenM - 1].gameObject.transform.position.y)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }

                        }
                        else if (Engrenage[i].gameObject.tag == "GrandE")
                        {
                            // GrandE: x and y each within 2.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }

                        }
                        else if (Engrenage[i].gameObject.tag == "DoublePetitE")
                        {
                            // Another DoublePetitE clashes only on an exact x and y match.
                            if (Engrenage[i].gameObject.transform.position.x == Engrenage[childrenM - 1].gameObject.transform.position.x)
                            {
                                if (Engrenage[i].gameObject.transform.position.y == Engrenage[childrenM - 1].gameObject.transform.position.y)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }

                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleGrandE")
                        {
                            // DoubleGrandE: x and y each within 2.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }

                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixG")
                        {

                            // && binds tighter than ||, so this is two alternatives: child 0 of
                            // both pieces at the same point, or child 1 of both within 2 on x and
                            // y and equal on z. From here on the newest piece's own children are
                            // read, so it must have at least two children.
                            if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y && Engrenage[i].gameObject.transform.GetChild(0).transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z) == 0)
                            {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixP")
                        {

                            // Against DoubleMixP z is ignored: child 0 pair equal on x and y, or
                            // child 1 pair within 2 on x and y.
                            if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 2f)
                            {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                            }
                        }
                    }
                    else if (Engrenage[childrenM - 1].gameObject.tag == "DoubleGrandE")
                    {
                        // Newest piece tagged DoubleGrandE. All tests against single and double
                        // pieces compare x and y only.
                        if (Engrenage[i].gameObject.tag == "PetitE" || Engrenage[i].gameObject.tag == "Block")
                        {
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "GrandE")
                        {
                            // GrandE and DoubleGrandE neighbours need a gap of at least 3 on x or
                            // y, while PetitE, Block and DoublePetitE neighbours need at least 2.
                            if(Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 3f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 3f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoublePetitE")
                        {
                            // DoublePetitE: below 2 on both x and y is a clash.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 2f)
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 2f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleGrandE")
                        {
                            // Another DoubleGrandE: below 3 on both x and y is a clash.
                            if(Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.position.x) < 3f )
                            {
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.position.y) < 3f)
                                {
                                        Destroy(Engrenage[childrenM - 1].gameObject);
                                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                        GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixG")
                        {

                            // Two alternatives: the child 0 pair within 3 on x and y in the same z
                            // plane, or the child 1 pair tested the same way.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z) == 0|| Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z) == 0)
                            {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                            }
                        }
                        else if (Engrenage[i].gameObject.tag == "DoubleMixP")
                        {

                            // Child 0 pair within 2 on x and y, or child 1 pair within 3; z is not
                            // compared.
                            if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f )
                            {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                            }
                        }
                    }
                    else if (Engrenage[childrenM - 1].gameObject.tag == "DoubleMixG")
                    {
                        // Unity objects convert to bool, true when not null or destroyed. The
                        // tests below read children 0 and 1 of the new piece.
                        if (Engrenage[childrenM - 1].gameObject.transform.GetChild(0))
                        {
                            if (Engrenage[i].gameObject.tag == "PetitE" || Engrenage[i].gameObject.tag == "Block")
                            {
                                // A single piece clashes if it sits exactly on the new piece's
                                // child 0, or lies within 2 of child 1 on x and y in the same z
                                // plane. Example: child 1 at (4,1,-2) and a PetitE at (5,1,-2)
                                // give gaps 1 and 0 with equal z, so the new piece is rejected.
                                if (Engrenage[i].gameObject.transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y && Engrenage[i].gameObject.transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z || Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 2f && Engrenage[i].gameObject.transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "GrandE")
                            {
                                // GrandE: within 2 of child 0 on every axis, or within 3 of child
                                // 1 on x and y with equal z.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.position.z - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z) < 2f || Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f && Engrenage[i].gameObject.transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }

                            }
                            else if (Engrenage[i].gameObject.tag == "DoublePetitE")
                            {
                                // Both alternatives read child 0 of each piece and the exact match
                                // falls inside the second, so in effect child 0s closer than 2 on
                                // every axis clash and child 1 is never read.
                                if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y && Engrenage[i].gameObject.transform.GetChild(0).transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z) < 2f)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "DoubleGrandE")
                            {
                                // DoubleGrandE: child 0 pair within 2 on x and y, or child 1 pair
                                // within 3, each also requiring equal z.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f && Engrenage[i].gameObject.transform.GetChild(0).transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f && Engrenage[i].gameObject.transform.GetChild(1).transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "DoubleMixG")
                            {
                                // Two DoubleMixG pieces: child 0 pair at the same point, or child
                                // 1 pair within 3 on x and y with a zero z gap.
                                if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y && Engrenage[i].gameObject.transform.GetChild(0).transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.z - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z) == 0)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "DoubleMixP")
                            {
                                // DoubleMixP: child 0 pair or child 1 pair within 2 on x and y, z
                                // not compared.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 2f)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                        }
                    }
                    else if (Engrenage[childrenM - 1].gameObject.tag == "DoubleMixP")
                    {
                        // Newest piece tagged DoubleMixP. Against single pieces it uses the same
                        // tests as a new DoubleMixG, with the newest piece's child 0 matched
                        // exactly and child 1 within a tolerance.
                        if (Engrenage[childrenM - 1].gameObject.transform.GetChild(0))
                        {
                            if (Engrenage[i].gameObject.tag == "PetitE" || Engrenage[i].gameObject.tag == "Block")
                            {
                                // Exact hit on child 0, or within 2 of child 1 on x and y with
                                // equal z.
                                if (Engrenage[i].gameObject.transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y && Engrenage[i].gameObject.transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z || Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 2f && Engrenage[i].gameObject.transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "GrandE")
                            {
                                // GrandE: within 2 of child 0 on all axes, or within 3 of child 1
                                // on x and y with equal z.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.position.z - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.z) < 2f || Mathf.Abs(Engrenage[i].gameObject.transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f && Engrenage[i].gameObject.transform.position.z == Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.z)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }

                            }
                            else if (Engrenage[i].gameObject.tag == "DoublePetitE")
                            {
                                // As in the DoubleMixG branch, both alternatives read child 0 and
                                // the second covers the first, giving a clash when the child 0s
                                // are within 2 on x and y; z is not compared here.
                                if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "DoubleGrandE")
                            {
                                // DoubleGrandE: child 0 pair within 2 or child 1 pair within 3, on
                                // x and y only.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "DoubleMixG")
                            {
                                // DoubleMixG: child 0 or child 1 pair within 2 on x and y.
                                if (Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(0).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y) < 2f || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 2f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 2f)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                            else if (Engrenage[i].gameObject.tag == "DoubleMixP")
                            {
                                // Two DoubleMixP pieces: child 0 pair on the same x and y, or
                                // child 1 pair within 3 on x and y.
                                if (Engrenage[i].gameObject.transform.GetChild(0).transform.position.x == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.x && Engrenage[i].gameObject.transform.GetChild(0).transform.position.y == Engrenage[childrenM - 1].gameObject.transform.GetChild(0).transform.position.y || Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.x - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.x) < 3f && Mathf.Abs(Engrenage[i].gameObject.transform.GetChild(1).transform.position.y - Engrenage[childrenM - 1].gameObject.transform.GetChild(1).transform.position.y) < 3f)
                                {
                                    Destroy(Engrenage[childrenM - 1].gameObject);
                                    Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                                    GetChildEngr = false;
                                    SC_GameManager.instance.GetrotateCameraRef().PlayImpossibleWheelSound();
                                }
                            }
                        }
                    }

                }

            }
        }
        // The accepted piece gets its effect at its own position.
        if (NouvellePiece && GetChildEngr)
        {
            // Plays only on a pass triggered by a rising count with the piece accepted, so Start
            // and the pass that follows a removal show nothing.
            Instantiate(GoodEngrFx, positionLastEngre, GoodEngrFx.transform.rotation);
        }
        // Destroy is deferred, so after a rejection this count still includes the rejected piece.
        // Example: 5 children and an overlapping sixth; childrenM becomes 6, next frame Update
        // sees 5 and GetList runs again with NouvellePiece false, recounting without the rejected
        // piece.
        childrenM = transform.childCount;
        // Sets ActiveBoolRotate on every non-Block child except the one at the last index; each
        // such child must have a RotateEngrenage component.
        for (int i = 0; i < childrenM - 1; i++)
        {
            
            if (Engrenage[i].gameObject.tag != "Block")
            {
                Engrenage[i].GetComponent<RotateEngrenage>().ActiveBoolRotate = true;
            }
        }
        childrenM = transform.childCount;
    }

    /// <summary>
    /// Undoes the most recent piece: spawns BadEngrFx at it, destroys it, reports the use to
    /// GameManagerLvl, counts it in ReturnUsed, then resets rotation on the remaining pieces.
    /// Nothing happens once Findeniveau is set or when the count is at or below the Start count. A
    /// Block at the last index is left in place, though the rotation reset still runs.
    /// </summary>
    public void LastEngrenage()
    {
        if (Findeniveau == false)
        {
            // Refreshed here so that, after the deferred Destroy, the next Update sees a count one
            // lower and reruns GetList, which rebuilds the tallies.
            childrenM = transform.childCount;
            // Example: with 3 children at Start and 5 now, the child at index 4 is removed; with 3
            // now, nothing is removed.
            if (InitializeNbChild < childrenM)
            {
                // UndoReady blocks re-entry while an undo is in progress. It is reset to true
                // at the end of every call, so it does not limit undos across calls.
                if (UndoReady == true)
                {
                    UndoReady = false;
                    if (Engrenage[childrenM - 1].tag != "Block") {
                        Instantiate(BadEngrFx, Engrenage[childrenM - 1].gameObject.transform.position, BadEngrFx.transform.rotation);
                        Destroy(Engrenage[childrenM - 1].gameObject);
                        Engrenage.Remove(transform.GetChild(childrenM - 1).gameObject);
                        // Reports each undo to the level manager, in step with ReturnUsed below.
                        LvlManager.GetComponent<GameManagerLvl>().ReturnUse();
                        ReturnUsed += 1;
                    }
                    // Turns RotateEngrenage off and sets ActiveBoolRotate for every non-Block
                    // piece before the last index; the line after the loop turns the component
                    // back on only for the first child.
                    for (int i = 0; i < childrenM - 1; i++)
                    {
                        if (Engrenage[i].gameObject.tag != "Block")
                        {
                            Engrenage[i].GetComponent<RotateEngrenage>().enabled = false;
                            Engrenage[i].GetComponent<RotateEngrenage>().ActiveBoolRotate = true;
                        }

                    }
                    // Only the first child's component is re-enabled, so that child must carry a
                    // RotateEngrenage.
                    Engrenage[0].GetComponent<RotateEngrenage>().enabled = true;
                }
                
            }
            UndoReady = true;
           
        }
    }

    /// <summary>
    /// Makes the list hold each current child once, in sibling order; removing before adding keeps
    /// a child already in the list from appearing twice. Example: list [A, B] with children A, B, C
    /// gives [A, B, C]. It also sets childrenM, which GetList relies on.
    /// </summary>
    public void ReloadList()
    {
        childrenM = transform.childCount;
        for (int i = 0; i < childrenM; i++)
        {
            // Remove drops the first match and does nothing for a child not yet in the list, such
            // as a newly placed piece.
            Engrenage.Remove(transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < childrenM; i++)
        {
            Engrenage.Add(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Adds to NbE one for each non-Block piece among the first childrenM list entries and returns
    /// the sum. Example: NbE 0 with pieces Block, PetitE and GrandE returns 2. childrenM comes from
    /// the last GetList or LastEngrenage, not from a fresh count.
    /// </summary>
    public float EngrenageTotal(float NbE)
    {
          for (int i = 0; i < childrenM; i++)
              
          {
              if (Engrenage[i].gameObject.tag != "Block")
              {
                  NbE += 1;
              }
          }

        
        return NbE;
    }

    /// <summary>
    /// Returns the undo count held in ReturnUsed; the argument is ignored.
    /// </summary>
    public float NbReturnE( float NbE)
    {
        return ReturnUsed;
    }
}
