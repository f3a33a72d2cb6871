/*
 * A floating label: SetScore writes "+" and the points into its text, and Update destroys the
 * object once lifeTime seconds have passed.
 */
using TMPro;
using UnityEngine;

public class ShortLife : MonoBehaviour
{
    public float lifeTime = 1f;
    private float lifeTimer;

    public void SetScore(int score)
    {
        GetComponent<TextMeshProUGUI>().SetText("+" + score);
    }

    // Update is called once per frame
    void Update()
    {
        lifeTimer += Time.deltaTime;
        if (lifeTimer > lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
