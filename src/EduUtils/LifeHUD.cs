using UnityEngine;

/// <summary>
/// The lives left, shown as life icons among its children.
/// </summary>
public class LifeHUD : MonoBehaviour
{
    public int _currentLifes = 3;

    /// <summary>
    /// Takes one life, hides one shown life icon, and returns the lives left (never below 0).
    /// </summary>
    public int decreaseLifes()
    {
        if (_currentLifes > 0)
        {
            _currentLifes--;
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                GameObject icon = transform.GetChild(i).gameObject;
                if (icon.activeSelf)
                {
                    icon.SetActive(false);
                    break;
                }
            }
        }
        return _currentLifes;
    }
}
