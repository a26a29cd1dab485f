/// <summary>
/// A star pathfinding.
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Uses A* on a 20-wide grid: row is x, column is y, and the flat index is column * 20 + row - 1.
/// </summary>
public class PathFinder : MonoBehaviour {
	
	public class Node : IComparable<Node> {
		public Node parent;
		public int row;
		public int column;
		public int index;

		public int h;
		public int g;
		public int f;
		public int searchCount;
		
		
		public Node(Node parent, Vector2 tilePosition, int searchCount) {
			this.parent = parent;
			
			row = (int)tilePosition.x;
			column = (int)tilePosition.y;
			
			// For example, row 3, column 2 gives index 42.
			index = (column * 20) + row - 1;
			
			h = 0;
			g = 0;
			f = 0;
			
			this.searchCount = searchCount;
		}
		
		public int CompareTo(Node other)
		{
			if (other == null) return 1;
			// List.Sort uses this to put the lowest f first. Ties come out in no fixed order.
			return f.CompareTo(other.f);
		}
		
		//F, G & H Calculation
		public void CalculateF() {
			f = h + g;
		} 
	}
	
	private Game gameScript;
	private List<Node> openList = new List<Node>();
	private List<Node> closedList = new List<Node>();
	private Node[] AStar;
	public List<Vector2> finalPathList = new List<Vector2>();
	/// <summary>
	/// Incremented for each search. AStar entries stamped with an older count are treated as
	/// absent, so the array is never cleared.
	/// </summary>
	private int searchCount = -1;
	private List<Vector2> neighbourTiles = new List<Vector2>();
	
	// Use this for initialization
	void Start () {
		gameScript = GetComponent<Game>();
		// Every node index must fall inside the tile array.
		AStar = new Node[gameScript.clickableTileArray.Length];
	}
	
	//Get Manhattan Distance between passed points
	int ManhattanDistance(int x1, int y1, int x2, int y2) {
		return (Mathf.Abs(x1 - x2) + Mathf.Abs(y1 - y2));
	}
	
	/// <summary>
	/// Get all walkable neighbour tiles
	/// </summary>
	void WalkableNeighbourTiles(Vector2 tilePosition) {
		int row = (int)tilePosition.x;
		int column = (int)tilePosition.y;
		
		int tileUp = column - 1;
		int tileDown = column + 1;
		int tileRight= row + 1;
		int tileLeft = row - 1;
		
		ClickableTile tileUpObj = null;
		ClickableTile tileDownObj = null;
		ClickableTile tileRightObj = null;
		ClickableTile tileLeftObj = null;
		
		neighbourTiles.Clear();
		
		// Neighbours are taken only where row and column stay within 1 to 19.
		if (tileUp > 0) {
			tileUpObj = gameScript.clickableTileArray[(tileUp * 20) + (row - 1)];
		}
		
		if (tileDown < 20) {
			tileDownObj = gameScript.clickableTileArray[(tileDown * 20) + (row - 1)];
		} 
		
		if (tileRight < 20) {
			tileRightObj = gameScript.clickableTileArray[(column * 20) + (tileRight - 1)];
		}
		
		if (tileLeft > 0) {
			tileLeftObj = gameScript.clickableTileArray[(column * 20) + (tileLeft - 1) ];
		}
		
		// Tiles holding a crate or the player are not walkable.
		if (tileUpObj != null && !tileUpObj.hasCrate && !tileUpObj.hasPlayer) {
			neighbourTiles.Add(new Vector2(row,tileUp));
		}
		
		if (tileDownObj != null && !tileDownObj.hasCrate && !tileDownObj.hasPlayer) {
			neighbourTiles.Add(new Vector2(row,tileDown));
		}
		
		if (tileRightObj != null && !tileRightObj.hasCrate && !tileRightObj.hasPlayer) {
			neighbourTiles.Add(new Vector2(tileRight,column));
		}
		
		if (tileLeftObj != null && !tileLeftObj.hasCrate && !tileLeftObj.hasPlayer) {
			neighbourTiles.Add(new Vector2(tileLeft,column));
		}
	}
	
	//STEP 1 :
	//Go through all the neighbour tiles and calculate their g, h and f values and add them to the open list
	//Sort open list to move smallest f to the top of the list
	
	//STEP 2 :
	//Get the first item from the open list (it's the node with the smallest f value) and make it the parent node
	//Add parent tile to close list
	//Go through all the neighbouring tiles
	// - If the neighbouring tile is already in the open list, Chcek with the parent node to see if it has a smaller g value
	// - If it dooes then change its parent to the parent tile you just pulled off of the open list 
	// - Make sure its g and f values are updated
	// - Else if the neighbouring tile is not in the open lisy, add in the calculated parameters and add
	// it to the open list
	
	// REPEAT STEP 2
	
