namespace EduUtils.GameUtil.RandomizerRules
{
    /// <summary>
    /// Never runs out: draws each value once per cycle and starts the next cycle by itself.
    /// </summary>
    public class SemiRandom : NoRepeatRandom
    {
        public SemiRandom()
        {
        }

        public SemiRandom(int min, int max)
        {
            Init(min, max);
        }

        public override bool hasNumbersLeft()
        {
            return min <= max;
        }
    }
}
