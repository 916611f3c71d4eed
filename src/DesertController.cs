/*
 * Holds one dessert's shelf and item objects for MakeDesert; GetItemByName returns the first item
 * whose name matches exactly, or null.
 */
using UnityEngine;

public class DesertController : MonoBehaviour
{
    public Transform leftShelfTransform;
    public GameObject[] leftShelfItems;
    public GameObject[] items;

    public GameObject GetItemByName(string itemNameToCheck)
    {
        GameObject result = null; ;
        foreach (var sItem in items)
        {
            if (sItem.name == itemNameToCheck)
            {
                result = sItem;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Shows the child at index, one more star or candy per correct click.
    /// </summary>
    public void SetActiveStarOrPlanet(Transform item, int index)
    {
        item.GetChild(index).gameObject.SetActive(true);
    }
}
