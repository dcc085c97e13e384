/*
 * Spawns a small stack of chip prefabs picked at random under this object, one chip per frame, and
 * then puts the "money" child on top. A mouse press makes the whole stack glide to the world
 * origin, and the money child copies the camera's rotation every frame.
 */
using System;
using UnityEngine;

public class ChipsThrow : MonoBehaviour
{

    private bool showChipsAnim;

    private bool dragAnim;

    private int maxChips;

    public GameObject gameobject;

    private Vector3 position;

    private int numOfChlidAdded = 0;

    public GameObject[] chipsPrefabs;

    private Transform MoneyTrans;

    void Awake()
    {
        MoneyTrans = gameObject.transform.FindChild("money");
        position = new Vector3();
        showChipsAnim = true;
        // Random.Range with ints leaves out the upper bound, so the stack holds 4 or 5 chips.
        maxChips = UnityEngine.Random.Range(4, 6);
    }

    void OnMouseDown()
    {
    }

    void Update()
    {

        MoneyTrans.rotation = Camera.main.transform.rotation;
		// Once a click sets dragAnim, nothing in this class clears it while it is true. The stack
		// keeps moving toward the origin at 2 units per second, and MoveTowards stops it exactly
		// there.
		if(Input.GetMouseButtonDown(0)){
			dragAnim=true;
		}


        if (dragAnim==true)
        {
			transform.position = Vector3.MoveTowards(gameObject.transform.position, Vector3.zero, Time.deltaTime * 2);

        }
		else
		{
			if(gameObject.transform.position.Equals(Vector3.zero))
			{
				dragAnim=false;
			}

		}

        if (showChipsAnim == true)
        {
            numOfChlidAdded++;

            position.x =UnityEngine.Random.Range(-.01f, 0.01f);
            position.z = UnityEngine.Random.Range(-.01f, .01f);
            // Each chip sits 1/250 higher than the one before it: chip 1 at 0.004 and chip 5 at
            // 0.02 in local units. Its x and z are jittered by up to 0.01 either way.
            position.y = numOfChlidAdded / 250f;

            // The public field is overwritten with each new chip, so afterwards it refers to the
            // last chip spawned.
            gameobject = (GameObject)Instantiate(chipsPrefabs[UnityEngine.Random.Range(0, chipsPrefabs.Length)]);
            gameobject.transform.parent = gameObject.transform;
            gameobject.transform.localPosition = position;
            gameobject.name = "chips" + numOfChlidAdded;

            if (numOfChlidAdded >= maxChips)
            {
                // The money child is lifted to the stack's top height, used as a world y, while it
                // keeps this object's world x and z.
                MoneyTrans.position = new Vector3(gameObject.transform.position.x, numOfChlidAdded / 250f, gameObject.transform.position.z);
                showChipsAnim = false;
            }
        }
    }

    public void stopAnim()
    {
    }
}
