/*
 * Drives the player's aiming and shooting from mouse input, and turns the player into loose
 * physics pieces on death. Start registers the static instance, detaches PointCheck, moves to
 * Uimanager's player position and fills the pool in SetArChed. While Uimanager.instance.isPlay and
 * delayShot are both true, Update puts PointCheck at the mouse's world position. A press records
 * the start point, dragging left rotates parent and pulls ob back, and release turns the drag
 * length into speed and calls Shot. Shot launches the current arrchy, clears delayShot and
 * schedules GetNewArrchy to mount a replacement 0.1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Controil : MonoBehaviour
{
    enum Styletouch { down, up, isnull };
    /// <summary>
    /// Assigned in Start, not Awake, so other scripts can only read it after this object's Start
    /// has run.
    /// </summary>
    public static Controil instance;
    public Transform taget;
    public Transform parent;
    public Transform parenachy;
    public GameObject arrchy;
    public GameObject arrchypreabfab;
    public float speed;
    public Transform tagetPosition;
    public GameObject armor;
    /// <summary>
    /// Update reads no mouse input while this is false; Awake sets it and Shot clears it.
    /// </summary>
    public bool delayShot;
    Vector3 rotation;
    Vector3 position;
    public GameObject cung;
    public bool isdie;

    //thuat toan
    Vector2 pointst;//diem tam bam
    Vector2 pointcheck;//diem xac dinh nhay giua
    Vector2 pointen;//diem tha ra
    bool getdown;
    /// <summary>
    /// Pull-back of ob: drag length divided by 30, capped at 0.4.
    /// </summary>
    float drawDepth;
    public Transform PointCheck;
    Vector3 pos;
    public Transform ob;

    /// <summary>
    /// SetArChed fills this with the starting arrchy plus 20 inactive instances, 21 entries in all.
    /// </summary>
    public List<GameObject> Listarrchy = new List<GameObject>();
    int index = 1;
    public List<GameObject> AllBody = new List<GameObject>();
    /// <summary>
    /// Bounds for the random pushes in OnDie: each force component lies within ±force, and the
    /// application point within ±forcePosition of the world origin.
    /// </summary>
    float force = 50;
    float forcePosition = 1;
    public int checkDie = 100;
    Styletouch gettouch = Styletouch.isnull;
    void Awake()
    {
        delayShot = true;
    }

    private void Start()
    {
        instance = this;
        // Unparented so that it no longer moves with this object when Update places it at the
        // mouse.
        PointCheck.transform.SetParent(null);
        transform.position = Uimanager.instance.positionplayer.position;
        SetArChed();
    }
    public void OnDie()
    {
        if (!isdie)
        {
          

            // Only parts with a HingeJoint2D get the joint enabled, gravity set to 1 and a solid
            // collider. Any part with a Rigidbody2D becomes dynamic, and every part is unparented
            // so it falls on its own.
            for (int i = 0; i < AllBody.Count; i++)
            {
                if (AllBody[i].GetComponent<HingeJoint2D>())
                {
                    AllBody[i].GetComponent<HingeJoint2D>().enabled = true;
                    AllBody[i].GetComponent<Rigidbody2D>().gravityScale = 1;
                    if (AllBody[i].GetComponent<Collider2D>())
                    {
                        AllBody[i].GetComponent<Collider2D>().isTrigger = false;

                    }
                }

                if (AllBody[i].GetComponent<Rigidbody2D>())
                {
                    AllBody[i].GetComponent<Rigidbody2D>().isKinematic = false;
                }


                AllBody[i].transform.SetParent(null);

            }
          
            arrchy.transform.SetParent(null);
            // The Rigidbody2D is added without a check; the isdie guard keeps this block from
            // running a second time.
            cung.AddComponent<Rigidbody2D>();
            cung.GetComponent<EdgeCollider2D>().enabled = true;
            cung.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(Random.Range(-force, force), Random.Range(-force, force)),
new Vector2(Random.Range(-forcePosition, forcePosition), Random.Range(-forcePosition, forcePosition)));
            if (!arrchy.GetComponent<Rigidbody2D>())
            {
                arrchy.AddComponent<Rigidbody2D>();
            }
            arrchy.GetComponent<Rigidbody2D>().gravityScale = 1;
            arrchy.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(Random.Range(-force, force), Random.Range(-force, force)),
new Vector2(Random.Range(-forcePosition, forcePosition), Random.Range(-forcePosition, forcePosition)));

            // Set only after the pieces are released, then Uimanager is told the round is lost.
            isdie = true;
            Uimanager.instance.OnLost();
        }


    }

    /// <summary>
    /// Every pool entry after index 0 is deactivated. The starting arrchy's local pose is recorded
    /// so GetNewArrchy can mount each replacement in the same pose.
    /// </summary>
    void SetArChed()
    {
        Listarrchy.Add(arrchy);
        for (int i = 0; i < 20; i++)
        {
            Listarrchy.Add(Instantiate(arrchypreabfab));

        }

        for (int i = 1; i < Listarrchy.Count; i++)
        {
            Listarrchy[i].SetActive(false);
        }
        rotation = arrchy.transform.localEulerAngles;
        position = arrchy.transform.localPosition;
    }

    void GetNewArrchy()
    {
        // Creates a new instance instead of taking one from Listarrchy. It is parented under
        // parenachy at the recorded pose with z fixed at 0.385 and marked as not in flight.
        arrchy = Instantiate(arrchypreabfab);
        arrchy.transform.SetParent(parenachy);
        arrchy.transform.localPosition = new Vector3(position.x, position.y, 0.385f);
        arrchy.transform.localEulerAngles = rotation;
        arrchy.SetActive(true);
        arrchy.GetComponent<Arrow>().inshot = false;
    }
    public void Shot()
    {
        Uimanager.instance.StartCoroutine(Uimanager.instance.DelayShot());
        delayShot = false;

        // Velocity is this direction times speed, so it also grows with the taget–parent distance:
        // at 1 unit apart and speed 11, the launch is 11 units/s.
        Vector2 direction = taget.position - parent.position;
        SoundManager.Instance.GetSoundArchiShoot();
        arrchy.SetActive(true);
        if (!arrchy.GetComponent<Rigidbody2D>())
        {
            arrchy.AddComponent<Rigidbody2D>();
        }

        arrchy.GetComponent<Rigidbody2D>().gravityScale = 1;
        arrchy.GetComponent<Rigidbody2D>().velocity = direction * speed;
        // Unparented after the velocity is set, so the arrchy in flight no longer follows
        // parenachy.
        arrchy.transform.SetParent(null);
        arrchy.GetComponent<Arrow>().inshot = true;


        StartCoroutine(DelayForcheck(arrchy));
        // Until GetNewArrchy runs, arrchy still refers to the launched object.
        Invoke("GetNewArrchy", .1f);
    }
    IEnumerator DelayForcheck(GameObject archyoff)
    {
        yield return new WaitForSeconds(3);
    }
    void Update()
    {
        if (Uimanager.instance.isPlay)
        {
            if (delayShot)
            {
                pos = Input.mousePosition;
                pos.z = 0.0f;
                pos = Camera.main.ScreenToWorldPoint(pos);
                PointCheck.position = pos;
                if (!isdie)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        pointst = PointCheck.position;
                        getdown = true;
                        // A press resets the aim: the vector to (x-1, y) is (-1,0). Its angle is
                        // 180, minus 180 gives 0.
                        parent.transform.localEulerAngles = new Vector3(0, 0, AngleBetweenVector2(pointst, new Vector2(pointst.x - 1, pointst.y)) - 180);

                    }
                    if (Input.GetMouseButtonUp(0) && getdown)
                    {
                        getdown = false;
                        pointen = PointCheck.position;
                        // Drag length times 4, clamped to 1..11. A 2-unit drag gives 8, a 5-unit
                        // drag gives 20 and is capped at 11, and 0.1 gives 0.4 and is raised to 1.
                        speed = Vector2.Distance(pointst, PointCheck.position);
                        speed = speed * 4;
                        if (speed > 11)
                        {
                            speed = 11;
                        }
                        if (speed < 1)
                        {
                            speed = 1;
                        }
                        Shot();
                        // Returns ob to its rest position after the shot.
                        ob.transform.localPosition = new Vector3(0, 0, 0);


                    }


                    if (getdown)
                    {
                        // Aim and pull-back update only while the mouse is left of the press
                        // point. Dragging right keeps the last values.
                        if (PointCheck.position.x < pointst.x)
                        {

                            // A 6-unit drag gives 0.2; a drag of 12 units or more gives the 0.4
                            // cap.
                            drawDepth = Vector2.Distance(pointst, PointCheck.position);
                            drawDepth = drawDepth / 30;
                            if (drawDepth >= 0.4f)
                            {
                                drawDepth = 0.4f;
                            }
                            ob.transform.localPosition = new Vector3(0, 0, -drawDepth);
                            // Aims opposite the drag. With the mouse 3 left and 3 below the press
                            // point, the difference is (-3,-3). Its angle is 135, negated to -135,
                            // minus 180 gives -315, which is 45°: up and to the right.
                            parent.transform.localEulerAngles = new Vector3(0, 0, AngleBetweenVector2(pointst, PointCheck.position) - 180);

                        }



                    }

                }
            }
        }



    }
    /// <summary>
    /// Unsigned angle 0..180 from the right axis to vec2-vec1, negated when vec2 is below vec1,
    /// which gives -180..180.
    /// </summary>
    float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 difference = vec2 - vec1;
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, difference) * sign;
    }

    /// <summary>
    /// These objects are destroyed one by one because OnDie and Shot unparent them, so they would
    /// not go with this object's hierarchy.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < AllBody.Count; i++)
        {
            Destroy(AllBody[i]);
        }
        Destroy(arrchy);
        Destroy(cung);
    }
}
