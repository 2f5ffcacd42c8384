using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A node the A* helpers can walk: PathNode on the battle grid, MapElement on the campaign map.
/// </summary>
public interface IPathNode<T> {
	bool Invalid { get; }
	List<T> Connections { get; }
	Vector3 Position { get; }
}
