/*
 * Keeps the grid stocked with food. While there are fewer than foodAmount items, each frame spawns
 * a random batch at random spots between the outer cell centres; most items are of the first type,
 * and some are of a special one. CheckFood returns the items whose recorded cell matches a
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodManager : MonoBehaviour
{
    public float yOffset;
    public int avgRatePerSec = -1;
    public List<FoodController> food;
    public GameObject[] foodTypes;
    public float chanceForSpecial;
    public int foodAmount;
    public GridLayout gridLayout;
    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // The count is checked once per frame, so a batch can carry the list past foodAmount.
        if (food.Count < foodAmount)
        {
            int min = avgRatePerSec - 2;
            int max = avgRatePerSec + 3;
            // ROLLING POTATOES
            int rnd = Random.Range(min, max);
            for (int i = 0; i < rnd; i++)
            {
                int foodType = 0;
                if (Random.value < chanceForSpecial)
                {
                    // The upper bound is excluded, so special types run from index 1 to Length-2;
                    // the last index is reached only through the 10% roll below.
                    foodType = Random.Range(1, foodTypes.Length - 1);
                    if (Random.value > 0.9f)
                    {
                        foodType = foodTypes.Length - 1;
                    }
                }
                Vector2 gridL, gridU;
                gridLayout.GetWorldPosFromCellIndexes(0, 0, out gridL);
                // Spawn bounds are the centres of the first and last cells.
                gridLayout.GetWorldPosFromCellIndexes(gridLayout.Width - 1, gridLayout.Height - 1, out gridU);
                Vector3 food3D = new Vector3(
                    Random.Range(gridL.x, gridU.x),
                    yOffset,
                    Random.Range(gridL.y, gridU.y)
                );
                FoodController food1 = Instantiate(foodTypes[foodType], food3D, Quaternion.identity, transform).GetComponent<FoodController>();
                // The far corner's centre also bounds the waypoints, which FoodController draws
                // from -xRange to xRange.
                food1.xRange = gridU.x;
                food1.yRange = gridU.y;
                food1.gridLayout = gridLayout;
                food.Add(food1);
            }
        }
    }

    public List<FoodController> CheckFood(int[] pos)
    {
        List<FoodController> controllers = new List<FoodController>();
        foreach(FoodController controller in food)
        {
            if(controller.position.Length > 1 && controller.position[0] == pos[0] && controller.position[1] == pos[1])
            {
                controllers.Add(controller);
            }    
        }
        return controllers;
    }
}
