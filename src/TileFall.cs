/*
 * Drops a tile out of play when Fall is called: after 0.2 s it starts sinking every frame and
 * loses its colliders, and after 2 s it is deactivated.
 */
using UnityEngine;

public class TileFall : Tile {
	public float fallSpeed;
	private bool isFalling = false;
	
	public void Fall()
	{
		if (isFalling)
			return;
		
		Timer.Schedule (this, 0.2f, () => {
			isFalling = true;
			Collider c = GetComponent<Collider>();
			if (c != null) {
				c.enabled = false;
			} else {
				foreach (Transform child in this.transform) {
					Collider childCollider = child.GetComponent<Collider>();
					if (childCollider != null)
						childCollider.enabled = false;
					Tire tireController = child.GetComponent<Tire>();
					if (tireController != null)
						tireController.Stop();
					Transform childChildCollider = child.FindChild("Collider");
					if (childChildCollider != null)
						childChildCollider.GetComponent<Collider>().enabled = false;
				}
			}
		});
		Timer.Schedule (this, 2f, () => {
			gameObject.SetActive(false);
		});
	}
	
	void Update()
	{
		if (isFalling) {
			// Sinks fallSpeed units per second, whatever the frame rate.
			transform.position -= Vector3.up * Time.deltaTime * fallSpeed;
		}
	}
}
