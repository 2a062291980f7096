/*
 * An empty base class that Pusher and TileDrop derive from.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
}
