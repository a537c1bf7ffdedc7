using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Drives the planning interaction from the static flags in ModeSwitch: first-person placement,
/// placing and editing comments, placing buildings and trees with a placer that follows the cursor,
/// and deleting. Each frame the delete block runs after the placement block.
/// </summary>
public class Planning : MonoBehaviour
{
    GameObject lastActiveBuilding;
    int selectedBuilding;
    public int lastSelectedBuilding = 0;
    bool objectPlacerInstantiated = false;
    bool objectPlaced = false;
    GameObject activeBuilding;
    GameObject objectPlacer;
    Quaternion objectPlacerOrientation;

    GameObject newObject;

    string buildingPrefabName;
    public GameObject[] buildingPrefabs;

    BoxCollider buildingCollider;
    MeshCollider vegetationCollider;

    string vegetationPrefabName;
    public GameObject[] vegetationPrefabs;

    [SerializeField] Color defaultColor;
    [SerializeField] Color newBuildingColor;
    Color highlightColor;

    Collider lastHitCollider;
    bool lastHitColliderNewBuilding;
    bool lastHitColliderTree;
    bool hitObject;

    [SerializeField] Vector3 commentOffset;
    bool commentPlacerActive = false;
    [SerializeField] GameObject commentPlacer;
    [SerializeField] Transform commentPrefab;
    Transform comment;

    TMP_InputField inputField;

    bool playerPlaced;

    //CAMERA CONTROL
    public GameObject topCamera;
    public GameObject firstPersonCamera;
    public GameObject playerPlacer;
    bool playerPlacerActive = false;

    /// <summary>
    /// Polled every frame in Update. DestroyObjectPlacer resets it, whether or not a placer existed.
    /// </summary>
    public static bool destroyObjectPlacer;

    /// <summary>
    /// Static, so they are shared by all instances. Placing increments them and deleting a newly
    /// placed object decrements them, so the Added and Planted values are net counts.
    /// </summary>
    public static int TreesPlantedCount, TreesRemovedCount, BuildingsAddedCount, BuildingsDemolishedCount, SqmAddedCount, SqmDemolishedCount;

    void Start() 
    {

    }

