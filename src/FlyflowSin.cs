/*
 * Moves a floating item along its own right axis at MoveSpeed while a sine wave along its starting
 * up axis makes it bob, and jumps it 30 units forward once its x falls below -5. Items tagged "hp"
 * start hidden and are returned to their Awake position by OnEnableHp; the others show one of
 * three child variants picked by StyleItem.
 */
using UnityEngine;

public class FlyflowSin : MonoBehaviour 
{
	public GameObject hpPaticcal;

	public float MoveSpeed=5;
    public float TimeDeath = 10;
	
	public float frequency = 20.0f;
	public float magnitude = 0.5f;
	
    public GameObject TypeLoaiDan;
	
	private Vector3 axis;
	private Vector3 pos;

    public Vector3 ptvate;

    public GameObject showpaticcalaa;

    public int StyleItem;
	void Awake()
	{
        ptvate = transform.position;
	}
	// Use this for initialization
	void Start () 
	{
        pos = transform.position;
        // Integer Random.Range excludes the top value, giving 0, 1 or 2; this is the child index
        // shown below and the case Paticcalldieall reads.
        StyleItem = Random.Range(0, 3);
		axis = transform.up;  // May or may not be the axis you want

        if (gameObject.CompareTag("hp"))
        {
            gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(0).transform.GetChild(StyleItem).gameObject.SetActive(true);
        }

    }

	// Update is called once per frame
	void Update ()
	{
		pos += transform.right * Time.deltaTime * MoveSpeed;
		transform.position = pos + axis * Mathf.Sin(Time.time * frequency) * magnitude;
        if (transform.position.x < -5)
        {
            transform.Translate(30, 0, 0);
            // pos moves with the jump, so the next frame adds the sine offset to the shifted base
            // instead of snapping back.
            pos += transform.right * 30;
        }
	}

	public void OnEnableHp()
	{
        transform.position = ptvate;
        pos = transform.position;
	}

	public void OnEnablePaticcal()
	{
		Instantiate(hpPaticcal, transform.position, Quaternion.identity);
		gameObject.SetActive(false);
	}

    void OnEnable()
    {
    }

	void OnTriggerEnter2D(Collider2D other)
	{

    }

    int destroyCalls;
    /// <summary>
    ///  move all in destroi items
    /// </summary>
    public void OnDestroyOb()
    {
        destroyCalls++;
        // Only the first call shows child 2 and schedules destruction.
        if(destroyCalls == 1) { 
            transform.GetChild(2).gameObject.SetActive(true);
            Destroy(gameObject, 0.1f);
        }
    }
}
