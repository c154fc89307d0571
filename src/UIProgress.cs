/*
 * Draws a progress bar by placing markers on the line from start to finish, where 0 is start and 1
 * is finish. Initialize places one checkpoint marker per given position and hides markers beyond
 * the array. UpdateProgress moves the player marker and the opponent marker, hiding the opponent
 * when its progress is exactly 0.
 */
using UnityEngine;

public class UIProgress : MonoBehaviour
{
    public Transform start;
    public Transform finish;
    public Transform[] checkpoints;
    public Transform player;
    public Transform opponent;

    void Start()
    {
        useGUILayout = false;
    }

    public void Initialize(float[] positions)
    {
        Transform checkpoint;
        for (int i = 0; i < checkpoints.Length; i++)
        {
            checkpoint = checkpoints[i];
            if (i < positions.Length)
            {
                // Vector3.Lerp clamps t to 0..1, so 0.5 lands halfway and 1.2 lands on finish.
                checkpoint.position = Vector3.Lerp(start.position, finish.position, positions[i]);
                checkpoint.gameObject.SetActive(true);
            }
            else
                checkpoint.gameObject.SetActive(false);
        }        
    }

    public void UpdateProgress(float playerProgress, float opponentProgress)
    {
        player.position = Vector3.Lerp(start.position, finish.position, playerProgress);

        if (opponentProgress == 0f)
        {
            opponent.gameObject.SetActive(false);
        }
        else
        {
			opponent.GetComponent<UIWidget>().color = Color.gray;
            opponent.gameObject.SetActive(true);
            opponent.position = Vector3.Lerp(start.position, finish.position, opponentProgress);
        }
    }
}
