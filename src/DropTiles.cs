/*
 * A tile group that, on Drop, disables its children's colliders, sinks at dropSpeed units per
 * second and is deactivated 3 seconds later.
 */
using UnityEngine;

public class DropTiles : MonoBehaviour
{
    private bool isDropping;
    /// <summary>
    /// At the default of 22, the group sinks about 66 units before it is hidden.
    /// </summary>
    public float dropSpeed = 22;

    public void Drop ()
    {
        if(isDropping){
            return;
        }

        Timer.Schedule(this, 0, () => {
            isDropping = true;

            foreach (Transform child in transform) {
                child.GetComponent<Collider>().enabled = false;
            }
        });

        Timer.Schedule(this, 3, () => {
            gameObject.SetActive(false);
        });
    }

    void Update(){
        if(isDropping){
            transform.position -= Vector3.up * Time.deltaTime * dropSpeed;
        }
    }
}
