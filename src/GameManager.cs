/*
 * Holds shared game state: the grid, the food manager, the players and their scores. Players ask
 * it whether a target cell is blocked by the map or by another player. Eaten food asks it to
 * refresh the top-score labels, which it does at most once every 200 ms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GridLayout gridLayout;
    public FoodManager foodManager;
    public List<PlayerController> players = new List<PlayerController>();
    public List<Tuple<string, PlayerScore>> scores = new List<Tuple<string, PlayerScore>>(); // Name + PlayerScore
    public TextMeshProUGUI[] topScores;
    private float CurrentTime;
    // Start is called before the first frame update
    void Start()
    {
        foodManager = GetComponent<FoodManager>();
        CurrentTime = Time.time * 1000;
    }

    public void UpdateScoreTable()
    {
        // A call within 200 ms of the last refresh is dropped, so a new score shows only at a
        // later call.
        if (Time.time * 1000 - CurrentTime > 200) 
        {
            Sort(scores);
            CurrentTime = Time.time * 1000;
            int itSc = 0;
            foreach (TextMeshProUGUI scoreT in topScores)
            {
                if (itSc < scores.Count)
                {
                    // scores is sorted ascending and read from its end, so with scores 10, 30 and
                    // 50 and two labels, the first label shows 50 and the second 30; labels
                    // without an entry keep their text.
                    scoreT.SetText(scores[scores.Count-1-itSc].Item1 + "  " + scores[scores.Count - 1 - itSc].Item2.score.ToString());
                    itSc++;
                }
            }
        }
    }

    public bool CheckForPlayer(PlayerController playa, int[] pos, Vector2 requestedPosT)
    {
        foreach(PlayerController player in players)
        {
            if (player != playa)
            {
                // Another player blocks if its requested position is within 0.1 units (squared
                // distance under 0.01) or if it already stands on the cell.
                if ((player.requestedPos - requestedPosT).sqrMagnitude < 0.01f)
                {
                    return true;
                }
                if (player.currentGridPos[0] == pos[0] && player.currentGridPos[1] == pos[1])
                {
                    return true;
                }
            }
        }
        return false;
    }
    private void Sort(List<Tuple<string, PlayerScore>> scores)
    {
        Comparator cmp = new Comparator();
        scores.Sort(cmp);
    }

    public bool CheckMapCol(int[] pos)
    {
        // Positions outside the grid count as collisions; these checks run before GetGridCell, so
        // its index stays in range.
        if(gridLayout.Width <= pos[0] || pos[0] < 0)
        {
            return true;
        }
        if (gridLayout.Height <= pos[1] || pos[1] < 0)
        {
            return true;
        }
        if (gridLayout.GetGridCell(pos[0], pos[1]).Collidable)
        {
            return true;
        }
        return false;
    }

    class Comparator : IComparer<Tuple<string, PlayerScore>>
    {
        public int Compare(Tuple<string, PlayerScore> x, Tuple<string, PlayerScore> y)
        {
            int xP = x.Item2.score;
            int yP = y.Item2.score;
            if(xP > yP)
            {
                return 1;
            }
            else if (xP < yP)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