    void Update()
    {
        //Destroy the object placer using the button located in the left CONTROLS panel
        if (destroyObjectPlacer == true)
            DestroyObjectPlacer();

        //Activate the first person mode, only once can you place the cursor on the 3D plane to place the player/first person camera
        if (ModeSwitch.firstPersonMode == true)
        {
            //Cursor raycasting only if player is not placed
            if (!playerPlaced && playerPlacer != null)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {                              
                    // Only a terrain-tagged hit moves the player placer. Pointing at a building or
                    // at nothing leaves it where it was.
                    if (hit.collider.CompareTag("Terrain"))
                    {
                        //Set player placer (a 3D cylinder) to active
                        if (!playerPlacerActive)
                        {
                            // On the first frame over terrain the placer is only shown. Following
                            // the cursor and placing start the next frame, so a click on that
                            // first frame is ignored.
                            playerPlacer.SetActive(true);
                            playerPlacerActive = true;
                        }
                        else //If player placer is already active
                        {
                            //Follow the cursor
                            if (playerPlacer != null)
                                playerPlacer.transform.position = hit.point;

                            //Place player on left click, only when the cursor is not on top of the UI
                            if (Input.GetMouseButtonDown(0) && ModeSwitch.cursorOverUI == false)
                            {
                                //Hide the player placer
                                if (playerPlacer != null)
                                    playerPlacer.SetActive(false);
                                //Position first person camera at the placing point
                                firstPersonCamera.transform.position = hit.point;
                                //Deactivate player placer
                                playerPlacerActive = false;
                                //Set playerPlaced to true
                                playerPlaced = true;
                            }
                        }
                    }
                }
            }
            else if (firstPersonCamera != null)
            {
                // Once the player is placed this runs every frame, keeping the first-person camera
                // on and the top camera off.
                firstPersonCamera.SetActive(true);
                topCamera.SetActive(false);
            }

        }
        else if (ModeSwitch.firstPersonMode == false)
        {
            // Leaving first-person mode clears this, so the player must be placed again on the
            // next entry.
            playerPlaced = false;

            if (firstPersonCamera)
                firstPersonCamera.SetActive(false);
            if (topCamera)
                topCamera.SetActive(true);

            //Return cursor to default
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        //Browsing comments in the "Comments" mode
        if (ModeSwitch.ActiveMode == 1)
        {
            // Every branch below needs the ray to hit something. With the cursor over empty space
            // nothing happens, including Enter to finish editing.
            RaycastHit hit;
            //Create a raycast to check if the mouse cursor is pointing at a collider tagged "Comment"
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                //If active browsing mode is set to "Place Comment", comments can be placed
                if (ModeSwitch.ActiveBrowsingMode == 1 && commentPlacer != null)
                {     
                    //If the comment placer is not active, active it
                    if (!commentPlacerActive)
                    {
                        // As with the player placer, the comment placer appears one frame before
                        // it starts following the cursor.
                        commentPlacer.SetActive(true);
                        commentPlacerActive = true;
                    }
                    else //if the comment placer is already active, detect the mouse cursor position
                    {
                        //Position the comment placer at the mouse cursor position
                        commentPlacer.transform.position = hit.point + commentOffset;
                        //If the left mouse button is clicked, and the cursor is not over a UI element, a comment is placed
                        if (Input.GetMouseButtonDown(0) && ModeSwitch.cursorOverUI == false)
                        {
                            // InstantiateComment reads the placer's transform, which keeps its
                            // last position while inactive.
                            commentPlacer.SetActive(false);
                            commentPlacerActive = false;

                            InstantiateComment();
                            // Must follow InstantiateComment, because ActivateComment reads the
                            // comment field that it sets.
                            ActivateComment();
                        }
                    }
                }
                else if (ModeSwitch.ActiveBrowsingMode == 2)
                {
                    // Browsing mode 2 is set by ActivateComment while an input field is being
                    // edited. Enter ends editing and returns to mode 0.
                    if ((Input.GetKeyDown(KeyCode.Return)) || (Input.GetKeyDown(KeyCode.KeypadEnter)))
                    {
                        inputField.DeactivateInputField();
                        ModeSwitch.ActiveBrowsingMode = 0;
                    }
                }
                else
                {
                    // Any other browsing mode: Delete removes the comment under the cursor, and a
                    // click switches to editing through ActivateComment.
                    if (hit.collider.CompareTag("Comment"))
                    {
                        if (Input.GetKeyDown(KeyCode.Delete))
                        {
                            Destroy(hit.collider.gameObject);
                        }

                        //If an object (comment) with a collider tagged "Comment" is hit
                        if (Input.GetMouseButtonDown(0))
                        {
                            //Activate the comment with the input field
                            comment = hit.collider.transform;
                            ActivateComment();
                        }
                    }

                    //Hide the comment placer
                    if (commentPlacerActive){
                        commentPlacer.SetActive(false);
                        commentPlacerActive = false;
                    }
                }
            }
        }
        else if (ModeSwitch.ActiveMode == 2) // buildings and vegetation mode
        {
            //If left mouse button is clicked, get the selected building/vegetation prefab from the BuildingTypes.cs or VegetationTypes.cs script, which corresponds to the pressed button
            if (Input.GetMouseButtonDown(0))
            {
                // The selection is read 0.1 s later by the coroutine. The same click can also
                // place an object below in this frame, using the placer that already exists.
                StartCoroutine(GetSelectedBuilding());
            }

            //Cursor raycasting
            RaycastHit hit;
            // With no placer there is no raycast, so nothing can be placed until a selection has
            // created one.
            if (objectPlacer != null)
            {
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    if (hit.collider.CompareTag("Terrain"))
                    {
                        //Building placer
                        if (objectPlacer != null)
                            objectPlacer.transform.position = hit.point;

                        //Place building on left click, only when the cursor is not on top of the UI
                        if (Input.GetMouseButtonDown(0) && ModeSwitch.cursorOverUI == false)
                        {
                            InstantiateBuilding();
                            // The next placer gets this rotation, so a new selection keeps the
                            // rotation set with Z and X.
                            objectPlacerOrientation = objectPlacer.transform.rotation;

                            //Count planted trees
                            if (ModeSwitch.ActivePlanningMode == 2)
                            {
                                TreesPlantedCount++;
                            }
                            else if (ModeSwitch.ActivePlanningMode == 1) //Count buildings and add to the total square meter count
                            {
                                BuildingsAddedCount++;
                                // Area per prefab name. Two BuildingPrefab02 add 10400. Any other
                                // name still counts as a building but adds no area.
                                if (buildingPrefabName == "BuildingPrefab01")
                                    SqmAddedCount = SqmAddedCount + 1600;
                                else if (buildingPrefabName == "BuildingPrefab02")
                                    SqmAddedCount = SqmAddedCount + 5200;
                                else if (buildingPrefabName == "BuildingPrefab03")
                                    SqmAddedCount = SqmAddedCount + 2880;
                            }
                        }
                        else if (Input.GetKey(KeyCode.Z))
                        {
                            // Z and X rotate by 1 degree per frame while held, so the rotation
                            // speed follows the frame rate. They only apply over terrain and on
                            // frames without a click.
                            objectPlacer.transform.Rotate(Vector3.up, -1.0f);
                        }
                        else if (Input.GetKey(KeyCode.X))
                        {
                            objectPlacer.transform.Rotate(Vector3.up, 1.0f);
                        }
                    }
                }
            }
            
        }

        //DELETE MODE

        if (ModeSwitch.ActivePlanningMode == 3) //If Deleting mode is turned on
        { 
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                // Only objects with one of these four tags are highlighted or deleted.
                if (hit.collider.CompareTag("NewBuilding") || hit.collider.CompareTag("Building") || hit.collider.CompareTag("Tree") || hit.collider.CompareTag("NewTree"))
                {
                    //Exclude one specific building, that is used as a reference for the model orientation
                    if (hit.collider.name != "Buildings_675496.236")
                    {
                        // Records that something is highlighted, so the branch where the ray hits
                        // nothing restores its color only once.
                        hitObject = true;

                        if (lastHitCollider != null)
                        {
                            //If the last hit object is different than the current, return the previous hit object back to normal color
                            if (hit.collider != lastHitCollider)
                            {
                                // When moving directly from one object to another, the old one is
                                // restored now. The new one turns red on the next frame, once it
                                // equals lastHitCollider.
                                ReturnOldColor();
                            }           
                            else //No need to re-color trees
                            {
                                if (!hit.collider.CompareTag("Tree") && !hit.collider.CompareTag("NewTree"))
                                    hit.collider.GetComponentInChildren<Renderer>().material.color = Color.red;
                            }
                        }
                        else //No need to re-color trees
                        {
                            if (!hit.collider.CompareTag("Tree") && !hit.collider.CompareTag("NewTree"))
                                hit.collider.GetComponentInChildren<Renderer>().material.color = Color.red;
                        }

                        //Detect colliders of the new buildings, vegetation, and original buildings
                        if (hit.collider.CompareTag("NewBuilding"))
                        {
                            // ReturnOldColor uses these flags to choose the color to restore, so
                            // they must always describe lastHitCollider and are set together with
                            // it.
                            lastHitColliderNewBuilding = true;
                            lastHitColliderTree = false;
                        }
                           
                        else if (hit.collider.CompareTag("Tree") || hit.collider.CompareTag("NewTree"))
                        { 
                            lastHitColliderTree = true;
                            lastHitColliderNewBuilding = false;
                        }
                        else
                        {
                            lastHitColliderNewBuilding = false;
                            lastHitColliderTree = false;
                        }

                        lastHitCollider = hit.collider;

                        //If left mouse button is clicked, destroy the gameobject
                        if (Input.GetMouseButtonDown(0) && ModeSwitch.cursorOverUI == false)
                        {
                            // Only these two named existing buildings add to the demolished
                            // totals. Other "Building" objects are destroyed without being
                            // counted.
                            if(hit.collider.CompareTag("Building")) //Count demolished existing buildings
                            {
                                if (hit.collider.name == "Buildings_675496.087")
                                {
                                    SqmDemolishedCount = SqmDemolishedCount + 16036;
                                    BuildingsDemolishedCount++;
                                }
                                else if (hit.collider.name == "Buildings_675496.237")
                                {
                                    SqmDemolishedCount = SqmDemolishedCount + 7960;
                                    BuildingsDemolishedCount++;
                                }
                            }
                            else if (hit.collider.CompareTag("NewBuilding")) //Substract the added buildings from the counter
                            {
                                BuildingsAddedCount--;
                                // Placed names carry "(Clone)" twice because the placer is a clone
                                // of the prefab and the placed building a clone of the placer:
                                // "BuildingPrefab01" becomes "BuildingPrefab01(Clone)(Clone)". The
                                // amounts mirror the additions made when placing.
                                if (hit.collider.name == "BuildingPrefab01(Clone)(Clone)")
                                    SqmAddedCount = SqmAddedCount - 1600;
                                else if (hit.collider.name == "BuildingPrefab02(Clone)(Clone)")
                                    SqmAddedCount = SqmAddedCount - 5200;
                                else if (hit.collider.name == "BuildingPrefab03(Clone)(Clone)")
                                    SqmAddedCount = SqmAddedCount - 2880;
                            }
                            else if (hit.collider.CompareTag("Tree")) //Count removed trees
                            {
                                TreesRemovedCount++;
                                // The parent is destroyed so the whole tree goes, not only the
                                // child that carries the collider.
                                Destroy(hit.collider.transform.parent.gameObject);
                            }
                            else if (hit.collider.CompareTag("NewTree")) //Substract the added trees from the counter
                            {
                                TreesPlantedCount--;
                                Destroy(hit.collider.transform.parent.gameObject);
                            }

                            //Destroy the buildings
                            if (hit.collider.name != "Buildings_675496.236" && !hit.collider.CompareTag("Tree") && !hit.collider.CompareTag("NewTree"))
                            {
                                // Every other tagged object is destroyed through its collider's
                                // own GameObject.
                                Destroy(hit.collider.gameObject);
                            }
                            
                        }
                    }
                    else
                    {
                        hitObject = false;
                        if (lastHitCollider != null)
                        {
                            ReturnOldColor();
                        }
                    }
                }
                else
                {
                    hitObject = false;
                    if (lastHitCollider != null)
                    {
                        ReturnOldColor();
                    }
                        
                }
            }
            else
            {
                // The ray hit nothing. hitObject limits the color restore to one frame.
                if (hitObject == true)
                {
                    hitObject = false;
                    if (lastHitCollider != null)
                    {
                        ReturnOldColor();
                    }
                }
            }
        }

        //Destroy the objectPlacer if delete mode is turned on
        if (ModeSwitch.ActivePlanningMode == 3)
        {
            // Runs every frame in delete mode, so no placer exists and nothing can be placed while
            // deleting.
            DestroyObjectPlacer();
        } 
    }

    /// <summary>
    /// Restores the color of lastHitCollider. Trees are never turned red, so they are left as they
    /// are.
    /// </summary>
    void ReturnOldColor()
    {
        //If previously hit object is a new building
        if (lastHitColliderNewBuilding)
        {
            lastHitCollider.GetComponent<Renderer>().material.color = newBuildingColor;
        }
        else if(!lastHitColliderTree) //No need to re-color trees
        {
            //Otherwise the object is an existing building
            lastHitCollider.GetComponent<Renderer>().material.color = defaultColor;
        }
    }
    

    void InstantiateComment()
    {
        if (commentPlacer != null)
        {
            // The comment takes the placer's pose, which already includes commentOffset.
            comment = Instantiate(commentPrefab, commentPlacer.transform.position, commentPlacer.transform.rotation);
        }
    }

    /// <summary>
    /// Requires comment to be set. Browsing mode 2 makes Update wait for Enter to end editing.
    /// </summary>
    void ActivateComment()
    {
        ModeSwitch.ActiveBrowsingMode = 2;
        inputField = comment.GetComponentInChildren<TMP_InputField>();
        inputField.ActivateInputField();
    }

    //This function reads the selected building/vegetation from the BuildingTypes.cs or VegetationTypes.cs scripts, which correspond to the pressed left panel buttons
    IEnumerator GetSelectedBuilding()
    {
        //Wait for a short while to select the building/vegetation type
        yield return new WaitForSeconds(0.1f);
        //If planning mode is building
        if (ModeSwitch.ActivePlanningMode == 1)
        {
            //This building mode, from the BuildingTypes.cs get the selected building type
            SelectObjectPlacer(BuildingTypes.SelectedBuilding);
        }
        else if (ModeSwitch.ActivePlanningMode == 2)
        {
            //This vegetation mode, from the VegetationTypes.cs get the selected vegetation type
            SelectObjectPlacer(VegetationTypes.SelectedVegetation);
        }
        else //PlanningModeControl != 1 or 2, Nothing is selected, destroy the building placer
        {
            // Any planning mode other than 1 or 2 removes the placer after the delay.
            DestroyObjectPlacer();
        }
    }

    void SelectObjectPlacer(int selectedObject)
    {
        // The planning mode is kept with the index, so the same index in the other mode is another
        // selection.
        selectedBuilding = ModeSwitch.ActivePlanningMode * 100 + selectedObject;
        //Get the first building from BuildingTypes.cs script (which depends on the pressed left panel button) and look for a corresponding building prefab with the same name in the building prefab list
        if (ModeSwitch.ActivePlanningMode == 1)
        {
            if (selectedObject < 10)
            {
                // Index to name: 3 becomes "BuildingPrefab03" and 12 becomes "BuildingPrefab12".
                // From 100 upward the previous name is kept.
                buildingPrefabName = "BuildingPrefab0" + selectedObject.ToString();
            }
            else if (selectedObject > 9 && selectedObject < 100)
            {
                buildingPrefabName = "BuildingPrefab" + selectedObject.ToString();
            }
            else
            {
                Debug.Log("Too many building prefabs!");
            }
        }
        else if (ModeSwitch.ActivePlanningMode == 2)
        {
            if (selectedObject < 10)
            {
                vegetationPrefabName = "VegetationPrefab0" + selectedObject.ToString();
            }
            else if (selectedObject > 9 && selectedObject < 100)
            {
                vegetationPrefabName = "VegetationPrefab" + selectedObject.ToString();
            }
            else
            {
                Debug.Log("Too many vegetation prefabs!");
            }
        }
        
        //If an building is selected (not 0), instantiate a building placer
        if (!objectPlacerInstantiated)
        {
            // Index 0 means nothing is selected, so no placer is made.
            if (selectedObject != 0)
            {
                InstantiateObjectPlacer();
            }
        }
        else if (selectedBuilding != lastSelectedBuilding || objectPlacer == null) //If you change to another building, or the placer is gone, destroy the last building and create a new one
        { 
            if (objectPlacer != null)
            {
                // A different selection replaces the placer, so only one exists at a time.
                DestroyObjectPlacer(); 
            }
            
            InstantiateObjectPlacer();
        }    
    }

    void InstantiateObjectPlacer()
    {
        //If a building is selected, create a building prefab located in the PlanningModeControl script, that has a corresponding name with the building
        if (ModeSwitch.ActivePlanningMode == 1)
        {
            // Prefab names should be unique. Every match is instantiated, and only the last one is
            // kept in objectPlacer.
            foreach (GameObject building in buildingPrefabs)
            {
                if (building.name == buildingPrefabName)
                {

                    objectPlacer = Instantiate(building);
                }
            }
        }
        else if (ModeSwitch.ActivePlanningMode == 2)
        {
            foreach (GameObject vegetation in vegetationPrefabs)
            {
                if (vegetation.name == vegetationPrefabName)
                {
                    objectPlacer = Instantiate(vegetation);
                }
            }
        }

        if (objectPlacer != null)
        {
            // Reuses the rotation of the last placed object.
            objectPlacer.transform.rotation = objectPlacerOrientation;
        }
            
        lastSelectedBuilding = selectedBuilding;
        objectPlacerInstantiated = true;
    }

    //Destroy the objectPlacer if active
    public void DestroyObjectPlacer()
    {
        if (objectPlacer != null)
        {
            Destroy(objectPlacer);
        }
        destroyObjectPlacer = false;
    }

    //When clicked instantiate a building prefab, that corresponds to the active building placer
    void InstantiateBuilding()
    {
        // A clone of the placer, so it keeps the placer's rotation and its name gains another
        // "(Clone)".
        newObject = Instantiate(objectPlacer, objectPlacer.transform.position, objectPlacer.transform.rotation);

        if (ModeSwitch.ActivePlanningMode == 1)
        {
            //Toggle the collider of the placed building, so that the clicked building would not hamper placing multiple buildings using the placer

            buildingCollider = newObject.GetComponent<BoxCollider>();
            if (buildingCollider != null)
            {
                buildingCollider.enabled = !buildingCollider.enabled;
            }

            //Set the "NewBuilding" tag for the new objects
            newObject.tag = "NewBuilding";
        }
        else if (ModeSwitch.ActivePlanningMode == 2)
        {
            // The tree's collider sits on a child, matching delete mode, which destroys a tree
            // through its collider's parent.
            vegetationCollider = newObject.GetComponentInChildren<MeshCollider>();
            if (vegetationCollider != null)
            {
                vegetationCollider.enabled = !vegetationCollider.enabled;
            }

            //Set the "NewTree" tag for the new objects
            newObject.tag = "NewTree";
        }

        objectPlaced = true;
    }
}
