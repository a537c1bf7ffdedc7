/*
 * Only raises Planning.destroyObjectPlacer; nothing here resets it.
 */
using UnityEngine;

public class DestroyObjectPlacer : MonoBehaviour
{
    public void DestroyObjectPlacerFunction()
    {
        Planning.destroyObjectPlacer = true;
    }

}
