/*
 * Refreshes a MeshCollider so it follows the current pose of the SkinnedMeshRenderer on the same
 * object.
 */
using UnityEngine;

public class MeshColliderUpdate : MonoBehaviour

        {
    SkinnedMeshRenderer meshRenderer;
    MeshCollider collider;

    void FixedUpdate () {
    }

    void Awake()
    {
        meshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
        collider = gameObject.GetComponent<MeshCollider>();


    }

    public void UpdateCollider()
    {
        // Each call bakes into a fresh Mesh.
        Mesh mesh = new Mesh();

        meshRenderer.BakeMesh(mesh);

        collider.sharedMesh = null;
        collider.sharedMesh = mesh;
    }


}
