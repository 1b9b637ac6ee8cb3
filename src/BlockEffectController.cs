/*
 * Keeps a pool of 50 block effects laid over the 5 by 5 grid of whole-unit cells around the
 * player, refreshed each frame. UpdateGrid skips cells a block already occupies and moves the next
 * idle block, found with one cursor over the pool, onto each free cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlockEffectController : MonoBehaviour {

	Transform player;
	List<WalkingBlockEffect> blocks = new List<WalkingBlockEffect>();
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player").transform;
		for (int i = 0; i < 50; i++)
		{
			GameObject temp = Instantiate(Resources.Load("Prefabs/Block"), Vector3.zero, Quaternion.identity) as GameObject;
			blocks.Add(temp.GetComponent<WalkingBlockEffect>());
		}
		UpdateGrid();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateGrid();
	}

	void UpdateGrid()
	{

		int i = 0;
		for(int x = -2; x <= 2; x++)
		{
			for(int y = -2; y <= 2; y++)
			{
				bool found = false;
				// The cast truncates toward zero: a player at x 3.7 gives cells 1 to 5, and one at
				// x -0.5 gives cells -2 to 2.
				Vector3 checkPosition = new Vector3((int)player.position.x + x, 0, (int)player.position.z + y);
				do 
				{

					if (IsPositionTaken(checkPosition))
					{
						if (blocks[i].ComparePosition(checkPosition))
						{
							i++;
						}
						found = true;
					}
					else if (!blocks[i].IsPerformingAction())
					{
						blocks[i].SetPosition(checkPosition);
						i++;
						found = true;
					}
					else
					{
						i++;
					}
				}
				while (!found);
				
			}
		}
	}

	bool IsPositionTaken(Vector3 position)
	{
		foreach (WalkingBlockEffect b in blocks)
		{
			if (b.ComparePosition(position)) return true;
		}
		return false;
	}
}
