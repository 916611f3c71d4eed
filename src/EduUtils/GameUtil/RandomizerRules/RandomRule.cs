namespace EduUtils.GameUtil.RandomizerRules
{
    /// <summary>
    /// How a Randomizer draws its values from the inclusive range [min, max].
    /// </summary>
    public abstract class RandomRule
    {
        protected int min;
        protected int max;

        public void Init(int min, int max)
        {
            this.min = min;
            this.max = max;
            Reset();
        }

        public abstract bool hasNumbersLeft();

        public abstract void Reset();

        public abstract int next();
    }
}
