using UnityEngine;

public class TreeBrushController : MonoBehaviour
{

    [SerializeField]
    private GameObject treeBrush;
    private TreeBrush treeBrushScript;

    // Start is called before the first frame update
    void Start()
    {
        treeBrushScript = treeBrush.transform.GetComponent<TreeBrush>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            // B shows or hides the whole brush; while it is inactive, its Update does not run and
            // nothing is painted.
            treeBrush.SetActive(!treeBrush.activeInHierarchy);
        }
    }
}
