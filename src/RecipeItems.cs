/*
 * Holds one recipe variant's items: neededItems always enter the recipe, and SetupRecipe keeps
 * each of optionalItems with a 50% chance.
 */
using UnityEngine;

public class RecipeItems : MonoBehaviour
{
    public GameObject[] neededItems;
    public GameObject[] optionalItems;
}
