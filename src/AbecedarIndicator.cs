/*
 * Shows one of three child markers for the selected interface element: the lesson marker for any
 * lesson, otherwise game1 when the element's ID is 1 and game2 for every other ID.
 */
using EduUtils.Interface.CapitolInterface;
using UnityEngine;
public class AbecedarIndicator : Indicator
{
    public GameObject lesson;
    public GameObject game1;
    public GameObject game2;

    GameObject[] allIndicators;
    private void Awake()
    {
        allIndicators = new GameObject[3] { lesson, game1, game2 };
    }
    public override void UpdateIndicator(Element interfaceElement)
    {
        // All three are hidden first, so the marker from a previous selection never stays visible.
        foreach (var item in allIndicators)
        {
            item.SetActive(false);
        }

        if (interfaceElement.type == CapElementType.LESSON)
        {
            lesson.SetActive(true);
        }
        else
        {
            if (interfaceElement.ElementID == 1)
            {
                game1.SetActive(true);
            }
            else
            {
                game2.SetActive(true);
            }
        }
    }
}
