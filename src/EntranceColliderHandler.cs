using UnityEngine;

public class EntranceColliderHandler : MonoBehaviour
{
    public Transform cameraPos;
    public string Minigame;
    public bool inUse;

    void Start()
    {
        inUse = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        Transform rootParentTransform = transform.parent;
        Debug.Log("EntranceCollider detected player");

        foreach (Transform child in rootParentTransform) //goes through the children of the root and finds the cameraPos child
        {
            if (child.gameObject != this.gameObject && child.CompareTag("MinigameCam"))
            {
                cameraPos = child.transform;
                Debug.Log(cameraPos);
            }
        }

    }
}
