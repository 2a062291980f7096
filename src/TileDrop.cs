/*
 * A Tile subtype whose Drop and Update do nothing.
 */
using UnityEngine;

public class TileDrop : Tile
{
    public void Drop(){
    }

    void Update(){
    }
}
