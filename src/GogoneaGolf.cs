/*
 * Relays a level's end and its sound requests as events; each raise is skipped when nothing is
 * subscribed.
 */
using UnityEngine.Events;
using UnityEngine;

public class GogoneaGolf : MonoBehaviour
{
    public event UnityAction GogoneaGolfLevelDone;
    public event UnityAction<int> DoSound;

    public void EndLevel()
    {
        if (GogoneaGolfLevelDone != null)
        {
            GogoneaGolfLevelDone();
        }
        
    }

    public void MakeSound(int index)
    {
        if (DoSound != null)
        {
            DoSound(index);
        }
    }


}
