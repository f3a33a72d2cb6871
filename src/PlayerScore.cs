/*
 * Holds one player's points; IterateScore adds the given amount to them.
 */
using UnityEngine;

public class PlayerScore : MonoBehaviour
{
    public int score;

    public void IterateScore(int points)
    {
        score += points;
    }
}
