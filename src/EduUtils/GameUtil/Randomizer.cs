using System;
using EduUtils.GameUtil.RandomizerRules;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws ints from an inclusive range [min, max], or indices of an array, by its rule.
    /// The default rule (NoRepeatRandom) gives each value once until randomRule.Reset().
    /// The bool arguments are kept for the callers; no behaviour depends on them.
    /// </summary>
    public class Randomizer
    {
        public RandomRule randomRule;

        public Randomizer(int min, int max, RandomRule rule, bool flag)
        {
            rule.Init(min, max);
            randomRule = rule;
        }

        public Randomizer(int min, int max, bool flag = false) : this(min, max, new NoRepeatRandom(), flag)
        {
        }

        public Randomizer(Array items, bool flag = false) : this(0, items.Length - 1, flag)
        {
        }

        public static Randomizer CreateRandomizer<TRule>(int min, int max, bool flag = false) where TRule : RandomRule, new()
        {
            return new Randomizer(min, max, new TRule(), flag);
        }

        public static Randomizer CreateRandomizer<TRule>(Array items, bool flag = false) where TRule : RandomRule, new()
        {
            return new Randomizer(0, items.Length - 1, new TRule(), flag);
        }

        public int getRandom(bool flag = false)
        {
            return randomRule.next();
        }
    }
}
