/*
 * Handles being eaten: a popup two units above shows pointReward, the eater's score rises by it,
 * the table refreshes, and the food leaves the manager's list before it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicBitch : MonoBehaviour, IEatable
{
    public int pointReward;
    public GameObject text;
    public void OnEat(PlayerScore score, PlayerController cntrl)
    {
        GameObject gm = Instantiate(text, transform.position + Vector3.up*2, Quaternion.identity);
        gm.GetComponent<ShortLife>().SetScore(pointReward);
        score.IterateScore(pointReward);
        cntrl.manager.UpdateScoreTable();
        cntrl.manager.foodManager.food.Remove(GetComponent<FoodController>());
        Destroy(gameObject);
    }
}
