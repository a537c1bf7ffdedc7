/*
 * A brush follows the mouse over the Terrain layer. While the left button is held, it either
 * plants tree prefabs under a spread of downward sphere casts or knocks over trees under one wide
 * sphere cast. Insert and Delete switch between the two modes by recolouring the renderer and spot
 * light. Keypad plus and minus resize the brush in steps of 10, kept between 10 and 100. Only
 * Update calls the casting methods, and each stroke adjusts Planning's static tree counters.
 * ModeSwitch.cursorOverUI is set during strokes and cleared on mouse release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class TreeBrush : MonoBehaviour
{
    /// <summary>
    /// Countdown to the next stroke; each stroke resets it to treeBrushRate, so with 0.1 at most
    /// about ten strokes fire per second.
    /// </summary>
    private float waitTime;

    [SerializeField]
    private Color placeColor;
    [SerializeField]
    private Color removeColor;
    [SerializeField]
    private Light spotLight;

    public bool removeTrees;

    [SerializeField]
    private Camera rayCamera;

    private List<Vector3> rayOffsets;
    private Vector3 randomVector;
    private LayerMask terrainLayermask;
    private Vector3 transformOffset;

    [SerializeField]
    private GameObject treePrefab;
    [SerializeField]
    private float treeBrushScaleStep = 10;
    /// <summary>
    /// Both the ring count (scale / 10) and the distance cutoff in MultipleRayCast use this value.
    /// </summary>
    [SerializeField]
    private int treeBrushScale = 50;
    [SerializeField]
    private int treeBrushRaySpacing = 10;
    [SerializeField]
    private float treeBrushRate = 0.1f;
    [SerializeField]
    private float treeSpacing = 3;
    [SerializeField]
    private float colliderDestroyDelay = 2f;
    [SerializeField]
    private float gameObjectDestroyDelay = 5f;

    private void Start()
    {
        // The brush sits 100 units above the hit point, so the downward casts start above the
        // trees.
        transformOffset = Vector3.up * 100f;
        terrainLayermask = LayerMask.GetMask("Terrain");
        // The brush begins in place mode.
        TreeBrushPlace();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            TreeBrushRemove();
        }
        else if (Input.GetKeyDown(KeyCode.Insert))
        {
            TreeBrushPlace();
        }
        else if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            if (treeBrushScale < 100)
            {
                // The child grows by twice the step per press, 20 units with the default of 10,
                // and the spot light widens by 10 degrees to match.
                transform.GetChild(0).localScale += Vector3.one * treeBrushScaleStep * 2f;
                treeBrushScale += 10;
                spotLight.spotAngle += 10f;
            }
        }
        else if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            if (treeBrushScale > 10)
            {
                transform.GetChild(0).localScale -= Vector3.one * treeBrushScaleStep * 2f;
                treeBrushScale -= 10;
                spotLight.spotAngle -= 10f;
            }
        }

        RaycastHit hit;
        // Only the Terrain layer is hit; off the terrain the brush stays put and waitTime does not
        // count down.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, terrainLayermask))
        {
            transform.position = hit.point + transformOffset;
            transform.GetChild(0).position = hit.point;

            waitTime -= Time.deltaTime;
            if (!removeTrees)
            {
                if (Input.GetMouseButton(0) && waitTime <= 0)
                {
                    ModeSwitch.cursorOverUI = true;
                    MultipleRayCast();
                    waitTime = treeBrushRate;
                }
            }
            else
            {
                if (Input.GetMouseButton(0) && waitTime <= 0)
                {
                    ModeSwitch.cursorOverUI = true;
                    SingleRayCast();
                    waitTime = treeBrushRate;
                }
            }
        }
        // Checked outside the terrain test, so releasing the button always clears the flag.
        if (Input.GetMouseButtonUp(0))
        {
            ModeSwitch.cursorOverUI = false;
        }
    }

    private void TreeBrushRemove()
    {
        transform.GetComponent<Renderer>().material.color = removeColor;
        spotLight.color = removeColor;
        removeTrees = true;
    }

    private void TreeBrushPlace()
    {
        transform.GetComponent<Renderer>().material.color = placeColor;
        spotLight.color = placeColor;
        removeTrees = false;
    }

    private void SingleRayCast()
    {
        // Uses a fixed radius of 50 whatever the brush scale, with no layer mask.
        RaycastHit[] hits = Physics.SphereCastAll(transform.position, 50, Vector3.down, Mathf.Infinity);
        foreach (RaycastHit hitPoint in hits)
        {
            if (hitPoint.collider.CompareTag("Tree") || hitPoint.collider.CompareTag("NewTree"))
            {
                // The tag is read before the tag is overwritten below.
                bool wasOriginalTree = hitPoint.collider.CompareTag("Tree");
                // The Rigidbody lets the tree fall, and the DeadTree tag keeps later strokes from
                // counting it again. Its collider goes after 2 s and the object after 5 s.
                hitPoint.collider.gameObject.AddComponent<Rigidbody>();
                hitPoint.collider.tag = "DeadTree";
                Destroy(hitPoint.collider, colliderDestroyDelay);
                Destroy(hitPoint.collider.gameObject, gameObjectDestroyDelay);
                // Removing an original tree counts as a removal, while removing a planted one
                // undoes a plant.
                if (wasOriginalTree)
                {
                    Planning.TreesRemovedCount++;
                }
                else
                {
                    Planning.TreesPlantedCount--;
                }
            }
        }
    }

    private void MultipleRayCast()
    {
        rayOffsets = new List<Vector3>();
        rayOffsets.Add(new Vector3(0, 0, 0));
        // For n = scale / 10, the grid holds 1 + 4n + 4n² offsets; scale 50 gives 121 offsets at
        // multiples of 10.
        for (int i = 0; i < treeBrushScale / 10; i++)
        {
            rayOffsets.Add(new Vector3(treeBrushRaySpacing + treeBrushRaySpacing * i, 0, 0));
            rayOffsets.Add(new Vector3(-(treeBrushRaySpacing + treeBrushRaySpacing * i), 0, 0));
            rayOffsets.Add(new Vector3(0, 0, treeBrushRaySpacing + treeBrushRaySpacing * i));
            rayOffsets.Add(new Vector3(0, 0, -(treeBrushRaySpacing + treeBrushRaySpacing * i)));
            for (int j = 0; j < treeBrushScale / 10; j++)
            {
                rayOffsets.Add(new Vector3(treeBrushRaySpacing + treeBrushRaySpacing * i, 0, treeBrushRaySpacing + treeBrushRaySpacing * j));
                rayOffsets.Add(new Vector3(-(treeBrushRaySpacing + treeBrushRaySpacing * i), 0, treeBrushRaySpacing + treeBrushRaySpacing * j));
                rayOffsets.Add(new Vector3(treeBrushRaySpacing + treeBrushRaySpacing * i, 0, -(treeBrushRaySpacing + treeBrushRaySpacing * j)));
                rayOffsets.Add(new Vector3(-(treeBrushRaySpacing + treeBrushRaySpacing * i), 0, -(treeBrushRaySpacing + treeBrushRaySpacing * j)));
            }
        }

        List<Ray> rayList = new List<Ray>();
        foreach (Vector3 rayOffset in rayOffsets.ToArray())
        {
            // Only offsets strictly inside the radius are kept. With scale 50, (50,0) and (30,40)
            // sit at exactly 50 and are dropped, while (30,30) at about 42.4 is kept.
            if (Vector3.Distance(Vector3.zero, rayOffset) < treeBrushScale)
            {
                // The loop walks a ToArray copy, so this Remove does not change what is iterated.
                rayOffsets.Remove(rayOffset);
                // The jitter runs 0 to 3 units in positive x and z only.
                randomVector = new Vector3(Random.value * 3, 0, Random.value * 3);
                rayList.Add(new Ray(transform.position + rayOffset + randomVector, Vector3.down));
            }
        }
        foreach (Ray ray in rayList)
        {
            RaycastHit hit;
            // The sweep radius is treeSpacing. If an existing tree is hit before the ground, the
            // tag is not Terrain and nothing is planted.
            if (Physics.SphereCast(ray, treeSpacing, out hit, Mathf.Infinity))
            {
                if (hit.collider.CompareTag("Terrain"))
                {
                    GameObject tree = Instantiate(treePrefab, hit.point, Quaternion.identity);
                    // The int overload of Random.Range gives a whole-degree yaw from 0 to 359.
                    tree.transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
                    // The NewTree tag makes a later removal decrement the planted count instead.
                    tree.transform.GetChild(0).tag = "NewTree";
                    Planning.TreesPlantedCount++;
                }
            }
        }
    }
}
