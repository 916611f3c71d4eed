using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.GameUtil.RandomizerRules;

/// <summary>
///     Generatorul aiurel.
/// </summary>
[System.Serializable]
public class AiurelCandyGenerator : ICandyGenerator
{
    /// <summary>
    ///     Array de prefaburi.
    /// </summary>
    public CrushCandyElement[] candiePrefabs;

    /// <summary>
    ///     Acordarile.
    /// </summary>
    public int given;

    /// <summary>
    ///     Randomizerul Candy-urilor.
    /// </summary>
    private Randomizer candyRandom;

    /// <summary>
    ///     Metoda de initializari.
    /// </summary>
    public void Awake()
    {
        // Values are drawn from 1 to Length, then shifted down by one in getElement to index
        // candiePrefabs; an empty array leaves no valid range.
        candyRandom = new Randomizer(1, candiePrefabs.Length, new SemiRandom(1, candiePrefabs.Length), false);
    }

    /// <summary>
    ///     Rule based random element.
    /// </summary>
    /// <returns> CrushCandyElement. </returns>
    public override CrushCandyElement getElement()
    {
        // given counts every element handed out, whatever its type.
        given++;
        return candiePrefabs[candyRandom.getRandom(false) - 1];
    }
}
