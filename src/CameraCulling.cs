/*
 * Keeps the player visible by swapping the materials of blocking platforms for see-through ones
 * each physics step. FixedUpdate first restores every object changed in the previous step, then
 * casts a ray from the camera toward the player against the Platform layer and makes each hit
 * transparent. During a jump preview while possessing, it also makes the possessed object
 * transparent when the camera's forward ray reaches it. transparentObjs records what must be
 * restored next step.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraCulling : MonoBehaviour
{
    private List<GameObject> transparentObjs = new List<GameObject>();
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>().gameObject;
    }

    void FixedUpdate()
    {
        UnTransparentAll();
        
        //find objects that are between the camera and the player
        MakeObstaclesBetweenCameraAndTargetTransparent(player);

        //find objects that the center of the screen is hitting (possessed)
        if (Jump.isJumpPreview && Jump.isPossessing && CenterOfCameraHitsStartingObj())
        {
            MakeTransparent(Jump.possessed);
        }
    }

    private void MakeObstaclesBetweenCameraAndTargetTransparent(GameObject target)
    {
        Vector3 target_pos = target.transform.position;
        Vector3 mypos = transform.position;

        // The ray stops 0.5 units short of the player's position; the player, and during a preview
        // the possessed object, are skipped.
        foreach (RaycastHit hit in Physics.RaycastAll(mypos,target_pos - mypos , Vector3.Distance(mypos,target_pos) - 0.5f, LayerMask.GetMask("Platform")))
        {
            if (!hit.transform.gameObject.GetComponent<Player>() && !(Jump.isJumpPreview && hit.transform.gameObject == Jump.possessed))
            {
                MakeTransparent(hit.transform.gameObject);
            }
        }
    }

    private bool CenterOfCameraHitsStartingObj()
    {
        foreach (RaycastHit hit in Physics.RaycastAll(transform.position, transform.forward, JumpPreview.maxDistance))
        {
            if (hit.transform.gameObject == Jump.possessed)
                return true;
        }

        return false;
    }

    private void MakeTransparent(GameObject obj)
    {
        if (obj.GetComponent<MeshRenderer>() == null)
            return;

        // The material is looked up in Resources by the first space-separated word of the shared
        // material name, so a name such as 'Stone (Instance)' maps to 'Stone'.
        Material transparentMaterial = Resources.Load("Materials/Transparent/" + obj.GetComponent<MeshRenderer>().sharedMaterial.name.Split(' ')[0]) as Material;
        if(transparentMaterial != null)
            obj.GetComponent<MeshRenderer>().material = transparentMaterial;

        // Listed even when no transparent material was found, so restoring still runs for it.
        transparentObjs.Add(obj);
    }

    private void UnTransparentAll()
    {
        foreach(GameObject obj in transparentObjs)
        {
            if (obj == null)
                continue;
            
            Material opaqueMaterial = Resources.Load("Materials/Opaque/" + obj.GetComponent<MeshRenderer>().sharedMaterial.name.Split(' ')[0]) as Material;
            if(opaqueMaterial != null)
                obj.GetComponent<MeshRenderer>().material = opaqueMaterial;
        }
        transparentObjs.Clear();
    }
}
