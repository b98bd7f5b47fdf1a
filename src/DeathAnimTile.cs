/*
 * Pairs a grid tile with the local wall-clock time it was recorded, as a Unix timestamp, and
 * offers a linear search of a list for a tile compared with ==.
 */
using System;
using System.Collections.Generic;

public class DeathAnimTile {
    public GridTile tile;
    public double time;

    public DeathAnimTile(GridTile tile) {
        this.tile = tile;
        time = TimeUtils.DateTimeToUnixTimestamp(DateTime.Now);
    }

    public static bool Contains(GridTile tile, List< DeathAnimTile > list) {
        foreach (DeathAnimTile dat in list) {
            if (dat.tile == tile) {
                return true;
            }
        }
        return false;
    }
}
