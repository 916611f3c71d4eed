using System.Collections.Generic;

namespace EduUtils.GameUtil.RandomizerRules
{
    /// <summary>
    /// The default rule: each value once per cycle. hasNumbersLeft() is false after the last one
    /// until Reset(); drawing from an exhausted rule starts a new cycle.
    /// </summary>
    public class NoRepeatRandom : RandomRule
    {
        private readonly List<int> left = new List<int>();

        public override bool hasNumbersLeft()
        {
            return left.Count > 0;
        }

        public override void Reset()
        {
            left.Clear();
            for (int value = min; value <= max; value++)
            {
                left.Add(value);
            }
        }

        /// <summary>
        /// A value not drawn yet in this cycle; min when the range is empty.
        /// </summary>
        public override int next()
        {
            if (left.Count == 0)
                Reset();
            if (left.Count == 0)
                return min;
            int i = UnityEngine.Random.Range(0, left.Count);
            int value = left[i];
            left.RemoveAt(i);
            return value;
        }
    }
}
