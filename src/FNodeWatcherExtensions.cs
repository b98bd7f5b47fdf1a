/*
 * Keeps, for each watcher and node pair, the node's global origin and the global images of its two
 * unit axes, and compares them on every Futile update so that a move, turn or rescale on the stage
 * is reported. When any of the three differs, the stored values are replaced and that pair's
 * watcher gets WatchedFNodesChanged. Watch records the current values, so nothing is reported
 * until something changes after it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets a watcher hear when a node moves: every update, each watcher whose node's place on the
/// stage (its origin and unit axes) changed since the last update gets WatchedFNodesChanged.
/// </summary>
public static class FNodeWatcherExtensions
{
    private class WatchEntry
    {
        public IFNodeWatcher watcher;
        public FNode node;
        public Vector2 origin;
        public Vector2 axisX;
        public Vector2 axisY;
    }

    /// <summary>
    /// One entry per Watch call, in call order. A pair watched twice has two entries, so its
    /// watcher is called twice for one change.
    /// </summary>
    private static List<WatchEntry> _watches = new List<WatchEntry>();
    private static Futile _subscribedFutile;

    private static void HandleUpdate()
    {
        // ToArray walks a copy, so a watcher may Watch or Unwatch from inside WatchedFNodesChanged
        // without breaking the enumeration.
        foreach (WatchEntry watch in _watches.ToArray())
        {
            Vector2 origin = watch.node.LocalToGlobal(Vector2.zero);
            Vector2 axisX = watch.node.LocalToGlobal(new Vector2(1f, 0f));
            Vector2 axisY = watch.node.LocalToGlobal(new Vector2(0f, 1f));
            if (origin != watch.origin || axisX != watch.axisX || axisY != watch.axisY)
            {
                watch.origin = origin;
                watch.axisX = axisX;
                watch.axisY = axisY;
                watch.watcher.WatchedFNodesChanged();
            }
        }
    }

    public static void Unwatch(this IFNodeWatcher watcher, FNode node)
    {
        // Removes every entry of the pair, duplicates included; other watchers of the same node
        // keep theirs.
        _watches.RemoveAll((WatchEntry watch) => watch.watcher == watcher && watch.node == node);
    }

    public static void Watch(this IFNodeWatcher watcher, FNode node)
    {
        // HandleUpdate is subscribed once per Futile instance; while Futile.instance stays the
        // same, later calls skip this.
        if (_subscribedFutile != Futile.instance)
        {
            _subscribedFutile = Futile.instance;
            _subscribedFutile.SignalUpdate += HandleUpdate;
        }

        _watches.Add(new WatchEntry
        {
            watcher = watcher,
            node = node,
            origin = node.LocalToGlobal(Vector2.zero),
            axisX = node.LocalToGlobal(new Vector2(1f, 0f)),
            axisY = node.LocalToGlobal(new Vector2(0f, 1f))
        });
    }
}