	public bool CalculatePath(Vector2 startPosition, Vector2 endPosition) {
		searchCount++;

		int i = 0;
		finalPathList.Clear();
		
		//Create start node
		Node startNode = new Node(null,startPosition, searchCount);
		//Create end node
		Node endNode = new Node(null,endPosition, searchCount);
		// Start and end on the same tile count as no path.
		if (startNode.index == endNode.index) {
			return false;
		}
		
		openList.Clear();
		closedList.Clear();
		//Add start node to close list
		closedList.Add(startNode);
		//Get start node neighbours
		
		WalkableNeighbourTiles(startPosition);
		
		// The start is registered under this search, so the lookup below finds it and never queues
		// it again.
		AStar[startNode.index] = startNode;
		AStar[endNode.index] = endNode;
		
		//STEP 1
		//Loop through start node neighbours and add them to the openList
		for (i = 0;i < neighbourTiles.Count;i++) {
			Node newnode = new Node(startNode, neighbourTiles[i], searchCount);

			// Each step costs 1. Manhattan distance never overestimates on a four-way grid.
			newnode.g = 1;
			newnode.h = ManhattanDistance(newnode.row, newnode.column, endNode.row, endNode.column);
			newnode.CalculateF();
			
			AStar[newnode.index] = newnode;
			openList.Add(newnode);
		}
		
		openList.Sort();
		
		//STEP2
		//Process the list until there are no more items left inside or goal has been found
		int openListCount = openList.Count;	
		while(openListCount > 0) {
			bool foundGoal = false;
			//Get item with the lowest F score
			Node activeNode = openList[0];
			//Remove it from list
			openList.RemoveAt(0);
			//Add it to the close list
			closedList.Add(activeNode);
			
			//Get all possible walkable neighbour tiles
			WalkableNeighbourTiles(new Vector2(activeNode.row, activeNode.column));
			
			for (i = 0;i < neighbourTiles.Count;i++) {
				// The goal is tested when a neighbour is generated, so the search stops as soon as
				// the end is adjacent to a popped node.
				if ((endNode.index== (((int)neighbourTiles[i].y * 20) + (int)neighbourTiles[i].x) - 1)) {
					endNode.parent = AStar[activeNode.index];
					finalPathList.Add(new Vector2(endNode.row, endNode.column));
					//Found the goal
					foundGoal = true;
					break;
				}
				else {
					
					Node newnode = null;
					bool shouldAddToOpenList = true;
					
					// Every node in the open list was created with a parent, so this is not null
					// here.
					if (activeNode.parent.index == ((((int)neighbourTiles[i].y * 20) + (int)neighbourTiles[i].x) - 1)) {
						//Don't go back to parent node
						shouldAddToOpenList = false;
					}
					else {
						newnode = AStar[((int)neighbourTiles[i].y * 20) + (int)neighbourTiles[i].x - 1];

						// Nodes already seen in this search, open or closed, are only relaxed when
						// the new route is shorter. They are never queued twice.
						if (newnode != null && newnode.searchCount == searchCount) {
							if (newnode.g > (activeNode.g + 1)) {
								newnode.parent = activeNode;
								newnode.g = activeNode.g + 1;
								newnode.CalculateF();
								AStar[((int)neighbourTiles[i].y * 20) + (int)neighbourTiles[i].x - 1] = newnode;
							}
							shouldAddToOpenList = false;
						}
						else {
							newnode = new Node(activeNode, neighbourTiles[i], searchCount);
							newnode.g = activeNode.g + 1;
							newnode.h = ManhattanDistance(newnode.row, newnode.column, endNode.row, endNode.column);
							newnode.CalculateF();
						}
					}
	
					
					if (shouldAddToOpenList)
					{
						openList.Add(newnode);
						AStar[newnode.index] = newnode;
					}
				}
			}
			
			if (!foundGoal) {
				openList.Sort();
				openListCount = openList.Count;
			}
			else {
				openListCount = 0;
			}
		}
		// Walks parents back from the end. The list keeps the end first, then only the tiles where
		// the path turns, and never the start.
		if (finalPathList.Count > 0) {
			bool working = true;
			Node currentParent = endNode;
			bool isVertical = false;
			bool prevIsVertical = false;
			bool addedFinalResult = true;
			
			while (working) {
				Node parentNode = currentParent.parent;
				if (parentNode == null) {
					working = false;
				}
				else {
					// Same row means the step moved along the column.
					if (parentNode.row == currentParent.row) {
						isVertical = true;
					}
					else {
						isVertical =false;
					}
					
					if (!addedFinalResult) {
						if (prevIsVertical != isVertical) {
							finalPathList.Add(new Vector2(currentParent.row, currentParent.column));
						} 
					}
					else {
						// The first step has no earlier direction to compare with.
						addedFinalResult = false;
					}
					
					prevIsVertical = isVertical;
					currentParent = parentNode;
				}
			}
			return true;
		}
		else {
			return false;
		} 
	}
}
